/*
 * Same float range and mask as CellEditNumFloat, differing only by the extra true passed to
 * CellEditNum. GALVONIXCellEd returns its Inst for NumericFloat cells flagged Readonly.
 */
namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    internal class CellEditNumFloatReadonly : CellEditNum
    {
        #region Constructor
        protected CellEditNumFloatReadonly()
            : base(GALVONIX.Controls.Contract.Cell.eNumericEditorTypes.eNFloat,true)
        {
            Num_Min = float.MinValue;
            Num_Max = float.MaxValue;
            InputMask = "-nnnnnnnnnnnn.nnnn";
        }
        #endregion

        #region variable
        public static CellEditNum Inst = new CellEditNumFloatReadonly();
        #endregion
    }
}
