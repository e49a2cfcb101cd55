/*
 * Holds one display entry made of a caption text and an image, plus a list of DynamicType
 * sub-elements grouped under it. The constructor always starts that list empty rather than null.
 * All three values can be replaced afterwards through their setters.
 */
namespace GALVONIX.DesignerView.PluginForm.ToolExplorerControl {
   using System.Xml.Serialization;
   using System.Collections.Generic;
   using System.Drawing;
   using System.Windows.Forms;

   using GALVONIX.DesignerControler;
   using GALVONIX.DesignerModel;
   using static GALVONIX.DesignerModel.DynamicGraphic;
   using GALVONIX.DesignerModel.DynControl;
   using GALVONIX.DesignerView.AssemblyControls;
   using GALVONIX.DesignerView.Plugin;
   using GALVONIX.DesignerView.Properties;
   using GALVONIX.Ressources;
   using GALVONIX.Controls.Dialogs;
   using GALVONIX.DesignerView.CommonDialogs;
   using GALVONIX.ExtentedControls;

   using log4net;

   using Infragistics.Win.UltraWinListView;

   // -------------------------------------------
   // HelperClass for subelements
   // -------------------------------------------
   class DisplayElement {
      // --------------
      // Attributes
      // --------------
      private Image _DisplayImage;
      private string _Text;

      /// <summary>
      /// Starts as an empty list, but the setter accepts any list, including null, so readers
      /// should not assume it is non-null after it has been reassigned.
      /// </summary>
      private List<DynamicType> _SubElements;

      // --------------
      // Functions
      // --------------
      public DisplayElement(string t, Image i) {
         _Text = t;
         _DisplayImage = i;
         // Created here so that callers can add sub-elements right away without a null check.
         _SubElements = new List<DynamicType>();
      }

      public Image DisplayImage {
         get { return _DisplayImage; }
         set { _DisplayImage = value; }
      }

      public string Text {
         get { return _Text; }
         set { _Text = value; }
      }

      public List<DynamicType> SubElements {
         get { return _SubElements; }
         set { _SubElements = value; }
      }

   }
}
