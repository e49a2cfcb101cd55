using System;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.Resources;


namespace GALVONIX.DesignerView.AssemblyControls
{
   /// <summary>
   /// Summary description for <see cref="DrawPanel"/>.
   /// </summary>
   internal class DrawPanel: Panel
   {
      #region Construction

      /// <summary>
      /// Constructs a new <see cref="DrawPanel"/>.
      /// </summary>
      public DrawPanel()
      {
      }

      #endregion

      #region Methods

      /// <summary>
      /// <see cref="Control.OnSizeChanged"/>
      /// </summary>
      protected override void OnSizeChanged(EventArgs e)
      {
         // Double buffering is only turned on up to 10000 pixels per side; larger panels paint
         // straight to the screen. For example, 12000 x 800 is drawn unbuffered. The base handler
         // is then called, so SizeChanged subscribers are raised.
         DoubleBuffered = Size.Width <= 10000 && Size.Height <= 10000;
         base.OnSizeChanged(e);
      }
      #endregion
   }
}
