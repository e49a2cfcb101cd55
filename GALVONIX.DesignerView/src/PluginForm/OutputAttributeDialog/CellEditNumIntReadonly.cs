using System;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    /// <summary>
    /// Read-only counterpart of CellEditNumInt, with the same bounds and mask; the true argument
    /// passed to the base marks it read-only.
    /// </summary>
    internal class CellEditNumIntReadonly : CellEditNum
    {
        #region Constructor
        protected CellEditNumIntReadonly()
            : base(GALVONIX.Controls.Contract.Cell.eNumericEditorTypes.eNInt, true)
        {
            Num_Min = Int16.MinValue;
            Num_Max = Int16.MaxValue;
            InputMask = "-nnnnnnnnnn";
        }
        #endregion

        #region variable
        /// <summary>
        /// A single shared instance serves every read-only integer cell that GALVONIXCellEd
        /// creates.
        /// </summary>
        public static CellEditNum Inst = new CellEditNumIntReadonly();
        #endregion
    }
}
