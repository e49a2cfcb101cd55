/*
 * Fixed-text cell. The Readonly flag makes GALVONIXCellEd pick the shared read-only string editor,
 * Value returns the constructor's text, and the setter discards any assignment.
 */
using GALVONIX.Controls.Contract.Row;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    internal class DrawItemReadonlyTextCell : GALVONIXCellEd
    {
        #region Constructor
        public DrawItemReadonlyTextCell(string Text,IGTIRow parentRow, int Idx)
            : base(CellEditTypes.Readonly | CellEditTypes.Text,parentRow,Idx)
        {
            _Text = Text;
        }
        
        #endregion

        #region attributes
        private string _Text;
        #endregion

        #region Properties
        public override object Value
        {
            get { return _Text; }
            // Writes are ignored.
            set {}
        }
        #endregion
    }
}
