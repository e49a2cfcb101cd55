/*
 * Colour cell that keeps its value behind a private IValue accessor. By default that is a
 * standalone colour held in the cell; through PictureBackgroundColorCell it is the live BackColor
 * of a picture. The cell is built with CellEditTypes.Color and no Readonly flag, so GALVONIXCellEd
 * gives it the shared editable CellColorEditor, whose Clicked reads and writes Value.
 */
using GALVONIX.Controls.Contract.Row;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    internal class DrawItemColorCell : GALVONIXCellEd
    {
        /// <summary>
        ///Constructeur
        /// </summary>
        public DrawItemColorCell(System.Drawing.Color Default,IGTIRow parentRow,int Idx)
            : base(CellEditTypes.Color,parentRow,Idx)
        {
            _Acessor = new DefaultValue(Default);
        }

        #region attributes
        /// <summary>
        /// The factory replaces this after construction. Every Value read and write goes through
        /// it, so swapping it changes where the colour is stored.
        /// </summary>
        private IValue _Acessor;
        #endregion

        #region Properties
        public override object Value
        {
            get
            {
                return _Acessor.Value;
            }

            set
            {
                // Unboxing cast: a value that is not a Color throws InvalidCastException, and null
                // throws NullReferenceException.
                _Acessor.Value = (System.Drawing.Color)value;
            }
        }
        #endregion

        #region methods
        public static DrawItemColorCell PictureBackgroundColorCell(IPicture Picture, IGTIRow parentRow)
        {
            // The colour passed here goes into a DefaultValue that the next statement discards.
            // From then on the cell reads and writes Picture.BackColor directly instead of keeping
            // a copy.
            DrawItemColorCell Cell = new DrawItemColorCell(Picture.BackColor, parentRow, 1);

            Cell._Acessor = new BackgroundColorValue(Picture);

            return Cell;
        }
        #endregion

        #region Adaptator interface
        private interface IValue
        {
            System.Drawing.Color Value
            {
                get;
                set;
            }
        }

        /// <summary>
        /// La valeur par défaut
        /// </summary>
        private class DefaultValue : IValue
        {
            #region Constructor
            /// <summary>
            /// Constructeur
            /// </summary>
            /// <param name="Default">Valeur par défaut</param>
            public DefaultValue(System.Drawing.Color Default)
            {
                _Value = Default;
            }
            #endregion

            #region attributes
            private System.Drawing.Color _Value;
            #endregion

            #region IValue interface

            public System.Drawing.Color Value
            {
                get
                {
                    return _Value;
                }
                set
                {
                    _Value = value;
                }
            }


            #endregion
        }

        /// <summary>
        /// La valeur de la couleur d'arrière plan d'un graphique
        /// </summary>
        private class BackgroundColorValue : IValue
        {
            #region Constructor
            public BackgroundColorValue(IPicture Picture)
            {
                _Picture = Picture;
            }
            #endregion

            #region attributes
            private IPicture _Picture;
            #endregion

            #region IValue interface
            public System.Drawing.Color Value
            {
                get
                {
                    return _Picture.BackColor;
                }
                set
                {
                    // Writes go straight to the picture, so the change shows there at once with no
                    // separate commit step.
                    _Picture.BackColor = value;
                }
            }
            #endregion
        }
        #endregion
    }
}
