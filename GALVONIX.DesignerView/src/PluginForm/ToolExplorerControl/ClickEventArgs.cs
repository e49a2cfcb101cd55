/*
 * Event data for a GUI click that records whether an item was created; the flag is fixed at
 * construction, and the parameterless constructor sets it to false.
 */
namespace GALVONIX.DesignerView.PluginForm.ToolExplorerControl {
   using System;
   using System.Xml.Serialization;
   using System.Windows.Forms;

   // ------------------------------------
   // Eventargs for GUI
   // ------------------------------------
   public class ClickEventArgs : EventArgs {
      protected bool _ItemIsCreated;

      public ClickEventArgs(bool itemIsCreated) {
         _ItemIsCreated = itemIsCreated;
      }

      /// <summary>
      /// Chains to the main constructor with false, so a plain click event reports that no item was
      /// created.
      /// </summary>
      public ClickEventArgs() : this(false) { 

      }

      public bool ItemIsCreated {
         get { return _ItemIsCreated; }
      }
   }
}
