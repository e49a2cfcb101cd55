/*
 * Holds one column of the list: its header text, its width, and the data type given to its
 * sub-item column. The first column sets the main column's text and width. For later columns, only
 * text and type are used.
 */
using System;

namespace GALVONIX.DesignerView.CommonDialogs
{
    public class DeleteViewColumn
    {
        #region Member Attributes

        private string _Text;  // Text of column
        private int _Width;    // Width of column
        private Type _DataType; // Data type of column

        #endregion // Member Attributes

        #region Properties

        public string Text
        {
            get { return _Text; } 
            set { _Text = value; }
        }

        public int Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        public Type DataType
        {
            get { return _DataType; }
            set { _DataType = value; }
        }
        #endregion // Properties

        #region Constructers

        public DeleteViewColumn()
        {
            _Text = null;
            // The defaults are no text, width -1, and values typed as string.
            _Width = -1;
            _DataType = typeof(string);
        }
        /// <summary>
        /// The third argument, Size, is stored as Width. The argument order is text, type, then
        /// size.
        /// </summary>
        public DeleteViewColumn(string Text, Type DataType, int Size)
        {
            _Text = Text;
            _Width = Size;
            _DataType = DataType;
        }
        #endregion // Constructers
    }
}
