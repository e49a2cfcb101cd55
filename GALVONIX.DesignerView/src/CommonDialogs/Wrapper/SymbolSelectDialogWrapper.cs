/*
 * A selection dialog wrapper registered under the name "SymbolSelect", whose factory method builds
 * the symbol selection dialog.
 */
using Res=GALVONIX.Resources.Res;
using GALVONIX.Controls.Dialogs.Wrapper;
using GALVONIX.Controls.Dialogs;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects;

namespace GALVONIX.DesignerView.CommonDialogs.Wrapper
{
   internal class SymbolSelectDialogWrapper:GALVONIXSelectionDialogWrapper
   {

      /// <summary>
      /// Constructs a new <see cref="SymbolSelectDialogWrapper"/>.
      /// </summary>
      public SymbolSelectDialogWrapper():
         base("SymbolSelect")
      {
      }

      /// <summary>
      /// <see cref="GALVONIXDialogWrapper.DoCreateDialog"/>
      /// </summary>
      protected override GALVONIXDialogRegisterBase DoCreateDialog()
      {
         // Each call returns a new dialog that is given this wrapper.
         return new SymbolSelectDialog(this);
      }

   }
}
