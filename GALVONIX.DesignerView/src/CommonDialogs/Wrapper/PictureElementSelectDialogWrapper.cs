using GALVONIX.Controls.Dialogs.Wrapper;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.Controls.Dialogs;
using Res=GALVONIX.Resources.Res;

namespace GALVONIX.DesignerView.CommonDialogs.Wrapper
{
   /// <summary>
   /// Summary description for <see cref="PictureElementSelectDialogWrapper"/>.
   /// </summary>
   internal class PictureElementSelectDialogWrapper:GALVONIXSelectionDialogWrapper
   {

      /// <summary>
      /// Constructs a new <see cref="PictureElementSelectDialogWrapper"/>.
      /// </summary>
      public PictureElementSelectDialogWrapper():
         base("PictureElementSelect")
      {
      }

      /// <summary>
      /// <see cref="GALVONIXDialogWrapper.DoCreateDialog"/>
      /// </summary>
      protected override GALVONIXDialogRegisterBase DoCreateDialog()
      {
         // Called by the base wrapper whenever it needs a dialog; each call returns a new dialog
         // bound to this wrapper.
         return new PictureElementSelectDialog(this);
      }

   }
}
