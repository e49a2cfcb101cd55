/*
 * Fills a list with the non-clone dynamic graphics whose business object matches a static element
 * filter, taken from the library's type manager or the global one depending on FromLibrary, and
 * keeps the wrapper's selection list in step with what is picked. On open, the selection the
 * wrapper brings is trimmed to entries that fit the filter, marked in the list, and the single
 * selected element's name is shown. After that, each list selection change replaces the wrapper's
 * list. A double-click confirms the same way OK does. The list view's state is loaded from a
 * settings XML file on open and saved on close. DoOpen and DoClose must be called in pairs,
 * because close detaches the handlers open attaches and drops the item map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using log4net;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.Controls.Dialogs.Wrapper;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.PluginForm.ToolExplorerControl;
using GALVONIX.Library.UILogicLayer.Helper;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using Infragistics.Win.UltraWinListView;

namespace GALVONIX.DesignerView.CommonDialogs
{
   /// <summary>
   /// Lists the non-clone dynamic graphics whose element type matches the filter, and copies the
   /// list selection into the wrapper's selection.
   /// </summary>
   public class PictureElementSelectDialog : GALVONIX.Controls.Dialogs.GALVONIXSelectionDialog
   {
      /// <summary>
      /// Base name only; CreateFullPath adds the fixed prefix and the settings folder, so load and
      /// save resolve to the same file.
      /// </summary>
      private const string c_Settings_XMLFile = "PictureElementSelectionView.xml";
      /// <summary>
      /// Used only by SaveSettings and LoadSettings to record failures that are otherwise
      /// swallowed.
      /// </summary>
      private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
      /// <summary>
      /// Static, so every instance shares it; only the wrapper constructor sets it, to null when
      /// the wrapper carries no PictureElementFilter.
      /// </summary>
      protected static PictureElementFilter _ElementFilter = null;
      /// <summary>
      /// Maps each listed element to its list item so an existing selection can be shown in the
      /// list; it is rebuilt on every open and released on close.
      /// </summary>
      protected Dictionary<IPictureElement, UltraListViewItem> _PictureElementItems;

      /// <summary>
      /// Owns the context menu, which is created with this container, so Dispose releases it.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      private Infragistics.Win.UltraWinEditors.UltraTextEditor _txt_ElementName;
      private UltraListView _ListView;
      private ContextMenuStrip contextMenuStrip1;
      private ToolStripMenuItem detailsToolStripMenuItem;
      private ToolStripMenuItem iconsToolStripMenuItem;
      private ToolStripMenuItem listToolStripMenuItem;
      private ToolStripMenuItem thumbnailsToolStripMenuItem;

      /// <summary>
      /// Builds only the controls and leaves _ElementFilter as an earlier wrapper constructor set
      /// it.
      /// </summary>
      public PictureElementSelectDialog()
      {
         this.InitializeComponent();
      }

      /// <summary>
      /// Every call overwrites the shared filter, so an older instance opened afterwards lists
      /// elements by the filter of the newest instance built this way.
      /// </summary>
      public PictureElementSelectDialog(GALVONIXSelectionDialogWrapper wrapper)
          : base(wrapper)
      {
         this.InitializeComponent();

         this.HeaderText = GALVONIX.Ressources.Texte.PictureUI_PictureElementSelection_Header;

         if ((wrapper.Filter != null) && (wrapper.Filter is PictureElementFilter))
         {
            _ElementFilter = wrapper.Filter as PictureElementFilter;
         }
         else
         {
            _ElementFilter = null;
         }
      }


      private DynamicTypeManager DynamicTypeManager
      {
         get
         {
            // Library dialogs read types from the library manager; all others use the global
            // manager.
            if (this.FromLibrary)
               return LibraryManager.Instance.Types;

            return DynamicTypeManager.Instance;
         }
      }

      /// <summary>
      /// This is the wrapper's own list, so adding or removing here changes what the dialog
      /// returns.
      /// </summary>
      protected List<GALVONIX.Common.BusinessObjects.Reference.ReferenceObject> CurrentSelection
      {
         get
         {
            return this._SelectionWrapper.Selection.RefObjects;
         }
      }

      public override void DoOpen()
      {
         base.DoOpen();

         ListBarCommon.SetListViewHeader(this._ListView, new List<System.Drawing.Image>());
         // Attached on every open and removed in DoClose; opening twice without closing would run
         // OK twice per double-click.
         this._ListView.ItemDoubleClick += new ItemDoubleClickEventHandler(this._ListView_ItemDoubleClick);

         // Settings are applied before any item is added, so the loaded file shapes the view but
         // the items come fresh from the type manager.
         this.LoadSettings(GALVONIX.Designer.Common.Component.Frame.SettingsPath, c_Settings_XMLFile);
         _PictureElementItems = new Dictionary<IPictureElement, UltraListViewItem>();

         // With no filter the list stays empty, yet the selection keeps all its picture elements;
         // they find no list item below, and a single one still has its name shown.
         if (_ElementFilter != null)
         {
            UltraListViewItem item = null;

            foreach (GALVONIX.DesignerModel.DynamicGraphic elem in this.DynamicTypeManager)
            {
               // Clones are skipped; an element is listed, keyed by its ID, only when its type
               // equals the filter's element type.
               if (elem.IsBOTypeClone == false)
               {
                  // A direct cast, so a business object that is not an IPictureElement throws
                  // InvalidCastException and stops the open.
                  IPictureElement bo = (IPictureElement)this.DynamicTypeManager.GetItemBO(elem);

                  if (bo.EnumType == _ElementFilter.ElementType)
                  {
                     string Key = elem.ID.ToString();

                     item = this._ListView.Items.Add(Key);
                     ListBarCommon.SetListViewItem(elem, item, false, null, this.DynamicTypeManager.GetReferenceCount(elem));
                     // The selection handler reads this Tag back to rebuild the wrapper's
                     // selection.
                     item.Tag = bo;
                     // Dictionary.Add throws ArgumentException if the same business object comes
                     // up twice.
                     _PictureElementItems.Add(bo, item);
                  }
               }
            }
         }

         // First drop entries that do not fit the filter, then mark the rest in the list, then
         // show the name.
         this.PreprocessSelection();
         this.SelectCurrentSelectionInGrid();
         this.UpdateCurrentSelectionPanel();

         // The handler is attached last, so the selection set up above never passes through it and
         // is not cleared.
         this._ListView.ItemSelectionChanged += new ItemSelectionChangedEventHandler(this._ListView_ItemSelectionChanged);
      }

      public override void DoClose()
      {
         // Removal with a new delegate works because delegates compare equal by target and method.
         this._ListView.ItemDoubleClick -= new ItemDoubleClickEventHandler(this._ListView_ItemDoubleClick);
         // Both handlers go before the items are cleared, so any selection change raised by
         // clearing cannot reach the handler and empty the wrapper's selection.
         this._ListView.ItemSelectionChanged -= new ItemSelectionChangedEventHandler(this._ListView_ItemSelectionChanged);
         this._ListView.Items.Clear();
         _PictureElementItems = null;

         this.SaveSettings(GALVONIX.Designer.Common.Component.Frame.SettingsPath, c_Settings_XMLFile);
         base.DoClose();
      }

      private void _ListView_ItemDoubleClick(object sender, ItemDoubleClickEventArgs e)
      {
         this.DoBtnOk_Click();
      }

      private void _ListView_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
      {
         // The selection is rebuilt from the selected items; each Tag holds the business object
         // set in DoOpen.
         this.CurrentSelection.Clear();

         // SelectionType is Single, so in practice at most one item arrives here and the selection
         // holds zero or one reference.
         for (int i = 0; i < e.SelectedItems.Count; i++)
         {
            IPictureElement bo = e.SelectedItems[i].Tag as IPictureElement;
            this.CurrentSelection.Add(bo.GetReferenceObject());
         }

         this.UpdateCurrentSelectionPanel();
      }

      private void UpdateCurrentSelectionPanel()
      {
         // The name is shown only for exactly one selected element; zero or several clear the box.
         if (this.CurrentSelection.Count == 1)
         {
            // After PreprocessSelection every remaining entry is an IPictureElement, so sel is not
            // null once DoOpen has run.
            IPictureElement sel = this.CurrentSelection[0].RealObject as IPictureElement;
            this._txt_ElementName.Text = sel.Name;
         }
         else
         {
            this._txt_ElementName.Text = String.Empty;
         }
      }

      protected void SelectCurrentSelectionInGrid()
      {
         // Clearing first makes the list mirror the wrapper's selection exactly, not add to a
         // selection left from before.
         this._ListView.SelectedItems.Clear();

         for (int i = 0; i < this.CurrentSelection.Count; i++)
         {
            var sel = this.CurrentSelection[i];
            // bo is non-null only because PreprocessSelection ran first; TryGetValue with a null
            // key would throw ArgumentNullException.
            IPictureElement bo = sel.RealObject as IPictureElement;

            UltraListViewItem item = null;

            // Entries with no list item are skipped, and only the first entry, if found, is
            // activated.
            if (this._PictureElementItems.TryGetValue(bo, out item) == true)
            {
               this._ListView.SelectedItems.Add(item);

               if (i == 0)
               {
                  item.Activate();
               }
            }
         }
      }

      protected void PreprocessSelection()
      {
         // Entries are collected first and removed afterwards, because removing while indexing
         // forward would skip the entry after each removal.
         List<ReferenceObject> removeList = new List<ReferenceObject>();

         for (int i = 0; i < this.CurrentSelection.Count; i++)
         {
            var sel = this.CurrentSelection[i];
            var bo = sel.RealObject as IPictureElement;

            // Example: with filter type X, a selection [A of type X, B not a picture element, C of
            // type Y] leaves only [A]; with no filter it leaves [A, C].
            if (bo == null || (_ElementFilter != null && bo.EnumType != _ElementFilter.ElementType))
            {
               removeList.Add(sel);
            }
         }

         for (int i = 0; i < removeList.Count; i++)
         {
            // List.Remove drops the first equal entry per call, so an entry listed twice in the
            // selection is collected twice and both copies go.
            this.CurrentSelection.Remove(removeList[i]);
         }
      }

      private void thumbnailsToolStripMenuItem_Click(object sender, EventArgs e)
      {
         this._ListView.View = UltraListViewStyle.Tiles;
         // Unchecking all four and then checking the chosen one keeps exactly one view style
         // marked.
         this.UnCheckToolStripMenuItems();
         this.thumbnailsToolStripMenuItem.Checked = true;
      }

      private void listToolStripMenuItem_Click(object sender, EventArgs e)
      {
         this._ListView.View = UltraListViewStyle.List;
         this.UnCheckToolStripMenuItems();
         this.listToolStripMenuItem.Checked = true;
      }

      private void iconsToolStripMenuItem_Click(object sender, EventArgs e)
      {
         this._ListView.View = UltraListViewStyle.SmallIcons;
         this.UnCheckToolStripMenuItems();
         this.iconsToolStripMenuItem.Checked = true;
      }

      private void detailsToolStripMenuItem_Click(object sender, EventArgs e)
      {
         this._ListView.View = UltraListViewStyle.Details;
         this.UnCheckToolStripMenuItems();
         this.detailsToolStripMenuItem.Checked = true;
      }

      private void UnCheckToolStripMenuItems()
      {
         // The foreach casts every context menu entry to ToolStripMenuItem, so a separator there
         // would throw InvalidCastException.
         foreach (ToolStripMenuItem item in this.contextMenuStrip1.Items)
         {
            item.Checked = false;
         }
      }

      /// <summary>
      /// For example, "PictureElementSelectionView.xml" becomes
      /// "6.4.3_PictureElementSelectionView.xml" inside settingsPath.
      /// </summary>
      private string CreateFullPath(string settingsPath, string fileName)
      {
         return Path.Combine(settingsPath, String.Format("{0}{1}", "6.4.3_", fileName));
      }

      public void SaveSettings(string settingsPath, string fileName)
      {
         var settingsFile = CreateFullPath(settingsPath, fileName);

         try
         {
            // Errors are logged, not rethrown, so DoClose still reaches base.DoClose when the file
            // cannot be written.
            this._ListView.SaveAsXml(settingsFile);
         }
         catch (Exception ex)
         {
            // The check skips building the message string when error logging is switched off.
            if (log.IsErrorEnabled)
            {
               log.Error(String.Format("Error saving grid settings to {0}", settingsFile), ex);
            }
         }
      }

      public void LoadSettings(string settingsPath, string fileName)
      {
         var settingsFile = CreateFullPath(settingsPath, fileName);

         try
         {
            // With no file, the list keeps the layout set in InitializeComponent.
            if (File.Exists(settingsFile) == false)
               return;

            // A broken or unreadable file is logged, and DoOpen carries on filling the list.
            this._ListView.LoadFromXml(settingsFile);
         }
         catch (Exception ex)
         {
            if (log.IsErrorEnabled)
            {
               log.Error(String.Format("Error loading grid settings to {0}", settingsFile), ex);
            }
         }
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         // Runs whether or not disposing is true, so the base class always releases its own
         // resources.
         base.Dispose(disposing);
      }

      /// <summary>
      /// Sets up the controls: the list allows single selection, keeps its selection visible
      /// without focus, and has a Name and a Size column; the name box is read-only; the vertical
      /// splitter's first panel is collapsed so the list fills the dialog; and each context menu
      /// entry is wired to its view-style handler.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PictureElementSelectDialog));
         UltraListViewSubItemColumn ultraListViewSubItemColumn1 = new UltraListViewSubItemColumn("Size");
         this._txt_ElementName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
         this._ListView = new UltraListView();
         this.contextMenuStrip1 = new ContextMenuStrip(this.components);
         this.detailsToolStripMenuItem = new ToolStripMenuItem();
         this.iconsToolStripMenuItem = new ToolStripMenuItem();
         this.listToolStripMenuItem = new ToolStripMenuItem();
         this.thumbnailsToolStripMenuItem = new ToolStripMenuItem();
         this._Buttons.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this._SplitterHorizontal)).BeginInit();
         this._SplitterHorizontal.Panel1.SuspendLayout();
         this._SplitterHorizontal.Panel2.SuspendLayout();
         this._SplitterHorizontal.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this._SplitterVertikal)).BeginInit();
         this._SplitterVertikal.Panel2.SuspendLayout();
         this._SplitterVertikal.SuspendLayout();
         this._MainPanel.SuspendLayout();
         this.box_Box.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this._txt_ElementName)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this._ListView)).BeginInit();
         this.contextMenuStrip1.SuspendLayout();
         this.SuspendLayout();
         //
         // _SplitterHorizontal
         //
         this._SplitterHorizontal.Panel1.Controls.Add(this._txt_ElementName);
         resources.ApplyResources(this._SplitterHorizontal, "_SplitterHorizontal");
         //
         // _SplitterVertikal
         //
         this._SplitterVertikal.Panel1Collapsed = true;
         this._SplitterVertikal.Panel2.Controls.Add(this._ListView);
         resources.ApplyResources(this._SplitterVertikal, "_SplitterVertikal");
         //
         // _txt_ElementName
         //
         resources.ApplyResources(this._txt_ElementName, "_txt_ElementName");
         this._txt_ElementName.Name = "_txt_ElementName";
         this._txt_ElementName.ReadOnly = true;
         //
         // _ListView
         //
         resources.ApplyResources(this._ListView, "_ListView");
         this._ListView.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
         this._ListView.ItemSettings.HideSelection = false;
         this._ListView.ItemSettings.HotTracking = true;
         this._ListView.ItemSettings.SelectionType = SelectionType.Single;
         this._ListView.MainColumn.Key = "Name";
         this._ListView.MainColumn.Width = 250;
         this._ListView.Name = "_ListView";
         ultraListViewSubItemColumn1.Key = "Size";
         ultraListViewSubItemColumn1.Width = 250;
         this._ListView.SubItemColumns.AddRange(new UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn1});
         //
         // contextMenuStrip1
         //
         this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.detailsToolStripMenuItem,
            this.iconsToolStripMenuItem,
            this.listToolStripMenuItem,
            this.thumbnailsToolStripMenuItem});
         this.contextMenuStrip1.Name = "contextMenuStrip1";
         resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
         //
         // detailsToolStripMenuItem
         //
         this.detailsToolStripMenuItem.Name = "detailsToolStripMenuItem";
         resources.ApplyResources(this.detailsToolStripMenuItem, "detailsToolStripMenuItem");
         this.detailsToolStripMenuItem.Click += new EventHandler(this.detailsToolStripMenuItem_Click);
         //
         // iconsToolStripMenuItem
         //
         this.iconsToolStripMenuItem.Name = "iconsToolStripMenuItem";
         resources.ApplyResources(this.iconsToolStripMenuItem, "iconsToolStripMenuItem");
         this.iconsToolStripMenuItem.Click += new EventHandler(this.iconsToolStripMenuItem_Click);
         //
         // listToolStripMenuItem
         //
         this.listToolStripMenuItem.Name = "listToolStripMenuItem";
         resources.ApplyResources(this.listToolStripMenuItem, "listToolStripMenuItem");
         this.listToolStripMenuItem.Click += new EventHandler(this.listToolStripMenuItem_Click);
         //
         // thumbnailsToolStripMenuItem
         //
         this.thumbnailsToolStripMenuItem.Name = "thumbnailsToolStripMenuItem";
         resources.ApplyResources(this.thumbnailsToolStripMenuItem, "thumbnailsToolStripMenuItem");
         this.thumbnailsToolStripMenuItem.Click += new EventHandler(this.thumbnailsToolStripMenuItem_Click);
         //
         // PictureElementSelectDialog
         //
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = AutoScaleMode.Font;
         this.ContextMenuStrip = this.contextMenuStrip1;
         this.Name = "PictureElementSelectDialog";
         this.Controls.SetChildIndex(this.box_Box, 0);
         this.Controls.SetChildIndex(this.lbl_Header, 0);
         this._Buttons.ResumeLayout(false);
         this._SplitterHorizontal.Panel1.ResumeLayout(false);
         this._SplitterHorizontal.Panel1.PerformLayout();
         this._SplitterHorizontal.Panel2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this._SplitterHorizontal)).EndInit();
         this._SplitterHorizontal.ResumeLayout(false);
         this._SplitterVertikal.Panel2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this._SplitterVertikal)).EndInit();
         this._SplitterVertikal.ResumeLayout(false);
         this._MainPanel.ResumeLayout(false);
         this.box_Box.ResumeLayout(false);
         this.box_Box.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this._txt_ElementName)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this._ListView)).EndInit();
         this.contextMenuStrip1.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
