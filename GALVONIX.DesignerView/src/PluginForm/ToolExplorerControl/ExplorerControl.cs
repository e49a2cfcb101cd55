/*
 * A user control that hosts an ElementListBar in one of two modes. Library mode binds it to the
 * LibraryManager symbols and types. Control mode binds it to SymbolManager and DynamicTypeManager,
 * and it also loads and saves toolbox settings in a file under the frame's settings path. After
 * construction, Init must be called to hand the parent page to the list bar, and DoDispose saves
 * settings (in control mode only) before disposing the list bar. Entering the control brings its
 * plugin form to the front of the parent page.
 */
namespace GALVONIX.DesignerView.PluginForm.ToolExplorerControl {
   using System;
   using System.ComponentModel;
   using System.Drawing;
   using System.Windows.Forms;
   using Infragistics.Win.UltraWinListView;

   using GALVONIX.DesignerControler;
   using GALVONIX.DesignerModel;
   using GALVONIX.DesignerModel.DynControl;
   using GALVONIX.DesignerView.AssemblyControls;
   using GALVONIX.DesignerView.CommonDialogs;
   using GALVONIX.DesignerView.Plugin;
   using GALVONIX.DesignerView.Properties;
   using GALVONIX.Resources;

   public class ExplorerControl : UserControl {
      /// <summary>
      /// Begins with a backslash because it is appended directly to SettingsPath, which is assumed
      /// to have no trailing separator.
      /// </summary>
      private const string c_SettingsFileName = "\\PictureToolboxSettings.xml";
      
      // -----------------------
      // Attributes
      // -----------------------
      private DesignerPageBase _ParentPage;
      private bool _IsLibrary;

      // -----------------------
      // Functions
      // -----------------------

      public ExplorerControl(DesignerPageBase Page, bool isLibrary) {
         // Runs first, so the Name set below replaces the "ExplorerControl" name that the designer
         // code assigns.
         InitializeComponent();

         _ParentPage = Page;
         _IsLibrary = isLibrary;

         if (isLibrary) {
            this.Name = GALVONIX.DesignerView.Properties.Resources.Library_Items;
         } else {
            this.Name = GALVONIX.DesignerView.Properties.Resources.Control_Items;
         }

         if (isLibrary) {
            // In library mode the list bar is bound only when both collections exist. Otherwise it
            // stays unbound, with no error raised.
            if ((LibraryManager.Instance.Types != null) && (LibraryManager.Instance.Symbols != null)) {
               elementListBar.SetListBarType(LibraryManager.Instance.Symbols, LibraryManager.Instance.Types, true);
            }
         } else {
            elementListBar.SetListBarType(SymbolManager.Instance, DynamicTypeManager.Instance, false);
            // Only control mode keeps settings on disk; DoDispose writes them back to the same
            // path.
            elementListBar.LoadSettings(_ParentPage.Component.Frame.SettingsPath + c_SettingsFileName);
         }
      }

      public void Init() {
         elementListBar.Init(_ParentPage);
      }

      public void DoDispose() {
         if (!_IsLibrary) {
            // Settings must be saved before the list bar is disposed, while its filter state is
            // still available.
            elementListBar.SaveSettings(_ParentPage.Component.Frame.SettingsPath + c_SettingsFileName);
         }
         elementListBar.DoDispose();
      }

      // ------------------------------------------------------
      // To show and load the mrq file icon from root element
      // ------------------------------------------------------
      public void BrowseItemType(PictureItem Item) {
         if (Item != null) {
            // All three filters are reset before browsing so that the browse starts from an
            // unfiltered list.
            elementListBar.ClearFilterTypes();
            elementListBar.ClearFilterName();
            elementListBar.ClearTemplateSelect();
            elementListBar.BrowseItemType(Item);
         }
      }

      private void ExplorerControl_Enter(object sender, EventArgs e) {
         _ParentPage.PluginFormToFront((Control)sender);
      }

      protected override void OnLoad(EventArgs e) {
         base.OnLoad(e);
         // Called after base.OnLoad, so the list bar refreshes once the control's Load event has
         // fired.
         elementListBar.UpdateListBar();
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExplorerControl));
         this.elementListBar = new GALVONIX.DesignerView.PluginForm.ToolExplorerControl.ElementListBar();
         this.SuspendLayout();
         // 
         // elementListBar
         // 
         this.elementListBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
         resources.ApplyResources(this.elementListBar, "elementListBar");
         this.elementListBar.Name = "elementListBar";
         // 
         // ExplorerControl
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.elementListBar);
         this.Name = "ExplorerControl";
         this.Enter += new System.EventHandler(this.ExplorerControl_Enter);
         this.ResumeLayout(false);

      }

      #endregion

      private IContainer components;

      internal ElementListBar elementListBar;
   }
}
