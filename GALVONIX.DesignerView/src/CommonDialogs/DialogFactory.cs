/*
 * Registers three dialog wrappers with the given register, each a new instance: the instance
 * dialog, then symbol select, then picture element select.
 */
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.DesignerView.CommonDialogs.Wrapper;

namespace GALVONIX.DesignerView.CommonDialogs
{
    public class DialogFactory
    {
        public void RegisterNewDialogs(IDialogRegister register)
        {
            DynamicPictureTypeInstanceDialogWrapper instDlgWrapper = new DynamicPictureTypeInstanceDialogWrapper();
            register.Register(instDlgWrapper);

            SymbolSelectDialogWrapper symSelectDlgWrapper = new SymbolSelectDialogWrapper();
            register.Register(symSelectDlgWrapper);

            PictureElementSelectDialogWrapper elemSelDlgWrapper = new PictureElementSelectDialogWrapper();
            register.Register(elemSelDlgWrapper);
        }
    }
}
