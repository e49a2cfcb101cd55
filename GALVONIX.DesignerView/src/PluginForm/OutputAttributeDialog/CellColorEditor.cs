/*
 * Editable colour-cell editor: its protected constructor passes true to ColorEditor, which enables
 * the cell button. Cloning yields another editable instance.
 */
namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    internal class CellColorEditor : ColorEditor
    {
        #region Constructor
        protected CellColorEditor()
            : base(true)
        {
        }
        #endregion

        #region Overriding functions
        protected override GALVONIX.Controls.Base.Cell.GALVONIXCellButtonEditor DoCloneCellButtonEditor()
        {
            // Clones are fresh instances rather than the shared Inst.
            return new CellColorEditor();
        }
        #endregion

        #region variable
        /// <summary>
        /// The shared instance that GALVONIXCellEd returns for editable colour cells.
        /// </summary>
        public static ColorEditor Inst = new CellColorEditor();
        #endregion
    }
}
