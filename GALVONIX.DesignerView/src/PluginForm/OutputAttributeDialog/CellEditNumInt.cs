using System;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    /// <summary>
    /// Editable integer editor configuration, shared through the single static Inst that
    /// GALVONIXCellEd hands to every editable integer cell.
    /// </summary>
    internal class CellEditNumInt : CellEditNum
    {
        #region Constructor
        protected CellEditNumInt()
            : base(GALVONIX.Controls.Contract.Cell.eNumericEditorTypes.eNInt)
        {
            // The bounds are the Int16 range, -32768 to 32767, even though the mask admits a sign
            // and ten digits.
            Num_Min = Int16.MinValue;
            Num_Max = Int16.MaxValue;
            InputMask = "-nnnnnnnnnn";
        }
        #endregion

        #region variable
        /// <summary>
        /// Every cell gets this one object, so changing its settings affects all editable integer
        /// cells at once.
        /// </summary>
        public static CellEditNumInt Inst = new CellEditNumInt();
        #endregion
    }
}
