/*
 * Read-only colour-cell editor: passing false to ColorEditor sets CellButtonEnabled to false, and
 * cloning keeps that mode.
 */
namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    internal class CellColorEditorReadonly : ColorEditor
    {
        #region Constructor
        protected CellColorEditorReadonly()
            : base(false)
        {
        }
        #endregion

        #region Overriding functions
        protected override GALVONIX.Controls.Base.Cell.GALVONIXCellButtonEditor DoCloneCellButtonEditor()
        {
            // A clone is a new read-only instance, never the shared Inst that GALVONIXCellEd hands
            // out.
            return new CellColorEditorReadonly();
        }

        #endregion

        #region variable
        /// <summary>
        /// The shared instance that GALVONIXCellEd returns for read-only colour cells.
        /// </summary>
        public static ColorEditor Inst = new CellColorEditorReadonly();
        #endregion
    }
}
