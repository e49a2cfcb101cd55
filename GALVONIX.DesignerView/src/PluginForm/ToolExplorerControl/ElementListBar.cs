/*
 * Shows the picture items of a symbol manager and a dynamic type manager in one Infragistics list
 * view, filters them by type, name and template flag, and runs drag, edit, copy, rename, delete,
 * template and library actions from a context menu. Init must run first, since it stores the
 * designer page that the portals and most handlers read; SetListBarType then supplies the managers
 * and wires list view and menu events. UpdateViews reconciles the list with both managers by item
 * ID, and FilterItem sets each entry's visibility. Selection lives in _SelectedElement and the two
 * ID lists, which the selection handler fills and the menu actions read. In library mode the
 * engine state is switched to the library's colors, images and gradients while items render, and
 * restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.GraphicEngine;
using GALVONIX.Ressources;
using GALVONIX.Designer.Common;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.Common.BusinessObjects.Portal;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Dialogs.Interfaces;
using GALVONIX.Common.BusinessObjects.MetaDaten;
using GALVONIX.Dialogs.PictureInterfaces;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.DesignerControler.Persistance;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using ISymbol = GALVONIX.PictureDesign.BusinessObjects.Symbol.ISymbol;

namespace GALVONIX.DesignerView.PluginForm.ToolExplorerControl
{
   /// <summary>
   /// Pairs a caption and an icon for one entry of the type filter combo. SubElements names further
   /// dynamic types that FilterItem counts as matching the same entry, so one checked entry can
   /// show several types.
   /// </summary>
   public class DisplayElement
   {
      public Image DisplayImage { get; private set; }
      public string Text { get; set; }
      /// <summary>
      /// Extra types matched by this entry. Only the Text entry fills it, with DynamicText, so
      /// checking Text also shows DynamicText items.
      /// </summary>
      public List<DynamicGraphic.DynamicType> SubElements { get; set; }

      /// <summary>
      /// Starts SubElements as an empty list so callers can add to it at once, as
      /// CreateMappingTables does for the Text entry.
      /// </summary>
      public DisplayElement (string txt, Image img)
      {
         Text = txt;
         DisplayImage = img;
         SubElements = new List<DynamicGraphic.DynamicType>();
      }
   }

   public partial class ElementListBar : UserControl
   {
      /// <summary>
      /// Set by Init and null before it. While it is null, PicInstPortal and RefPortal return null
      /// and Elements_PropertyChanged skips updates.
      /// </summary>
      private DesignerPageBase _ParentPage;
      /// <summary>
      /// Created in SetListBarType through ListBarCommon; its tick drags the selected item. It is
      /// stopped when the tick finds no item.
      /// </summary>
      private Timer _DragTimer;
      /// <summary>
      /// ID of the first selected list item, or Guid.Empty when nothing is selected. Rename, copy,
      /// edit, metadata and library actions look items up by this ID.
      /// </summary>
      private Guid _SelectedElement = Guid.Empty;
      /// <summary>
      /// IDs of all selected static symbols, rebuilt on each selection change and used by multi
      /// delete, template toggling and GetCheckState.
      /// </summary>
      private List<Guid> _StatSymbols = new List<Guid>();
      /// <summary>
      /// Same as _StatSymbols, for the selected dynamic types.
      /// </summary>
      private List<Guid> _DynTypeSymbols = new List<Guid>();
      private SymbolManager _symbolManager;
      private DynamicTypeManager _dynTypeManager;
      /// <summary>
      /// True when the bar shows library content. Then most context menu actions are not wired,
      /// SetContext offers only Edit for dynamic types, and engine state is switched while
      /// rendering.
      /// </summary>
      private bool _isLibrary;
      /// <summary>
      /// Set when UpdateListBar is called while the control is hidden. OnVisibleChanged runs the
      /// postponed update once the control is shown again.
      /// </summary>
      private bool _isUpdateRequested;
      /// <summary>
      /// True only during a multi-item delete. UpdateViews does nothing while it is set, so manager
      /// notifications raised by each single deletion don't rebuild the list; one update runs after
      /// the whole delete.
      /// </summary>
      private bool isDeletingMode = false;
      /// <summary>
      /// True only inside SetFilter. Then UpdateViews adds no new entries and leaves their contents
      /// alone; it only re-applies FilterItem to entries already present and removes entries whose
      /// items are gone.
      /// </summary>
      private bool _IsInFilterMode = false;
      /// <summary>
      /// Icon per dynamic type for list entries and for the header row. The key None stands for
      /// static symbols, which have no dynamic type.
      /// </summary>
      private Dictionary<DynamicGraphic.DynamicType, Image> MappingForTypeImage = new Dictionary<DynamicGraphic.DynamicType, Image>();
      /// <summary>
      /// Entries of the type filter combo, keyed by the type that becomes each combo item's
      /// DataValue. FilterItem also reads SubElements from it, and the tooltip reads the type
      /// caption from it.
      /// </summary>
      private Dictionary<DynamicGraphic.DynamicType, DisplayElement> FilterMappingList = new Dictionary<DynamicGraphic.DynamicType, DisplayElement>();
      internal const string DynNumericKey = "DynNumeric";
      internal const string DynTextKey = "DynText";
      internal const string DynDiagramKey = "DynDiagram";
      internal const string DynControlKey = "DynControl";

      /// <summary>
      /// InitializeComponent must run first, since the following lines set properties on the
      /// controls it creates. The mapping tables are filled here because SetTypeFilterItems and
      /// SetHeader, called later from SetListBarType, read them.
      /// </summary>
      public ElementListBar ()
      {
         InitializeComponent();

         _ListView.ItemSettings.SelectedAppearance.BackColor = GlobalColors.SelectionColor;
         _FilterNameClear.Appearance.Image = _FilterTypeClear.Appearance.Image = Bitmaps.FilterDelete;
         // With this shortcut the Delete key triggers the delete item's click handler, which
         // SetListBarType wires only outside library mode.
         deleteToolStripMenuItem.ShortcutKeys = Keys.Delete;

         CreateMappingTables();
      }

      /// <summary>
      /// Resolved from the page's portal registry on each access, never cached. Returns null before
      /// Init.
      /// </summary>
      private InstancePortal PicInstPortal
      {
         get
         {
            return _ParentPage != null ? _ParentPage.Component.PrjData.PortalReg.GetPortal<InstancePortal>() : null;
         }
      }

      /// <summary>
      /// Resolved the same way as PicInstPortal; null before Init.
      /// </summary>
      private Common.BusinessObjects.Reference.Portal RefPortal
      {
         get
         {
            return _ParentPage != null ? _ParentPage.Component.PrjData.PortalReg.GetPortal<Common.BusinessObjects.Reference.Portal>() : null;
         }
      }

      /// <summary>
      /// Stores the page, then subscribes to reference and instance changes so reference counts can
      /// refresh, to the filter combo events, and to the drawing defaults for the list background.
      /// Each subscription made here is removed in DoDispose, so any new one must be undone there
      /// too.
      /// </summary>
      public void Init (DesignerPageBase plugin)
      {
         _ParentPage = plugin;

         // RefPortal is read through _ParentPage, so a null plugin makes RefPortal null and this
         // subscription throws a NullReferenceException.
         RefPortal.OnCreatedReference += RefPortal_OnCreatedReference;
         RefPortal.OnDeletedReference += RefPortal_OnDeletedReference;

         PicInstPortal.OnCreatedInstance += PicInstPortal_OnCreatedOrDeletedInstance;
         PicInstPortal.OnDeletedInstance += PicInstPortal_OnCreatedOrDeletedInstance;

         _FilterType.SelectionChanged += _FilterType_SelectionChanged;
         // Checking or unchecking any type entry runs SetFilter through
         // ElementListBar_CheckStateChanged.
         _FilterType.Items.ValueList.CheckStateChanged += new Infragistics.Win.EditorCheckedListSettings.CheckStateChangedHandler(ElementListBar_CheckStateChanged);

         DesignState.Instance.Default.Drawing.PropertyChanged += Drawing_PropertyChanged;

         // Applies the current background setting once; Drawing_PropertyChanged keeps it in step
         // afterwards.
         SetListBarColor();
      }

      /// <summary>
      /// Removes each handler that Init added, then empties the list and the selection stores. It
      /// reads the portals through _ParentPage, so it must run before the page is released.
      /// </summary>
      public void DoDispose ()
      {
         RefPortal.OnCreatedReference -= RefPortal_OnCreatedReference;
         RefPortal.OnDeletedReference -= RefPortal_OnDeletedReference;

         PicInstPortal.OnCreatedInstance -= PicInstPortal_OnCreatedOrDeletedInstance;
         PicInstPortal.OnDeletedInstance -= PicInstPortal_OnCreatedOrDeletedInstance;

         _FilterType.SelectionChanged -= _FilterType_SelectionChanged;
         _FilterType.Items.ValueList.CheckStateChanged -= new Infragistics.Win.EditorCheckedListSettings.CheckStateChangedHandler(ElementListBar_CheckStateChanged);

         DesignState.Instance.Default.Drawing.PropertyChanged -= Drawing_PropertyChanged;

         // Items are cleared before ClearSelection so no list selection survives.
         _ListView.Items.Clear();
         ClearSelection();
      }


      /// <summary>
      /// Fills both lookup tables once, from the constructor. Dictionary.Add throws on a repeated
      /// key, so calling this a second time would throw.
      /// </summary>
      private void CreateMappingTables ()
      {
         //symbol types
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.None, Bitmaps.PdSymbolStatic);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.Symbol, Bitmaps.PdDynamicSymbol);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.Image, Bitmaps.bitmap);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.Anchor, Bitmaps.PdDynamicSlideIn);
         //numeric types
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.Numeric, Bitmaps.PdDynamicDigit);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.Bargraph, Bitmaps.PdDynamicBar);
         //text types
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.Text, Bitmaps.PdDynamicTextSymbol);
         // DynamicText shares the Text icon and has no filter entry of its own; the Text entry
         // reaches it through SubElements.
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.DynamicText, Bitmaps.PdDynamicTextSymbol);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.CheckBox, Bitmaps.PdDynamicCheckBox);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.ComboBox, Bitmaps.PdDynamicComboBox);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.Slider, Bitmaps.PdDynamicSlider);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.ButtonKeyEx, Bitmaps.PdDynamicButton);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.SlideSwitch, Bitmaps.PdDynamicSlideSwitch);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.ContainerView, Bitmaps.PdDynamicContainer);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.PictureArea, Bitmaps.PdDynamicPictureArea);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.Group, Bitmaps.Group);

         // BarCode and TreeView get icons here but have no entry in FilterMappingList below, so no
         // single filter entry selects them.
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.DataGrid, Bitmaps.SysCtrlDataGrid);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.Chart, Bitmaps.SysCtrlChart);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.ReportViewer, Bitmaps.SysCtrlReportViewer);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.WebBrowser, Bitmaps.page_world);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.Wizard, Bitmaps.Wizard);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.Help, Bitmaps.SysCtrlHelp);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.BarCode, Bitmaps.SysCtrlBarcode);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.QrCode, Bitmaps.SysCtrlQRCode);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.PieChart, Bitmaps.PieChart);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.CustomControl, Bitmaps.PdCustomControl);
         MappingForTypeImage.Add(DynamicGraphic.DynamicType.TreeView, Bitmaps.treeControlIcon);


         //Add the display entries for the filter
         FilterMappingList.Add(DynamicGraphic.DynamicType.None, new DisplayElement(Properties.Resources.Symbol, Bitmaps.PdSymbolStatic));
         FilterMappingList.Add(DynamicGraphic.DynamicType.Symbol, new DisplayElement(Properties.Resources.DynSymbol, Bitmaps.PdDynamicSymbol));
         FilterMappingList.Add(DynamicGraphic.DynamicType.Image, new DisplayElement(Properties.Resources.ImageView, Bitmaps.bitmap));
         FilterMappingList.Add(DynamicGraphic.DynamicType.Anchor, new DisplayElement(Properties.Resources.DynAnchor, Bitmaps.PdDynamicSlideIn));
         FilterMappingList.Add(DynamicGraphic.DynamicType.Numeric, new DisplayElement(Properties.Resources.DynNumeric, Bitmaps.PdDynamicDigit));
         FilterMappingList.Add(DynamicGraphic.DynamicType.Bargraph, new DisplayElement(Properties.Resources.DynBar, Bitmaps.PdDynamicBar));
         
         // The Text entry is built apart from the others so DynamicText can be added as a sub
         // element before it is stored.
         DisplayElement de = new DisplayElement(Properties.Resources.DynText, Bitmaps.PdDynamicTextSymbol);
         de.SubElements.Add(DynamicGraphic.DynamicType.DynamicText);
         FilterMappingList.Add(DynamicGraphic.DynamicType.Text, de);

         FilterMappingList.Add(DynamicGraphic.DynamicType.CheckBox, new DisplayElement(Properties.Resources.CheckBox, Bitmaps.PdDynamicCheckBox));
         FilterMappingList.Add(DynamicGraphic.DynamicType.ComboBox, new DisplayElement(Properties.Resources.ComboBox, Bitmaps.PdDynamicComboBox));
         FilterMappingList.Add(DynamicGraphic.DynamicType.Slider, new DisplayElement(Properties.Resources.Slider, Bitmaps.PdDynamicSlider));
         FilterMappingList.Add(DynamicGraphic.DynamicType.ButtonKeyEx, new DisplayElement(Properties.Resources.ButtonKeyEx, Bitmaps.PdDynamicButton));
         FilterMappingList.Add(DynamicGraphic.DynamicType.SlideSwitch, new DisplayElement(Properties.Resources.SlideSwitch, Bitmaps.PdDynamicSlideSwitch));
         FilterMappingList.Add(DynamicGraphic.DynamicType.ContainerView, new DisplayElement(Properties.Resources.Container, Bitmaps.PdDynamicContainer));
         FilterMappingList.Add(DynamicGraphic.DynamicType.PictureArea, new DisplayElement(Properties.Resources.PictureArea, Bitmaps.PdDynamicPictureArea));
         FilterMappingList.Add(DynamicGraphic.DynamicType.Group, new DisplayElement(Properties.Resources.Group, Bitmaps.Group));

         FilterMappingList.Add(DynamicGraphic.DynamicType.DataGrid, new DisplayElement(Properties.Resources.DataGrid, Bitmaps.SysCtrlDataGrid));
         FilterMappingList.Add(DynamicGraphic.DynamicType.Chart,  new DisplayElement(Properties.Resources.Chart, Bitmaps.SysCtrlChart));
         FilterMappingList.Add(DynamicGraphic.DynamicType.ReportViewer, new DisplayElement(Properties.Resources.DynReportViewer, Bitmaps.SysCtrlReportViewer));
         FilterMappingList.Add(DynamicGraphic.DynamicType.WebBrowser, new DisplayElement(Properties.Resources.DynWebBrowser, Bitmaps.page_world));
         FilterMappingList.Add(DynamicGraphic.DynamicType.Wizard, new DisplayElement(Properties.Resources.DynWizard, Bitmaps.Wizard));
         FilterMappingList.Add(DynamicGraphic.DynamicType.Help, new DisplayElement(Properties.Resources.DynHelpControl, Bitmaps.SysCtrlHelp));
         FilterMappingList.Add(DynamicGraphic.DynamicType.QrCode, new DisplayElement(Properties.Resources.DynQRCode, Bitmaps.SysCtrlQRCode));
         FilterMappingList.Add(DynamicGraphic.DynamicType.PieChart, new DisplayElement(Properties.Resources.DynPieChart, Bitmaps.PieChart));
         FilterMappingList.Add(DynamicGraphic.DynamicType.CustomControl, new DisplayElement(Properties.Resources.DynCustomControl, Bitmaps.PdCustomControl));
      }
      #region #### ELEMENTLISTBAR DATA HANDLING ###################################

      // SetListBarType
      //
      // <summary>
      // This function is called by designer to initialize the Listbar with the 
      // symbol (static graphics) and type (dynamic graphic) element managers.
      //</summary>
      // <param name="symbolManager">the symbol manager ... </param>
      // <param name="typeManager">The types manager ... </param>
      internal void SetListBarType (SymbolManager symbolManager, DynamicTypeManager dynTypeManager, bool isLibrary)
      {
         // Managers are stored before any handler is wired, because the list view handlers and the
         // notify handlers read them. The handlers are added with += on each call, so calling this
         // more than once makes them run several times.
         _isLibrary = isLibrary;
         _symbolManager = symbolManager;
         _dynTypeManager = dynTypeManager;


         // EventHandlers
         _ListView.ItemSelectionChanged += new Infragistics.Win.UltraWinListView.ItemSelectionChangedEventHandler(_ListView_ItemSelectionChanged);
         _ListView.MouseDown += new MouseEventHandler(_ListView_MouseDown);
         _ListView.MouseUp += new MouseEventHandler(_ListView_MouseUp);
         _ListView.ViewChanged += new EventHandler(_ListView_ViewChanged);
         _ListView.SizeChanged += new EventHandler(_ListView_SizeChanged);
         _ListView.DoubleClick += new EventHandler(_ListView_DoubleClick);

         // Groups start hidden; groupItem_Click turns them on or off.
         _ListView.ShowGroups = false;

         // Set the Header Headeritem Values
         SetHeader();

         //set the filter items
         SetTypeFilterItems();
         
         // Observe the element managers
         _symbolManager.AddNotifyHandler(Elements_PropertyChanged);
         // Any change either manager reports runs Elements_PropertyChanged, which asks for a full
         // list update.
         _dynTypeManager.AddNotifyHandler(Elements_PropertyChanged);

         // Drag Timer
         _DragTimer = ListBarCommon.CreateDragTimer(new EventHandler(dragTimer_Tick));

         //not needed for the library
         if (!_isLibrary)
         {
            // Set the context menu.
            newToolStripMenuItem.Click += newToolStripMenuItem_Click;
            // These handlers are wired only outside the library, so in library mode these items do
            // nothing even if shown.
            renameToolStripMenuItem.Click += renameToolStripMenuItem_Click;
            deleteToolStripMenuItem.Click += deleteToolStripMenuItem_Click;
            copyToolStripMenuItem.Click += copyToolStripMenuItem_Click;
            referencesToolStripMenuItem.Click += referencesToolStripMenuItem_Click;
            addToLibraryToolStripMenuItem.Click += addToLibraryToolStripMenuItem_Click;
            metaDataToolStripMenuItem.Click += metaDataToolStripMenuItem_Click;
            asTemplateToolStripMenuItem.Click += asTemplateToolStripMenuItem_Click;
         }

         // Edit is wired in both modes; its handler opens the type dialog for dynamic items in
         // both modes, and the drawing tool for static symbols only outside the library.
         editToolStripMenuItem.Click += editToolStripMenuItem_Click;

         // Calling the Details handler directly sets the starting view to Details.
         detailToolStripMenuItem_Click(detailToolStripMenuItem, EventArgs.Empty);
      }

      /// <summary>
      /// Passes every icon of MappingForTypeImage, in dictionary order, to ListBarCommon to build
      /// the header's icon row.
      /// </summary>
      private void SetHeader ()
      {
         // create icon list for header
         List<Image> headerErsatzImageList = MappingForTypeImage.Values.ToList();

         // header icons displayed in a row 
         ListBarCommon.SetListViewHeader(_ListView, headerErsatzImageList);
      }

      /// <summary>
      /// Adds one checkable combo item per FilterMappingList entry, storing the dynamic type as
      /// DataValue. FilterItem, LoadSettings and SaveSettings read DataValue back as a DynamicType,
      /// so it must stay that type.
      /// </summary>
      private void SetTypeFilterItems ()
      {
         ValueListItem _caption=null;
                  
         foreach(KeyValuePair<DynamicGraphic.DynamicType, DisplayElement> kvp in FilterMappingList)
         {
            _caption = new ValueListItem();
            _caption.DataValue = kvp.Key;
            _caption.DisplayText = kvp.Value.Text;
            _caption.Appearance.Image = kvp.Value.DisplayImage;
            _FilterType.Items.Add(_caption);

         }
      }
      /// <summary>
      /// Uses the designer's display background only when the drawing defaults enable it; otherwise
      /// it resets the list view background to its default.
      /// </summary>
      private void SetListBarColor ()
      {
         if (DesignState.Instance.Default.Drawing.UseDisplayBackColor)
            _ListView.Appearance.BackColor = DesignState.Instance.Default.Drawing.DisplayBackColor;
         else
            _ListView.Appearance.ResetBackColor();
      }

      /// <summary>
      /// Looks up the item behind _SelectedElement in the manager chosen by the first selected
      /// entry's IsDynamic flag, hands it to ListBarCommon for the drag onto the assembly panel,
      /// and browses back to it. With no selection or no item found, the timer stops.
      /// </summary>
      private void dragTimer_Tick (object sender, EventArgs e)
      {
         PictureItem item = null;

         // Saved on every tick but restored only in library mode, since only library mode switches
         // the engine state.
         Engine.EngineState engineState = Engine.SaveEngineState();

         if (_ListView.SelectedItems.Count > 0)
         {
            ListViewHelperItem LVHI = ((ListViewHelperItem)(_ListView.SelectedItems[0].Tag));
            if (_isLibrary)
            {
               // Library items are drawn with the library's colors, images and gradients, so the
               // engine is switched before the item is fetched and dragged.
               Engine.SetEngineState(LibraryManager.Instance.Colors,
                                                LibraryManager.Instance.Images,
                                                LibraryManager.Instance.Gradients);
            }
            if (!LVHI.IsDynamic)
               item = _symbolManager.GetItem(_SelectedElement);
            else
               item = _dynTypeManager.GetItem(_SelectedElement);
         }

         if (item != null)
         {
            ListBarCommon.DragElementListBarItem(item, _ParentPage.MainForm.AssemblyPanel, _DragTimer, _isLibrary);
            // doUpdateView false reselects and scrolls to the item without rebuilding the list.
            Browse(item, false);
         }
         else
         {
            _DragTimer.Stop();
         }

         if (_isLibrary)
         {
            Engine.RestoreEngineState(engineState);
         }
      }



      /// <summary>
      /// Runs a postponed update only when the control becomes visible. Hiding does nothing, and
      /// the flag is cleared after the update so it runs once.
      /// </summary>
      protected override void OnVisibleChanged (EventArgs e)
      {
         base.OnVisibleChanged(e);

         if (!Visible)
            return;

         if (_isUpdateRequested)
         {
            UpdateViews();
            _isUpdateRequested = false;
         }
      }

      /// <summary>
      /// Entry point for refreshes from manager notifications and after multi deletes. While
      /// hidden, it only records the request for OnVisibleChanged, so an invisible list is not
      /// rebuilt.
      /// </summary>
      public void UpdateListBar ()
      {
         if (!Visible)
         {
            _isUpdateRequested = true;
            return;
         }

         UpdateViews();
      }


      /// <summary>
      /// Reconciles the list with both managers: current entries are snapshot by key, each manager
      /// item claims its entry from the snapshot or adds a new one, and whatever stays in the
      /// snapshot is removed. List view events stay off during the rebuild so selection and other
      /// handlers don't fire for each change.
      /// </summary>
      private void UpdateViews ()
      {
         if (!isDeletingMode)
         {
            _ListView.BeginInit();
            _ListView.BeginUpdate();

            _ListView.EventManager.AllEventsEnabled = false;
            this.SuspendLayout();

            // Suche alle "Boxes"
            Dictionary<string, UltraListViewItem> ItemKeys = GetItemKeySet();

            // Create a Filter/Sort Descriptor and store
            ExplorerConfig.ExplorerData[] explorerData = new ExplorerConfig.ExplorerData[1];
            // Captures the list view's view settings before entries change; SetData applies them
            // again once the entries are in place.
            explorerData[0] = ExplorerConfig.ExplorerData.OptimizedUpdate(_ListView);

            // Liste aktualisieren
            Engine.EngineState engineState = Engine.SaveEngineState();
            if (_isLibrary)
            {
               Engine.SetEngineState(LibraryManager.Instance.Colors,
                                                LibraryManager.Instance.Images,
                                                LibraryManager.Instance.Gradients);
            }
            // Static symbols go first, then dynamic types. Both calls take matched keys out of
            // ItemKeys, so afterwards it holds only entries that neither manager still lists.
            SetElementsToView<StaticSymbol>(_symbolManager, ItemKeys);
            SetElementsToView<DynamicGraphic>(_dynTypeManager, ItemKeys);
            if (_isLibrary)
            {
               Engine.RestoreEngineState(engineState);
            }

            // Alle Elemente können aus der lokalen Übersichtsliste gelöscht werden,
            // da der Rest aus den importierten Elementen bestehen muss.

            foreach (KeyValuePair<string, UltraListViewItem> item in ItemKeys)
            {
               // Removes each entry left in the snapshot. In filter mode this still runs, so items
               // deleted from a manager vanish even during filtering.
               _ListView.Items.Remove(item.Value);
            }

            for (int i = 0; i < explorerData.Length; i++)
               explorerData[i].SetData();

            // Closing calls mirror the opening ones; AllEventsEnabled must be turned back on or
            // the list view would stop raising events for later updates.
            _ListView.EndUpdate();
            _ListView.EventManager.AllEventsEnabled = true;
            _ListView.EndInit();
            this.ResumeLayout(false);
         }
      }

      // GetItemKeySet()
      //
      // <summary>
      // Generates a dictionary conatining all Keys which are currently in the Listview.
      // The Dictionary connects each Key to a LVItem. The Hashtable is used by a later
      // UpdateViews() function to update each VIEW and determine which Items
      // have to be removed and which may have to be added to the View.
      //</summary>
      // <returns>Dictionary containing Keys and their corresp. Items</returns>
      private Dictionary<string, UltraListViewItem> GetItemKeySet ()
      {
         // Dictionary.Add throws on a repeated key, so list view keys must be unique.
         // SetElementsToView keys entries by item ID string, which keeps them unique.
         Dictionary<string, UltraListViewItem> list = new System.Collections.Generic.Dictionary<string, UltraListViewItem>();

         foreach (var item in _ListView.Items)
         {
            list.Add(item.Key, (UltraListViewItem)item);
         }

         return list;
      }

      // SetElementsToView<T>()
      //
      // <summary>
      // This function updates a View with the information out of the several element managers.
      //
      // By passing different managers this function can be used for static symbols as
      //well as dynamic types.
      //</summary>
      // <param name="Manager">An element manager with object of Type T</param>
      // <param name="ItemKeys">A Dictionary containing Keys</param>
      private void SetElementsToView<T> (IEnumerable<T> Manager, Dictionary<string, UltraListViewItem> ItemKeys)
                               where T : PictureItem
      {
         // Remember: a Dictionary IS A HashTable ...  :)
         // ItemKeys is a Dict which maps a key to a Item of the Current View ...
         UltraListViewItem LVItem = null;

         // Iterates the manager itself, which is why the managers are passed as IEnumerable of
         // their item type.
         foreach (T Item in Manager)
         {
            // Clones and layout variants are skipped here, so they never get entries; any entry
            // already listed for one stays in ItemKeys and UpdateViews removes it.
            PictureItem tempItem = Item;

            // update or add all key-> value mappings
            if (!tempItem.IsBOTypeClone 
                  && !tempItem.IsLayoutVariant)
            {
               // The key is the ID string; Browse and UpdateOneListViewItem look entries up with
               // the same form.
               string key = tempItem.ID.ToString();

               // A matched key leaves ItemKeys so the removal pass in UpdateViews keeps its entry.
               if (ItemKeys.ContainsKey(key))
               {
                  LVItem = ItemKeys[key];
                  ItemKeys.Remove(key);
               }
               else if(!_IsInFilterMode) 
               {
                  // New entries are only created outside filter mode; filtering re-applies
                  // visibility to existing entries only.
                  LVItem = _ListView.Items.Add(key);
               }

               if (!_IsInFilterMode)
               {
                  // Error is only a start value; GetImageForElement always assigns the real type
                  // through the ref parameter.
                  DynamicGraphic.DynamicType DynamicType = DynamicGraphic.DynamicType.Error;
                  // The last argument is true only on the pass for the type manager, which is when
                  // dynamic types get their icon.
                  Image image = GetImageForElement(tempItem, ref DynamicType, Manager == _dynTypeManager);
                  // Every entry gets this Tag. Selection, menu, drag and tooltip handlers cast the
                  // first selected entry's Tag to ListViewHelperItem, so an entry without it would
                  // break them.
                  ListViewHelperItem LVHI = new ListViewHelperItem(DynamicType, tempItem.IsDynamic);
                  LVItem.Tag = LVHI;
                  // Stays 0 when the item has no connector; only a connected item asks its manager
                  // for a reference count.
                  int rc = 0;
                  if (tempItem.Connector != null)//to avoide exception while in drag state of PictureItem
                  {
                     rc = ((IBaseManager<T>)Manager).GetReferenceCount(tempItem);
                  }
                 
                  // set the values of the ListViewItem
                  ListBarCommon.SetListViewItem(tempItem, LVItem, false,image, rc);

               }
                // update the filter status on the item
               if (LVItem != null)
               {
                  // Runs in filter mode too, which is how filter changes update visibility without
                  // touching contents.
                  FilterItem(LVItem, tempItem);
               }
             }
         }
      }

      /// <summary>
      /// Applies three filters in order: template checkbox, type entries, then name text; an entry
      /// is shown only if it passes all three. Example: with Numeric and Text checked and "pump"
      /// typed, a DynamicText item named "Pump 1" passes through Text's SubElements and its
      /// lower-cased name contains "pump", so it shows; a static symbol with that name is hidden
      /// because None is not checked.
      /// </summary>
      private void FilterItem(UltraListViewItem item, PictureItem picItem)
      {
         // With the template checkbox on, items not marked as template are hidden before any type
         // or name test.
         if (_FilterTemplate.Checked && !picItem.UseAsTemplate)
         {
            item.Visible = false;
            return;
         }

         // With no type entries checked, every type passes and only the name filter applies.
         bool isVisible = (_FilterType.CheckedItems.Count == 0); //set visible true if there is no pic item selected

         for (int i = 0; i < _FilterType.CheckedItems.Count; i++)
         {
            ValueListItem vItem = _FilterType.CheckedItems[i];
            DynamicGraphic.DynamicType vItemDynType = (DynamicGraphic.DynamicType)vItem.DataValue;
            
            //check for a static symbol filter, since they are not a DynamicGraphic, this needs special code
            if (!picItem.IsDynamic)
            {
               // Static symbols match only the None entry, since they have no dynamic type of
               // their own.
               if (vItemDynType == DynamicGraphic.DynamicType.None)
                  isVisible = true;
            }

            // dynamic graphics have a type
            else
            {
               // Dynamic items are cast to read DynType; IsDynamic true is taken to mean the item
               // is a DynamicGraphic.
               DynamicGraphic picDynamic = (DynamicGraphic)picItem;
               if(picDynamic.DynType == vItemDynType)
                  isVisible = true;


               //bigger blocks of types are defined in the Filter Mapping To match
               //the block names to the explorer controls and also create the dywnamic control panel toolbar
               DisplayElement dispElement = null;
               // Sub elements are checked only when the direct type comparison failed for this
               // entry.
               if (!isVisible && FilterMappingList.TryGetValue(vItemDynType, out dispElement))
               {
                  for (int j = 0; j < dispElement.SubElements.Count; j++)
                  {
                     if (picDynamic.DynType == dispElement.SubElements[j])
                     {
                        isVisible = true;
                        break;
                     }
                  }
               }
            }

            //short circuit if we match a type
            if(isVisible)
               break;
         }

         // determine if we should be visible based on the type filters
         item.Visible = isVisible;

         // Hidden items skip the name test; Visible is already false.
         if (!isVisible)
            return; //if we are not visible, don't bother going any further we wont show

         // determine if we should be visible based on the name filter
         string filterText = _FilterName.Text.ToLower();
         // Case-insensitive substring match via ToLower on both sides. An empty filter text lets
         // every name pass.
         if (filterText != string.Empty && !item.Text.ToLower().Contains(filterText))
         {
            item.Visible = false;
            return;
         }

         //we match all filters
         item.Visible = true;
      }

      // UpdateOneListViewItem()
      //
      // <summary>Update a single Item in the ListView</summary>
      // <param name="type">the Symbol or Type to be updated</param>
      public void UpdateOneListViewItem (PictureItem type)
      {
         // Refreshes the contents of one existing entry and re-applies the filters without
         // rebuilding the whole list.
         UltraListViewItem LVItem = null;

         // get the Item Key Set of the current ListView
         Dictionary<string, UltraListViewItem> ItemKeys = GetItemKeySet();

         string Key = type.ID.ToString();

         // Items without an entry, such as clones or items added after the last rebuild, are
         // ignored; UpdateViews is needed to make a new item appear.
         if (!ItemKeys.ContainsKey(Key))
            return;

         LVItem = ItemKeys[Key];

         _ListView.BeginUpdate();
         if (type.IsDynamic)
         {
            // A dynamic item already removed from the type manager keeps its old contents, but
            // FilterItem still runs on it below.
            if (_dynTypeManager.GetItemOrNull(type.ID) != null)
            {
               ListBarCommon.SetListViewItem(type, LVItem, true,null, _dynTypeManager.GetReferenceCount(type));
            }
         }
         else
         {
            ListBarCommon.SetListViewItem(type, LVItem, true, null, _symbolManager.GetReferenceCount(type));
         }
         // Filters are re-applied because changed contents, such as a new name or template flag,
         // can change visibility.
         FilterItem(LVItem, type);
         _ListView.EndUpdate();
      }


      /// <summary>
      /// Static items always get type None and the static symbol icon. Dynamic items get their
      /// DynType, and an icon only when isTypeManager is true and the type is mapped. Example: a
      /// Chart from the type manager gets SysCtrlChart; an unmapped type, or a dynamic item seen
      /// with isTypeManager false, gets null.
      /// </summary>
      private Image GetImageForElement (PictureItem picItem, ref DynamicGraphic.DynamicType t, bool isTypeManager)
      {
         if (!picItem.IsDynamic)
         {
            t = DynamicGraphic.DynamicType.None;
            return MappingForTypeImage[DynamicGraphic.DynamicType.None];
         }

         t = ((DynamicGraphic)picItem).DynType;

         Image image;
         if (isTypeManager && MappingForTypeImage.TryGetValue(((DynamicGraphic)picItem).DynType, out image))
            return image;

         return null;
      }
      #endregion ################################################################

      /// <summary>
      /// Browses to the specified item and updates the current listview selection
      /// </summary>
      /// <param name="item">Item to browse to</param>
      internal void Browse (PictureItem item, bool doUpdateView)
      {
         // Does nothing while the bar is hidden, so a hidden bar never changes its selection.
         if (!this.Visible)
            return;

         //dont browse to cloned items
         if (item.BOCloneParentID != Guid.Empty)
            return;

         // Callers pass true when the item may not have an entry yet, as CopyElement does for a
         // new copy, since the lookup below needs one.
         if (doUpdateView)
            UpdateViews();

         _ListView.SelectedItems.Clear();
         // The lookup is by ID string, the same key SetElementsToView uses.
         _ListView.SelectedItems.Add(_ListView.Items[item.ID.ToString()]);

         // ListBarCommon scrolls to the selection and updates _SelectedElement through the ref
         // argument.
         if (!item.IsDynamic)
            ListBarCommon.ScrollSelection<StaticSymbol>(_ListView, _symbolManager, ref _SelectedElement);
         else
            ListBarCommon.ScrollSelection<DynamicGraphic>(_ListView, _dynTypeManager, ref _SelectedElement);
      }

      /// <summary>
      /// Browses to the specified item and updates the current listview selection
      /// </summary>
      /// <param name="item">Item to browse to</param>
      public void BrowseItemType (PictureItem item)
      {
         // Maps a placed item to its source in this bar: a dynamic graphic to its type by TypeID,
         // a static graphic to the symbol that owns its graphic. Panels are ignored, and nothing
         // is selected when no source is found.
         PictureItem selItem=null;
         if (item.IsDynamic)
         {
            DynamicGraphic dyn = item as DynamicGraphic;
            DynamicGraphic symbol = _dynTypeManager.GetItem(dyn.TypeID);
            selItem = symbol;
         

         }
         else
         {
            if (item is GALVONIX.DesignerModel.Panel)
               return;

            var staticGraphic = item as StaticSymbol;
            var symbol = _symbolManager.GetSymbolFromGraphic(staticGraphic.Graphic.ID);
            selItem = symbol;
         
         }

         //NOTE: The browse will cause both the ElementListbar and the DrawingArea to be synchronized to the same item
         if (selItem != null)
         {
            // Focuses the list first so the selection made by Browse is shown in the focused
            // control.
            _ListView.Select();
            Browse(selItem, false);
         }
      }



      #region #### CONTEXT MENU BEHAVIOUR  ########################################

      /// <summary>
      /// Each view item only sets the list view style; _ListView_ViewChanged then updates the
      /// checks.
      /// </summary>
      private void detailToolStripMenuItem_Click (object sender, EventArgs e)
      {
         _ListView.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
      }

      private void listToolStripMenuItem_Click (object sender, EventArgs e)
      {
         _ListView.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.List;
      }

      private void symbolToolStripMenuItem_Click (object sender, EventArgs e)
      {
         _ListView.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Icons;
      }

      private void thumbnailToolStripMenuItem_Click (object sender, EventArgs e)
      {
         _ListView.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Thumbnails;
      }

      /// <summary>
      /// CheckOnClick has already toggled the item when Click runs, so Checked holds the new state.
      /// </summary>
      private void groupItem_Click (object sender, EventArgs e)
      {
         ToolStripMenuItem item = sender as ToolStripMenuItem;

         if (item != null)
         {
            _ListView.ShowGroups = item.Checked;
         }
      }

      /// <summary>
      /// Clears all four view checks, checks the one for the current style, then runs the size
      /// handler, because a new layout moves the selected entry.
      /// </summary>
      private void _ListView_ViewChanged (object sender, EventArgs e)
      {
         uncheckAllMenuItems();

         switch (_ListView.View)
         {
            case Infragistics.Win.UltraWinListView.UltraListViewStyle.Details:
               detailToolStripMenuItem.Checked = true;
               break;
            case Infragistics.Win.UltraWinListView.UltraListViewStyle.Thumbnails:
               thumbnailToolStripMenuItem.Checked = true;
               break;
            case Infragistics.Win.UltraWinListView.UltraListViewStyle.List:
               listToolStripMenuItem.Checked = true;
               break;
            case Infragistics.Win.UltraWinListView.UltraListViewStyle.Icons:
               symbolToolStripMenuItem.Checked = true;
               break;
         }

         _ListView_SizeChanged(sender, e);
      }

      /// <summary>
      /// Only the four view items are reset; the group item keeps its own check.
      /// </summary>
      private void uncheckAllMenuItems ()
      {
         detailToolStripMenuItem.Checked = false;
         thumbnailToolStripMenuItem.Checked = false;
         listToolStripMenuItem.Checked = false;
         symbolToolStripMenuItem.Checked = false;
      }

      private void newToolStripMenuItem_Click (object sender, EventArgs e)
      {
      }

      /// <summary>
      /// Uses the single path when the two ID lists hold at most one item together, otherwise the
      /// multi path with its own dialog texts. The multi path sets isDeletingMode before asking, so
      /// notifications raised while deleting don't rebuild the list; one UpdateListBar runs at the
      /// end.
      /// </summary>
      private void deleteToolStripMenuItem_Click (object sender, EventArgs e)
      {
         bool deleted = false;
         // Counts come from the ID lists, not the list view. Example: one static symbol and one
         // dynamic type selected gives 2, so the multi path is taken.
         bool isSingle = (_StatSymbols.Count + _DynTypeSymbols.Count) <= 1;

         if (_ListView.SelectedItems.Count > 0)
         {
            string header = Texte.DlgDeletePictureItem_SingleTypeHeader;
            string footer = Texte.DlgDeletePictureItem_SingleTypeFooter;

            if (!isSingle)
            {
               header = Texte.DlgDeletePictureItem_TypeHeader;
               footer = Texte.DlgDeletePictureItem_TypeFooter;
               isDeletingMode = true;
            }

            // Info-Meldung über die Löschung von Elementen, falls es noch keine Info dafür gab
            int buttonNr = GALVONIXMessageBox.Show(header, footer, new string[] { Texte.Dialog_Ok, Texte.Dialog_Cancel }, null);
            // Cancel leaves without deleting and resets isDeletingMode, which only the multi path
            // had set.
            if (buttonNr == 1)//Cancel Button
            {
               isDeletingMode = false;
               return;
            }

            WaitCursor.BeginWait();
            bool updateSelection = true;
            if (!isSingle)
            {
               // Static symbols are deleted before dynamic types, each through its own manager.
               deleted = ListBarCommon.deleteToolStripMenuItem_Click<StaticSymbol>(_StatSymbols, _symbolManager, ref updateSelection, isSingle);
               deleted = ListBarCommon.deleteToolStripMenuItem_Click<DynamicGraphic>(_DynTypeSymbols, _dynTypeManager, ref updateSelection, isSingle);
            }
            else
            {
               // The single path uses _SelectedElement, and the first selected entry's Tag chooses
               // the manager.
               ListViewHelperItem LVHI = ((ListViewHelperItem)(_ListView.SelectedItems[0].Tag));

               // remember the selected Element and remove from lists.
               List<Guid> SelectedElementList = new List<Guid>();
               SelectedElementList.Add(_SelectedElement);

               if (!LVHI.IsDynamic)
               {
                  deleted = ListBarCommon.deleteToolStripMenuItem_Click<StaticSymbol>(SelectedElementList, _symbolManager, ref updateSelection, isSingle);
               }
               else
               {
                  deleted = ListBarCommon.deleteToolStripMenuItem_Click<DynamicGraphic>(SelectedElementList, _dynTypeManager, ref updateSelection, isSingle);
               }
            }
         }

         // After a deletion the selection is cleared so no handler works on a removed ID.
         if (deleted)
            ClearSelection();

         // Ends the multi delete mode before updating; UpdateViews would skip the rebuild while it
         // is still set.
         if (!isSingle)
         {
            isDeletingMode = false;
            UpdateListBar();
         }

         WaitCursor.EndWait();
      }

      /// <summary>
      /// Resets all selection stores together: the first-selected ID, both ID lists and the list
      /// view's own selection.
      /// </summary>
      public void ClearSelection ()
      {
         _SelectedElement = Guid.Empty;
         _StatSymbols.Clear();
         _DynTypeSymbols.Clear();
         _ListView.SelectedItems.Clear();
      }

      /// <summary>
      /// Unchecks each checked type entry in turn; each change can raise CheckStateChanged and so
      /// run SetFilter.
      /// </summary>
      public void ClearFilterTypes ()
      {
         if (_FilterType != null)
         {
            foreach (ValueListItem item in _FilterType.Items)
            {
               if (item.CheckState == CheckState.Checked)
                  item.CheckState = CheckState.Unchecked;
            }
         }
      }

      /// <summary>
      /// The check skips the assignment when the text is already empty, so no filter pass runs for
      /// nothing.
      /// </summary>
      public void ClearFilterName ()
      {
         if (_FilterName != null && _FilterName.Text != "")
         {
            _FilterName.Text = "";
         }
      }

      /// <summary>
      /// Only a checked box is changed, so CheckedChanged and SetFilter run only when the state
      /// really flips.
      /// </summary>
      public void ClearTemplateSelect ()
      {
         if (_FilterTemplate != null && _FilterTemplate.Checked)
         {
            _FilterTemplate.Checked = false;
         }
      }

      /// <summary>
      /// Reads the first selected entry's Tag, so it needs a selection. ListBarCommon renames the
      /// item behind _SelectedElement, passed by ref.
      /// </summary>
      private void renameToolStripMenuItem_Click (object sender, EventArgs e)
      {
         ListViewHelperItem LVHI = ((ListViewHelperItem)(_ListView.SelectedItems[0].Tag));

         if (!LVHI.IsDynamic)
            ListBarCommon.renameToolStripMenuItem_Click<StaticSymbol>(ref _SelectedElement, _symbolManager);
         else
            ListBarCommon.renameToolStripMenuItem_Click<DynamicGraphic>(ref _SelectedElement, _dynTypeManager);
      }

      /// <summary>
      /// Static symbols copy through CopyStaticSymbol, which also clones the graphic; dynamic types
      /// copy through CopyItem.
      /// </summary>
      private void copyToolStripMenuItem_Click (object sender, EventArgs e)
      {
         ListViewHelperItem LVHI = ((ListViewHelperItem)(_ListView.SelectedItems[0].Tag));

         if (!LVHI.IsDynamic)
            CopyStaticSymbol();
         else
            CopyItem<DynamicGraphic>(_dynTypeManager);
      }

      private void CopyStaticSymbol ()
      {
         StaticSymbol symbol = _symbolManager.GetItem(_SelectedElement);

         if (symbol != null)
         {
            // The copy gets a new ID and a graphic cloned separately from the original's before it
            // is offered for naming.
            StaticSymbol clone = (StaticSymbol)symbol.Clone();
            clone.ID = Guid.NewGuid();

            VisuSymbolEx graphic = (VisuSymbolEx)symbol.Graphic.Clone();
            clone.Graphic = graphic;
            CopyElement(_symbolManager, clone);
         }
      }

      /// <summary>
      /// Copies the selected type, gives it one new GUID as both ID and TypeID, and links CloneBO
      /// to the original's business object. After a successful copy it refreshes the new entry and
      /// opens the edit dialog, which works on the selection that Browse in CopyElement moved to
      /// the copy.
      /// </summary>
      private void CopyItem<T> (IBaseManager<T> Manager)
                           where T : DynamicGraphic
      {
         T symbol = Manager.GetItem(_SelectedElement);
         if (symbol == null)
            return;

         T clone = (T)symbol.Clone();

         clone.ID = clone.TypeID = Guid.NewGuid();

         //hook up the reference back to the parent type
         clone.CloneBO = Manager.GetItemBO(symbol);
         if (CopyElement(Manager, clone))
         {
            UpdateOneListViewItem(clone);
            editToolStripMenuItem_Click(this, EventArgs.Empty);
         }
      }

      /// <summary>
      /// Proposes a unique name and shows the save-as dialog. A name the manager already has is
      /// refused with a message; otherwise the copy is renamed, added and browsed to with a
      /// rebuild. Returns true only when the copy was added, and disposes the dialog in every case.
      /// </summary>
      private bool CopyElement<T> (IBaseManager<T> Manager, T clone)
                           where T : PictureItem
      {
         bool copied = false;
         SaveAsDialog saveAsDlg = new SaveAsDialog(450);

         if (clone != null)
            saveAsDlg.OldName = clone.ItemName;

         // The manager builds the proposed name from the original name, so the default offered in
         // the dialog is free.
         saveAsDlg.NewName = Manager.CreateUniqueName(clone.ItemName);

         if (saveAsDlg.ShowDialog() == DialogResult.OK)
         {
            // The check runs again after the dialog because the user may have typed a name that is
            // already taken.
            if (Manager.HasItemWithName(saveAsDlg.NewName))
            {
               GALVONIXMessageBox.Show(GALVONIX.Resources.Res.Text("DlgNameUsed"),
                                  string.Format(Texte.Dlg_CopyNameExist, saveAsDlg.NewName) + "\n" + GALVONIX.Resources.Res.Text("DlgTryNew"),
                                  new string[] { GALVONIX.Resources.Res.Text("DlgClose") },
                                  GALVONIX.Resources.Res.Text("DlgInformation"));
               copied = false;
            }
            else
            {
               clone.ItemName = saveAsDlg.NewName;
               Manager.AddItem(clone);
               // doUpdateView true rebuilds first so the newly added item has an entry to select.
               Browse(clone, true);
               copied = true;
            }
         }

         saveAsDlg.Dispose();
         return copied;
      }

      /// <summary>
      /// Static symbols open the drawing tool only outside the library; dynamic types open the type
      /// dialog in both modes. A static symbol in library mode does nothing.
      /// </summary>
      private void editToolStripMenuItem_Click (object sender, EventArgs e)
      {
         ListViewHelperItem LVHI = ((ListViewHelperItem)(_ListView.SelectedItems[0].Tag));

         if (!LVHI.IsDynamic && !_isLibrary)
            _ParentPage.MainForm.ToolBarWorkflow.EnterToolBrowserDraw(_symbolManager.GetItem(_SelectedElement));
         else if (LVHI.IsDynamic)
            editType(_dynTypeManager.GetItem(_SelectedElement));
      }

      /// <summary>
      /// Gets the type dialog from the project's dialog registry and returns if none is registered
      /// under that key. After the modal dialog it updates the inspector image, the list entry and
      /// _SelectedElement, but only if the item was not disposed while the dialog was open.
      /// </summary>
      private void editType(DynamicGraphic item)
      {
         var projdata = _ParentPage.Component.PrjData;

         IDynamicPictureTypeInstDialog dynamicDialog = projdata.DialogReg.GetDialogByDbKey("DynamicPictureTypeInstDialog") as IDynamicPictureTypeInstDialog;

         if (dynamicDialog == null)
            return;

         // The connector is read before the dialog runs; its BOType is used afterwards to find the
         // inspector entry to update.
         TypeConnector connector = item.Connector as TypeConnector;

         dynamicDialog.InitTypeValues(item, projdata);
         dynamicDialog.IsLibraryDialog = _isLibrary;
         DialogResult result = dynamicDialog.ShowDialog();
         //clear the reference for gc purposes
         dynamicDialog.ResetWrapper();

         if(!item.IsDisposed)
         {
            //the image might have changed update the inspector
            _ParentPage.AttributeControl.View.UpdateAttributeOwnerImage(connector.BOType, item.Image);

            //refresh list
            UpdateOneListViewItem(item);
            _SelectedElement = item.ID;
         }
      }

      /// <summary>
      /// Shows the reference dialog, modeless, for the selected item's business object. Nothing
      /// happens if the dialog isn't registered or the object isn't referenceable.
      /// </summary>
      private void referencesToolStripMenuItem_Click (object sender, EventArgs e)
      {
         IReferenceDialog dlg = _ParentPage.Component.PrjData.DialogReg.GetDialogByDbKey("ReferenceDialog") as IReferenceDialog;
         GALVONIX.Common.BusinessObjects.Interfaces.IReferenceable bo = GetItemBO() as GALVONIX.Common.BusinessObjects.Interfaces.IReferenceable;

         if (dlg != null && bo != null)
         {
            dlg.ReferencableTarget = bo;
            dlg.Show();
         }
      }

      /// <summary>
      /// Static symbols go to the library's symbol portal, dynamic types to the page's picture type
      /// portal. The selected item's connector BOID is sent as a one-element list, with the
      /// progress bar started before and finished after.
      /// </summary>
      private void addToLibraryToolStripMenuItem_Click (object sender, EventArgs e)
      {
         ListViewHelperItem LVHI = ((ListViewHelperItem)(_ListView.SelectedItems[0].Tag));
         PictureItem selectedItem = null;
         PortalBase portal = null;

         // Symbol
         if (!LVHI.IsDynamic)
         {
            selectedItem = _symbolManager.GetItem(_SelectedElement);
            portal = GALVONIX.Designer.Common.Library.LibraryManager.Instance.PrjData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal>();
         }

            // TypeManager
         else
         {
            selectedItem = _dynTypeManager.GetItem(_SelectedElement);
            portal = _ParentPage.PictPortal.PictureTypePortal;
         }

         if (selectedItem != null && portal != null)
         {
            // Item-With-Children-Liste für folgenden PictureCutterAufruf
            var oswIdList = new List<Guid>();
            oswIdList.Add(selectedItem.Connector.BOID);

            // The progress bar is started with a value of 5 before the transfer.
            _ParentPage.Component.StatusLineMgr.ProgressBar.StartProgress(5);
            ListBarLibraryHandler libhandler = new ListBarLibraryHandler();

            libhandler.SendItemsToLibrary(oswIdList, portal, _ParentPage.Component);
            _ParentPage.Component.StatusLineMgr.ProgressBar.FinishProgress();
         }
      }

      /// <summary>
      /// Opens the metadata dialog modally for the selected item's business object, then clears the
      /// owner so the dialog no longer holds it.
      /// </summary>
      private void metaDataToolStripMenuItem_Click (object sender, EventArgs e)
      {
         IMetaDatenDialog dlg = _ParentPage.Component.PrjData.DialogReg.GetDialogByDbKey("MetaDatenDialog") as IMetaDatenDialog;
         IMetaDatenOwner owner = GetItemBO() as IMetaDatenOwner;

         if (dlg != null && owner != null)
         {
            dlg.MetaDatenOwner = owner;
            dlg.ShowDialog();
            dlg.MetaDatenOwner = null;
         }
      }

      // <summary>
      // Helper Function to receive the BO of a selected Item
      //</summary>
      // <returns>a VisuItem BO Object (either Static od Dynamic) when successful. NULL otherwise ...</returns>
      private object GetItemBO ()
      {
         // No selection gives null, which the reference and metadata handlers treat as nothing to
         // show.
         if (_ListView.SelectedItems.Count == 0)
            return null;

         object item = null;
         // The first selected entry's Tag picks the manager, and _SelectedElement picks the item
         // in it.
         ListViewHelperItem LVHI = ((ListViewHelperItem)(_ListView.SelectedItems[0].Tag));

         // Symbol
         if (!LVHI.IsDynamic)
         {
            StaticSymbol symbol = _symbolManager.GetItem(_SelectedElement);
            item = _symbolManager.GetSymbolBO(symbol);
         }
         else
         {
            DynamicGraphic type = _dynTypeManager.GetItem(_SelectedElement);
            item = _dynTypeManager.GetItemBO(type);
         }

         return item;
      }

      /// <summary>
      /// Sets every selected item's template flag to the opposite of the menu item's Checked value,
      /// and rebuilds only if some flag changed. Example: a mixed selection shows Indeterminate,
      /// for which a ToolStripMenuItem reports Checked true, so a click clears the flag on all
      /// selected items.
      /// </summary>
      private void asTemplateToolStripMenuItem_Click (object sender, EventArgs e)
      {
         bool setTemplt = !asTemplateToolStripMenuItem.Checked;

         bool changed = false;
         StaticSymbol ss;
         DynamicGraphic dg;
         foreach(var symbolId in _StatSymbols)
         {
            ss = _symbolManager.GetItem(symbolId);
            // The OR keeps changed true once any item had a different flag.
            changed |= ss.UseAsTemplate != setTemplt;
            ss.UseAsTemplate = setTemplt;
         }
         foreach (var symbolId in _DynTypeSymbols)
         {
            dg = _dynTypeManager.GetItem(symbolId);
            changed |= dg.UseAsTemplate != setTemplt;
            dg.UseAsTemplate = setTemplt;
         }

         if(changed)
            UpdateViews();
      }

      #endregion #################################################################

      #region ##### EVENTHANDLERS / HELPER FUNCTIONS ############################################
      /// <summary>
      /// DisplBackColor changes matter only while the display background is enabled; a change of
      /// the enable flag itself always re-applies the color.
      /// </summary>
      private void Drawing_PropertyChanged (object sender, PropertyChangedEventArgs e)
      {
         // the underlying base can change through loading or undo/redo
         if (e.PropertyName == DrawingDefault.UseDisplBackColor ||
            (e.PropertyName == DrawingDefault.DisplBackColor && DesignState.Instance.Default.Drawing.UseDisplayBackColor))
         {

            SetListBarColor();
         }
      }

      private void _ListView_SizeChanged (object sender, EventArgs e)
      {
         // if size changed and something was selected, we need to readjust
         // because the scrolling position is changed and the selection would not belong to _SelectedElement
         if (_ListView.SelectedItems.Count == 0)
            return;

         // The first selected entry's Tag decides which manager ListBarCommon uses to scroll and
         // to update _SelectedElement.
         ListViewHelperItem LVHI = ((ListViewHelperItem)(_ListView.SelectedItems[0].Tag));

         if (!LVHI.IsDynamic)
            ListBarCommon.ScrollSelection<StaticSymbol>(sender, _symbolManager, ref _SelectedElement);
         else
            ListBarCommon.ScrollSelection<DynamicGraphic>(sender, _dynTypeManager, ref _SelectedElement);
      }

      /// <summary>
      /// Runs Edit only when the double click hits an entry, not empty space. The cursor is
      /// converted to list view coordinates for the hit test, and PerformClick runs the edit
      /// handler wired in SetListBarType.
      /// </summary>
      private void _ListView_DoubleClick (object sender, EventArgs e)
      {
         Infragistics.Win.UltraWinListView.UltraListView ll = sender as Infragistics.Win.UltraWinListView.UltraListView;
         if (ll != null && ll.SelectedItems.Count > 0)
         {
            var position = ((Control)ll).PointToClient(Cursor.Position);
            var item = ll.ItemFromPoint(position);
            if (item != null)
            {
               editToolStripMenuItem.PerformClick();
            }
         }
      }

      /// <summary>
      /// Clicks is above 1 for a double click; the mouse handlers ignore those so a double click
      /// neither starts a drag nor rebuilds the menu.
      /// </summary>
      private bool SingleClick (MouseEventArgs e)
      {
         return e.Clicks <= 1;
      }

      private void _ListView_MouseUp (object sender, MouseEventArgs e)
      {
         if (SingleClick(e))
            ListBarCommon.MouseUp(_DragTimer);
      }

      /// <summary>
      /// On a single click, rebuilds the context menu, starts the drag timer for the left button,
      /// and recomputes whether Delete is enabled. SetContext runs here so the menu matches the
      /// selection before a right click opens it.
      /// </summary>
      private void _ListView_MouseDown (object sender, MouseEventArgs e)
      {
         if (!SingleClick(e))
            return;

         SetContext();

         // start DragTimer only on left button clicked
         // doing this, context menu can be used while dragging
         // in a fact its the only way to call the context menu
         if (e.Button == MouseButtons.Left)
            ListBarCommon.MouseDown((Infragistics.Win.UltraWinListView.UltraListView)sender, e,
                                  _DragTimer, _SelectedElement);

         // Context menu - enable delete
         if (!_isLibrary)
         {
            // Delete is enabled when either manager allows deleting the item behind
            // _SelectedElement.
            deleteToolStripMenuItem.Enabled = ListBarCommon.EnableDeleteOnItem<StaticSymbol>(_SelectedElement, _symbolManager)
             || ListBarCommon.EnableDeleteOnItem<DynamicGraphic>(_SelectedElement, _dynTypeManager);
         }
      }

      /// <summary>
      /// Removes every optional menu item, then adds back the set for the current state; removing
      /// first keeps the order fixed and avoids duplicates. Outside the library a selection gets
      /// the full action set, plus Add to library when a library is open; in the library only a
      /// dynamic selection gets Edit; with nothing selected, only the view items stay.
      /// </summary>
      private void SetContext ()
      {
         ListViewHelperItem LVHI = null;
         if (_ListView.SelectedItems.Count > 0)
         {
            LVHI = ((ListViewHelperItem)(_ListView.SelectedItems[0].Tag));
         }

         contextMenuStripElements.Items.Remove(toolStripSeparator1);
         contextMenuStripElements.Items.Remove(groupToolStripMenuItem);
         contextMenuStripElements.Items.Remove(toolStripSeparator2);
         contextMenuStripElements.Items.Remove(newToolStripMenuItem);
         contextMenuStripElements.Items.Remove(editToolStripMenuItem);
         contextMenuStripElements.Items.Remove(copyToolStripMenuItem);
         contextMenuStripElements.Items.Remove(renameToolStripMenuItem);
         contextMenuStripElements.Items.Remove(deleteToolStripMenuItem);
         contextMenuStripElements.Items.Remove(asTemplateToolStripMenuItem);
         contextMenuStripElements.Items.Remove(toolStripSeparator3);
         contextMenuStripElements.Items.Remove(metaDataToolStripMenuItem);
         contextMenuStripElements.Items.Remove(referencesToolStripMenuItem);
         contextMenuStripElements.Items.Remove(toolStripSeparator4);
         contextMenuStripElements.Items.Remove(addToLibraryToolStripMenuItem);

         if (_SelectedElement != Guid.Empty && !_isLibrary)
         {
            contextMenuStripElements.Items.Add(toolStripSeparator2);
            contextMenuStripElements.Items.Add(editToolStripMenuItem);
            contextMenuStripElements.Items.Add(copyToolStripMenuItem);
            contextMenuStripElements.Items.Add(renameToolStripMenuItem);
            contextMenuStripElements.Items.Add(deleteToolStripMenuItem);
            contextMenuStripElements.Items.Add(asTemplateToolStripMenuItem);
            contextMenuStripElements.Items.Add(toolStripSeparator3);
            contextMenuStripElements.Items.Add(metaDataToolStripMenuItem);

            contextMenuStripElements.Items.Add(referencesToolStripMenuItem);

            if (GALVONIX.Designer.Common.Library.LibraryManager.Instance.LibIsOpen)
            {
               contextMenuStripElements.Items.Add(toolStripSeparator4);
               contextMenuStripElements.Items.Add(addToLibraryToolStripMenuItem);
            }
         }
         else if (_SelectedElement != Guid.Empty && _isLibrary && LVHI != null && LVHI.IsDynamic)
         {
            contextMenuStripElements.Items.Add(toolStripSeparator2);
            contextMenuStripElements.Items.Add(editToolStripMenuItem);
         }

         // The template check state is recomputed each time the item is shown, since the selection
         // may have changed.
         if (contextMenuStripElements.Items.Contains(asTemplateToolStripMenuItem))
            asTemplateToolStripMenuItem.CheckState = GetCheckState();
      }

      /// <summary>
      /// Returns Checked or Unchecked when all selected items share the same template flag, and
      /// Indeterminate for a mixed or empty selection or a missing first item. Example: two
      /// selected symbols, one marked as template, give Indeterminate.
      /// </summary>
      private CheckState GetCheckState()
      {
         // check for no selection
         if (_StatSymbols.Count == 0 && _DynTypeSymbols.Count == 0)
            return CheckState.Indeterminate;

         // The first selected static symbol sets the reference flag; with no static symbols
         // selected, the item behind _SelectedElement in the type manager does.
         PictureItem item = _StatSymbols.Count > 0 ? _symbolManager.GetItem(_StatSymbols[0]) : _dynTypeManager.GetItem(_SelectedElement);

         if(item == null)
            return CheckState.Indeterminate;

         bool templateSet = item.UseAsTemplate;
         //loop thorugh the list to see if there are any changes
         foreach(var symbolID in _StatSymbols)
         {
            item = _symbolManager.GetItem(symbolID);
            if(item.UseAsTemplate != templateSet)
               return CheckState.Indeterminate;
         }
         foreach(var itemID in _DynTypeSymbols)
         {
            item = DynamicTypeManager.Instance.GetItem(itemID);
            if(item.UseAsTemplate != templateSet)
               return CheckState.Indeterminate;
         }

         if(templateSet)
            return CheckState.Checked;

         return CheckState.Unchecked;
      }

      /// <summary>
      /// Skipped while ListBarCommon reports the mouse button held down. Otherwise both ID lists
      /// are rebuilt from the event's selected entries, each sorted by its Tag's IsDynamic flag.
      /// </summary>
      private void _ListView_ItemSelectionChanged (object sender, Infragistics.Win.UltraWinListView.ItemSelectionChangedEventArgs e)
      {
         if (ListBarCommon.IsMouseDownPressed)
            return;

         Guid item = Guid.Empty;
         _StatSymbols.Clear();
         _DynTypeSymbols.Clear();

         for (int i = 0; i < e.SelectedItems.Count; i++)
         {
            ListViewHelperItem LVHI = ((ListViewHelperItem)(e.SelectedItems[i].Tag));
            if (!LVHI.IsDynamic && ListBarCommon.GetSelection<StaticSymbol>(e.SelectedItems[i], _symbolManager, ref item))
               _StatSymbols.Add(item);
            else if (LVHI.IsDynamic && ListBarCommon.GetSelection<DynamicGraphic>(e.SelectedItems[i], _dynTypeManager, ref item))
               _DynTypeSymbols.Add(item);

            // The first entry of the event's selection sets _SelectedElement, the ID that
            // single-item actions use.
            if (i == 0)
               _SelectedElement = item;
         }
      }

      /// <summary>
      /// Any notification from either manager asks for a full update; before Init nothing happens.
      /// </summary>
      private void Elements_PropertyChanged (object sender, PropertyChangedEventArgs e)
      {
         if (_ParentPage != null)
            UpdateListBar();
      }
      #endregion ################################################################


      #region ##### ELEMENTLISTBAR FILTERING #######################################

      /// <summary>
      /// All three filter controls route to SetFilter.
      /// </summary>
      private void _FilterName_ValueChanged (object sender, EventArgs e)
      {
         SetFilter();
      }

      void ElementListBar_CheckStateChanged (object sender, Infragistics.Win.EditorCheckedListSettings.CheckStateChangedEventArgs e)
      {
         SetFilter();
      }

      void FilterTemplate_CheckedChanged (object sender, EventArgs e)
      {
         SetFilter();
      }

      /// <summary>
      /// Sets filter mode so UpdateViews only re-applies visibility, then fixes the selection, then
      /// clears the flag. CheckForSelection must run after the update so it sees the new
      /// visibility.
      /// </summary>
      private void SetFilter()
      {
         _IsInFilterMode = true;
         UpdateViews();
         CheckForSelection();
         _IsInFilterMode = false;
      }

      /// <summary>
      /// A selection whose first entry became hidden is cleared, and an empty selection moves to
      /// the first item so one stays selected after filtering.
      /// </summary>
      private void CheckForSelection ()
      {
         //selection failed, clear the selection and explorer data
         if (_ListView.SelectedItems.Count > 0 && !_ListView.SelectedItems[0].Visible)
            ClearSelection();
         
         //if we have nothing selected, select the first item
         if (_ListView.SelectedItems.Count == 0)
            _ListView.PerformAction(Infragistics.Win.UltraWinListView.UltraListViewAction.FirstItem);
      }

      /// <summary>
      /// Clears any selected item so the combo acts only as a checked list; its value comes from
      /// the checked items.
      /// </summary>
      private void _FilterType_SelectionChanged (object sender, EventArgs e)
      {
         if (_FilterType.SelectedItem != null)
            _FilterType.SelectedItem = null;
      }


      /// <summary>
      /// Handles ctrl+A to select all
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void _ListView_KeyUp(object sender, KeyEventArgs e)
      {
         // Ctrl+A selects all entries through a list view action, with the wait cursor shown
         // meanwhile.
         if (e.Control && e.KeyCode == Keys.A)
         {
           GALVONIX.Designer.Common.WaitCursor.BeginWait();
            _ListView.PerformAction(Infragistics.Win.UltraWinListView.UltraListViewAction.SelectAll);
            GALVONIX.Designer.Common.WaitCursor.EndWait();
         }
      }

      //Shows a tooltip for the listview item that is hovered over - gets type and enabling logic for better filtering
      private void _ListView_MouseEnterElement(object sender, Infragistics.Win.UIElementEventArgs e)
      {
         //we have to first determine if we have hit the item as the mouse enter event is for the entire list view not the item - weird
         Infragistics.Win.UltraWinListView.UltraListViewItemUIElement itemElement = e.Element as Infragistics.Win.UltraWinListView.UltraListViewItemUIElement;
         // itemElement is null for elements that are not items, so hovering elsewhere shows no
         // tooltip.
         Infragistics.Win.UltraWinListView.UltraListViewItem item = itemElement != null ? itemElement.Item : null;

         if (item != null)
         {
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ttInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            // The title gets a name line, then a type line when the entry has more than one sub
            // item, the first has a Tag and that type is in FilterMappingList; otherwise a space
            // is appended.
            ttInfo.ToolTipTitle = String.Format("{0}: {1}\n", Properties.Resources.Name, item.Text);

            if (item.SubItems.Count > 1 && item.SubItems[0].Tag != null)
            {
               DisplayElement element = null;
               if(FilterMappingList.TryGetValue((DynamicGraphic.DynamicType)item.SubItems[0].Tag, out element))
                  ttInfo.ToolTipTitle += String.Format("{0}: {1}\n ", Properties.Resources.Type, element.Text);
            }
            else
               ttInfo.ToolTipTitle += " ";

            // The tooltip body is the entry's DynCondition, used as formatted text.
            ListViewHelperItem lvhi = item.Tag as ListViewHelperItem;
            if (lvhi != null)
               ttInfo.ToolTipTextFormatted = lvhi.DynCondition;

            // One tooltip is attached to the whole list view and replaced on each hovered entry.
            _ToolTipManager.SetUltraToolTip(_ListView, ttInfo);
            _ToolTipManager.ShowToolTip(_ListView);
         }

      }

      //Hide the tooltip when the mouse leaves the listview item - note the enter/leave event is for the entire list view no the item within - weird
      private void _ListView_MouseLeaveElement(object sender, Infragistics.Win.UIElementEventArgs e)
      {

         // Hides only when leaving an item element, matching the check in the enter handler.
         if (e.Element as Infragistics.Win.UltraWinListView.UltraListViewItemUIElement != null)
            _ToolTipManager.HideToolTip();
      }

      //Suppress the default tooltip of the list view.
      private void _ListView_ToolTipDisplaying(object sender, Infragistics.Win.UltraWinListView.ToolTipDisplayingEventArgs e)
      {
         e.Cancel = true;
      }

      //Let the tooltip hide if we scroll somewhere else
      //Forces the tool tip manager to hide the tooltip it is currently displaying.
      private void _ListView_MouseWheel(object sender, MouseEventArgs e)
      {
         _ToolTipManager.HideToolTip();
      }

      private void _FilterNameClear_Click(object sender, EventArgs e)
      {
         // Clearing the text raises ValueChanged, which runs SetFilter.
         _FilterName.Clear();
      }

      private void _FilterTypeClear_Click(object sender, EventArgs e)
      {
         // Unchecks all type entries with one call on the value list.
         _FilterType.ValueList.SetCheckState(CheckState.Unchecked);
      }
      
      #endregion ################################################################

      // PicInstPortal_OnCreatedInstance()
      //
      // <summary>Handler for the instance create and delete events of the portal</summary>
      // <param name="item">the picture element instance for which the action occured</param>
      // <param name="args">Unused</param>
      private void PicInstPortal_OnCreatedOrDeletedInstance (IPictureElement item, InstanceEventArgs args)
      {
         // Default instances are ignored. For others, the type's entry is refreshed, which updates
         // its reference count, if the type manager still has the type.
         if (item.IsDefault)
            return;

         var TargetItem = _dynTypeManager.GetItemOrNull(item.Type.ID);
         if (TargetItem != null)
            UpdateOneListViewItem(TargetItem);
      }
      private void RefPortal_OnCreatedReference (Common.BusinessObjects.Reference.ReferenceObject source, Common.BusinessObjects.Reference.ReferenceObject target)
      {
         // Only symbol targets are refreshed here, through the symbol manager.
         if (target.RealObject is ISymbol)
         {
            ChangedReference<StaticSymbol>((ISymbol)target.RealObject, _symbolManager);
         }
      }
      private void RefPortal_OnDeletedReference (Common.BusinessObjects.Reference.ReferenceObject source, Common.BusinessObjects.Reference.ReferenceObject target)
      {
         // Type targets are refreshed through the type manager, except when the source is a
         // structure. Any other target goes through the created-reference path, which refreshes
         // symbols.
         if ((target.RealObject is IPictureElement) && ((IPictureElement)target.RealObject).IsType)
         {
            if (source.RealObject is IStructure)
            {
               return;
            }
            
            ChangedReference<DynamicGraphic>((IPictureElement)target.RealObject, _dynTypeManager);
         }
         else
         {
            RefPortal_OnCreatedReference(source, target);
         }
         
      }
      /// <summary>
      /// The cast requires the owner to be a PropertyOwnerBase. Defaults and edit clones are
      /// ignored, as is an owner the manager doesn't hold; otherwise its entry is refreshed.
      /// </summary>
      private void ChangedReference<T> (Common.BusinessObjects.Property.IPropertyOwner propOwner, IBaseManager<T> manager) where T : PictureItem
      {
         PropertyOwnerBase target = (PropertyOwnerBase)propOwner;
         if (target.IsDefault || target.IsCloneForEdit)
            return;

         PictureItem pictureItem = (PictureItem)(manager.GetItem(propOwner.ID));
         if (pictureItem == null)
            return;

         UpdateOneListViewItem(pictureItem);
      }

      /// <summary>
      /// A null config leaves all filters unchanged. Saved types are looked up by DataValue and
      /// checked, and types no longer in the combo are skipped. Entries already checked stay
      /// checked, and each change can run SetFilter through the filter handlers.
      /// </summary>
      internal void LoadSettings (string path)
      {
         ElementListBarConfig cfg = ElementListBarConfig.Load(path);
         if (cfg == null)
            return;

         _FilterName.Value = cfg.FilterText;
         _FilterTemplate.Checked = cfg.FilterTemplate;
         ValueListItem vli;
         foreach (var elem in cfg.FilterCheckItems)
         {
            vli = _FilterType.Items.ValueList.FindByDataValue(elem);
            if (vli != null)
               vli.CheckState = CheckState.Checked;
         }
      }

      /// <summary>
      /// Counterpart of LoadSettings: stores the name text, the template flag and the type of each
      /// checked entry.
      /// </summary>
      internal void SaveSettings (string path)
      {
         ElementListBarConfig cfg = new ElementListBarConfig();
         // The as-cast stores null when the editor's value isn't a string.
         cfg.FilterText = _FilterName.Value as string;
         cfg.FilterTemplate = _FilterTemplate.Checked;
         foreach (ValueListItem item in _FilterType.CheckedItems)
            cfg.FilterCheckItems.Add((DynamicGraphic.DynamicType)item.DataValue);

         cfg.Save(path);
      }
   }

   /// <summary>
   /// Stored in each list entry's Tag. IsDynamic picks which manager the handlers consult for that
   /// entry.
   /// </summary>
   internal class ListViewHelperItem
   {
      /// <summary>
      /// The type from GetImageForElement, None for static symbols.
      /// </summary>
      public DynamicGraphic.DynamicType Type { get; set; }
      /// <summary>
      /// Gets and sets the Dynamic flag, which is used to identify if the item is dynamic or static
      /// </summary>
      public bool IsDynamic { get; set; }
      /// <summary>
      /// Not set by the constructor, so it stays null unless assigned; the tooltip uses it as
      /// formatted body text.
      /// </summary>
      public string DynCondition { get; set; }
      public ListViewHelperItem(DynamicGraphic.DynamicType type, bool isDyn)
      {
         Type = type;
         IsDynamic = isDyn;
      }
   }
}
