/*
 * Editable float editor configuration, bounded by the full float range, whose single static Inst
 * GALVONIXCellEd hands to each editable NumericFloat cell.
 */
namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    internal class CellEditNumFloat : CellEditNum
    {
        #region Constructor
        protected CellEditNumFloat()
            : base(GALVONIX.Controls.Contract.Cell.eNumericEditorTypes.eNFloat)
        {
            Num_Min = float.MinValue;
            Num_Max = float.MaxValue;
            InputMask = "-nnnnnnnnnnnn.nnnn";
        }
        #endregion

        #region variable
        public static CellEditNum Inst = new CellEditNumFloat();
        #endregion
    }
}
