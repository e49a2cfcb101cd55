/*
 * An internal class that has only an empty parameterless constructor, with no base type, fields or
 * behavior, so instances hold no state.
 */
using GALVONIX.Controls.Dialogs;
using GALVONIX.PictureDesign.BusinessObjects;
using Res=GALVONIX.Resources.Res;
using GALVONIX.Controls.Dialogs.Wrapper;
using GALVONIX.DesignerModel;
using GALVONIX.Dialogs.PictureInterfaces;

namespace GALVONIX.DesignerView.CommonDialogs.Wrapper
{
   /// <summary>
   /// Summary description for <see cref="MultiClassChangeDialogWrapper"/>.
   /// </summary>
   internal class MultiClassChangeDialogWrapper
    {
      public MultiClassChangeDialogWrapper ()
      {
      }
   }
}
