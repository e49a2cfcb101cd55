/*
 * Tag object attached to a list view row that records the row's dynamic type, whether the row is
 * dynamic, and a condition string. The type and flag are fixed at construction. The condition can
 * be set only from inside the assembly, which SetListViewItem does for dynamic items.
 */
namespace GALVONIX.DesignerView.PluginForm.ToolExplorerControl {
   using System.Xml.Serialization;
   using System.Windows.Forms;

   using GALVONIX.DesignerControler;
   using GALVONIX.DesignerModel;
   using static GALVONIX.DesignerModel.DynamicGraphic;
   using GALVONIX.DesignerModel.DynControl;
   using GALVONIX.DesignerView.AssemblyControls;
   using GALVONIX.DesignerView.Plugin;
   using GALVONIX.DesignerView.Properties;
   using GALVONIX.Resources;
   using GALVONIX.Controls.Dialogs;
   using GALVONIX.DesignerView.CommonDialogs;
   using GALVONIX.ExtentedControls;

   using log4net;

   using Infragistics.Win.UltraWinListView;
   using Infragistics.Win;

   // -------------------------------------------
   // Listviewhelper item for subelement type
   // -------------------------------------------
   class ListViewHelperItem {
      private DynamicType _DynType;
      private bool _IsDynamic;
      /// <summary>
      /// Stays null until SetListViewItem assigns the condition that DynamicTypeManager computes
      /// for a dynamic item.
      /// </summary>
      private string _DynCondition;

      public ListViewHelperItem(DynamicType dynType, bool isDynamic) {
         _DynType = dynType;
         _IsDynamic = isDynamic;
      }

      public DynamicType DynType {
         get { return _DynType; }
      }

      public bool IsDynamic {
         get { return _IsDynamic; }
      }

      public string DynCondition {
         get { return _DynCondition; }
         internal set { _DynCondition = value; }
      }
   }
}
