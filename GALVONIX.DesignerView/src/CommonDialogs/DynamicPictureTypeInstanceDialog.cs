/*
 * Edits picture types and instances through temporary clones, in a tabbed dialog with instance,
 * type and reference pages. The wrapper constructor clones the owners supplied by the wrapper
 * while change logging and the command portal are switched off. Tree attribute grids and preview
 * panels then show and edit only those clones. OK copies every clone back onto its original inside
 * one named command sequence; in the library dialog nothing is copied. DoOpen wires up the grids,
 * the Load handler fills the previews, and DoClose unhooks everything, deletes all clones and
 * restores the engine state and command portal. The three custom tab headers repaint a faded
 * snapshot of their panels under a coloured overlay.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.ChangeLog;
using GALVONIX.Common.BusinessObjects.Command;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Portal;
using GALVONIX.Common.BusinessObjects.Property;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.Common.BusinessObjects.ReferenceList;
using GALVONIX.Common.Utilities;
using GALVONIX.Controls.Contract.Cell;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Dialogs.ReferenceDialog;
using GALVONIX.Controls.Dialogs.Wrapper;
using GALVONIX.Controls.Grid;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerControler.Persistance;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.Group;
using GALVONIX.DesignerModel.ItemEvents;
using GALVONIX.DesignerView.AssemblyControls;
using GALVONIX.DesignerView.Properties;
using GALVONIX.Designer.Common;
using GALVONIX.Designer.Common.Component;
using GALVONIX.Designer.Common.Library;
using GALVONIX.Dialogs.PictureInterfaces;
using GALVONIX.Dialogs.PictureInterfaces.Instance;
using GALVONIX.GraphicEngine;
using GALVONIX.Picture.LogicLayer;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.PictureDesign.BusinessObjects.PictureView.Layer;
using GALVONIX.PictureDesign.BusinessObjects.Portal;
using GALVONIX.PictureDesign.BusinessObjects.Ressources;
using GALVONIX.PictureDesign.UILogicLayer.Controls;
using GALVONIX.PictureDesign.UILogicLayer.Helper;
using GALVONIX.ProjectData.BusinessObjects;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using log4net;
using Panel = System.Windows.Forms.Panel;
namespace GALVONIX.DesignerView.CommonDialogs
{
    using Resources = GALVONIX.DesignerView.Properties.Resources;
    /// <summary>
    /// Interactions for the dynamic picture type instance dialog.
    /// </summary>
    public partial class DynamicPictureTypeInstanceDialog : GALVONIX.Controls.Dialogs.GALVONIXDialogRegisterBase
    {
        /// <summary>
        /// Class-wide logger; only UpdateItem writes to it, and only when debug logging is enabled.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Maps each original type owner to its clone and the clone's visual item. A picture view
        /// clone is stored with a null visual item. The map is filled while cloning, read by OK to
        /// copy values back, and emptied of its objects by DeleteCloneElements on close.
        /// </summary>
        private System.Collections.Generic.Dictionary<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, System.Tuple<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, GALVONIX.DesignerModel.VisuItem>> _TypeClones = new System.Collections.Generic.Dictionary<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, System.Tuple<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, GALVONIX.DesignerModel.VisuItem>>();
        /// <summary>
        /// Type clones as the type grid and preview see them, keyed by the clone itself. The first
        /// key is treated as "the" type throughout: header text, help, the template flag and the
        /// type page all read it.
        /// </summary>
        private System.Collections.Generic.Dictionary<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> _DisplayTypeClonesVisuItems = new System.Collections.Generic.Dictionary<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem>();
        /// <summary>
        /// Maps each original instance owner to its clone and visual item. Entries survive
        /// UpdateInstanceValues, so a reference picked a second time reuses its existing clone, and
        /// every clone made is still deleted on close.
        /// </summary>
        private System.Collections.Generic.Dictionary<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, System.Tuple<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, GALVONIX.DesignerModel.VisuItem>> _InstanceClones = new System.Collections.Generic.Dictionary<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, System.Tuple<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, GALVONIX.DesignerModel.VisuItem>>();
        /// <summary>
        /// Instance clones currently shown on the instance page. UpdateInstanceValues clears and
        /// refills it when another reference is picked. With more than one entry the dialog
        /// switches to its multi-element layout.
        /// </summary>
        private System.Collections.Generic.Dictionary<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> _DisplayInstanceClonesVisuItems = new System.Collections.Generic.Dictionary<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem>();
        /// <summary>
        /// Symbol IDs removed from the active symbol manager and then cleared when the dialog
        /// closes.
        /// </summary>
        private System.Collections.Generic.List<System.Guid> _Symbols = new System.Collections.Generic.List<System.Guid>();
        /// <summary>
        /// Name given to preview pictures; MakePreviewPicture recognises a preview it built earlier
        /// by this name.
        /// </summary>
        private const string c_PreviewPictureName = "Preview";
        /// <summary>
        /// Settings file name, combined with Frame.SettingsPath in GetSettingsPath.
        /// </summary>
        private const string c_DialogsSettings = "PictureTypeInstanceDialogSettings.xml";
        /// <summary>
        /// Set at the end of DoOpen and cleared in DoClose. The Load handler and the template
        /// checkbox handler do nothing while it is false, so events raised during construction are
        /// ignored.
        /// </summary>
        private bool _IsOpen = false;
        private GALVONIX.DesignerView.AssemblyControls.PicturePreviewPanel _TypePreviewPanel;
        private GALVONIX.DesignerView.AssemblyControls.PicturePreviewPanel _InstancePreviewPanel;
        private DynamicTypeManager _DynamicTypeManager;
        private SymbolManager _SymbolManager;
        /// <summary>
        /// Engine state saved in InitDialog before library resources may replace it, and restored
        /// in DoClose.
        /// </summary>
        private Engine.EngineState _EngineState;
        /// <summary>
        /// Display type of the instance grid, saved before the grid is rebuilt after a reference is
        /// picked so structures keep the same view.
        /// </summary>
        private AttributeDisplayType _CurrentDisplayType;
        /// <summary>
        /// Guard against re-entry while SplitterMoved copies a splitter distance onto the other
        /// grid.
        /// </summary>
        private bool _DoUpdate = false;
        /// <summary>
        /// Set once the Load handler has filled the instance preview; AfterAttributeChanged ignores
        /// instance changes before that.
        /// </summary>
        private bool _InstancePictureLoaded;
        /// <summary>
        /// Set once the Load handler has filled the type preview; type attribute changes before
        /// that are ignored.
        /// </summary>
        private bool _TypePictureLoaded;
        /// <summary>
        /// Becomes true after any type property other than property 0 changes, and stays true; it
        /// lets the type legend show while the type tab is selected.
        /// </summary>
        private bool _TypeChanged;
        /// <summary>
        /// Overlay bitmaps for the tab headers. Each one's Tag holds a bool that PaintPanel reads:
        /// true fades the panel snapshot underneath.
        /// </summary>
        private Bitmap enabledBitmap;
        private Bitmap disabledBitmap;
        private Bitmap highlightBitmap;
        /// <summary>
        /// One-shot 1000 ms timer that ends the orange flash on the type tab header.
        /// </summary>
        private Timer highlightTimer;
        /// <summary>
        /// One-shot 1000 ms timer that resets the type name background after the template checkbox
        /// is ticked.
        /// </summary>
        private Timer typeNameHighlightTimer;
        /// <summary>
        /// First type clone as a picture element. It stays null when there is no type clone or when
        /// the type clone is a picture view, which hides the template checkbox.
        /// </summary>
        private GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement picElement;
        /// <summary>
        /// Enabled state of the type portal's command portal captured in DoOpen; OK and DoClose put
        /// it back.
        /// </summary>
        private bool _cmdPortalState;
        /// <summary>
        /// Instance picture view created lazily by CreatePictureElementInstanceClone to hold the
        /// entries of element instance clones; DeleteTempPicture removes it and sets it back to
        /// null.
        /// </summary>
        private GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView _TempPicture;
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraButton _BtnCancel;
        private Infragistics.Win.Misc.UltraButton _BtnOk;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl _UltraTabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl _TabPageControlInstance;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl _TabPageControlClass;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl _TabPageControlReference;
        private TreeAttributeGrid _TreeAttributeGridInstance;
        private TreeAttributeGrid _TreeAttributeGridType;
        private ReferenceDisplay _ReferenceDisplay;
        private System.Windows.Forms.Panel _PanelInstance;
        private System.Windows.Forms.Panel _PanelType;
        private System.Windows.Forms.Panel _PanelReference;
        private UltraTextEditor txtInstanceName;
        private UltraTextEditor txtTypeName;
        private Infragistics.Win.Misc.UltraLabel lblInstance;
        private Infragistics.Win.Misc.UltraLabel lblType;
        private System.Windows.Forms.Panel _TabInstance;
        private System.Windows.Forms.Panel _TabType;
        private System.Windows.Forms.Panel _TabReference;
        private System.Windows.Forms.PictureBox arrowInstance;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel lblInstanceLegend;
        private System.Windows.Forms.PictureBox arrowType1;
        private System.Windows.Forms.Label lblTypeLegend;
        private System.Windows.Forms.PictureBox imageInstance;
        private System.Windows.Forms.PictureBox imageType;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel lblReferenceCount;
        private System.Windows.Forms.PictureBox imageReferenceCount;
        private CheckBox chkUseAsTemplate;

        /// <summary>
        /// Default class constructor.
        /// </summary>
        public DynamicPictureTypeInstanceDialog()
        {
            // Builds only the designer controls; none of the cloning, engine or manager setup of
            // the wrapper constructor runs here.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPictureTypeInstanceDialog"/> class.
        /// </summary>
        /// <param name="wrapper">The dialog wrapper class instance.</param>
        public DynamicPictureTypeInstanceDialog(GALVONIXDialogWrapper wrapper)
            : base(wrapper)
        {
            // InitializeComponent has to come first: InitDialog sizes its overlay bitmaps from
            // _TabType and tags the header panels it creates.
            InitializeComponent();
            InitDialog();

            //clone all items
            bool cmdPortalState = GALVONIX.Common.BusinessObjects.ChangeLog.Portal.EnableLoggging;
            // Logging is switched off only while the clones are built, and set back to its
            // previous value at the end of the constructor.
            GALVONIX.Common.BusinessObjects.ChangeLog.Portal.EnableLoggging = false;
            // With no instance owners the dialog edits a type. Otherwise it clones the instances,
            // and cloning a single element instance or a picture view instance also clones its
            // type, so the type page can be filled as well.
            if (DynamicTypeInstDialog.InstanceAttributeOwners.Count == 0)
            {
                CreateElementClones(DynamicTypeInstDialog.TypeAttributeOwners, true);
            }
            else
            {
                CreateElementClones(DynamicTypeInstDialog.InstanceAttributeOwners, false);
            }

            // init form
            if (_DisplayTypeClonesVisuItems.Count > 0)
            {
                // The first type clone drives the type page. _TypePreviewPanel is only created
                // here, so it stays null whenever no type clone exists.
                var tc = _DisplayTypeClonesVisuItems.First().Key;

                _TabPageControlClass.Enabled = true;
                _TreeAttributeGridType.SetUltraToolbarForType(tc);
                _TypePreviewPanel = new PicturePreviewPanel();
                // The reference page is only offered outside the library dialog, and only when a
                // type clone exists.
                _TabPageControlReference.Enabled = !DynamicTypeInstDialog.IsLibraryDialog;
                picElement = tc as IPictureElement;
            }
            else
            {
                // Without a type clone neither the type page nor the reference page can show
                // anything, so both are disabled.
                _TabPageControlClass.Enabled = _TabPageControlReference.Enabled = false;
            }
            // The instance page is enabled exactly when instance clones exist; the header text is
            // filled from whichever clones are present.
            CheckInstanceTabPage();
            SetHeaderText();

            if (picElement != null)
            {
                chkUseAsTemplate.Checked = picElement.UseAsTemplate;
            }

            // Library elements can't be made into templates, so the checkbox is read-only there.
            chkUseAsTemplate.Enabled = !DynamicTypeInstDialog.IsLibraryDialog;

            if (DynamicTypeInstDialog.IsLibraryDialog)
            {
                // The designer sets transparent and ControlText colours for the disabled state;
                // resetting them gives the read-only library type name the editor's default
                // disabled look.
                txtTypeName.Appearance.ResetBackColorDisabled();
                txtTypeName.Appearance.ResetForeColorDisabled();
            };

            // Restores the logging flag captured before cloning started.
            GALVONIX.Common.BusinessObjects.ChangeLog.Portal.EnableLoggging = cmdPortalState;
        }

        /// <summary>
        /// Prepares timers, overlays, tab header links and the managers. It reads
        /// DynamicTypeInstDialog, so it runs only from the wrapper constructor.
        /// </summary>
        private void InitDialog()
        {
            //timer for highlighting tab headers
            highlightTimer = new Timer();
            // Both timers are stopped again in their Tick handlers, so each acts as a one-second
            // one-shot that Start restarts.
            highlightTimer.Interval = 1000;
            highlightTimer.Tick += new EventHandler(hlTab_Tick);
            typeNameHighlightTimer = new Timer();
            typeNameHighlightTimer.Interval = 1000;
            typeNameHighlightTimer.Tick += new EventHandler(hlTab2_Tick);

            //Overlays for tab headers
            enabledBitmap = CreateOverlayBitmap(Color.DimGray, false);
            disabledBitmap = CreateOverlayBitmap(Color.LightGray, true);
            highlightBitmap = CreateOverlayBitmap(Color.Orange, false);

            // Header panels are brought in front so their painted snapshots cover the controls
            // underneath them.
            _TabInstance.BringToFront();
            _TabType.BringToFront();
            _TabReference.BringToFront();

            // PaintPanel reads each header's Tag to find the content panel it snapshots; a header
            // without a panel Tag is never painted.
            _TabInstance.Tag = _PanelInstance;
            _TabType.Tag = _PanelType;
            _TabReference.Tag = _PanelReference;

            // The library dialog works on the library's type and symbol managers, the project
            // dialog on the global ones. Type notifications stay off until DoClose.
            _DynamicTypeManager = DynamicTypeInstDialog.IsLibraryDialog ? GALVONIX.DesignerControler.LibraryManager.Instance.Types : DynamicTypeManager.Instance;
            _DynamicTypeManager.SetNotificationState(false);
            _SymbolManager = DynamicTypeInstDialog.IsLibraryDialog ? GALVONIX.DesignerControler.LibraryManager.Instance.Symbols : SymbolManager.Instance;

            //save engine state & set data needed to preview the type
            _EngineState = Engine.SaveEngineState();

            // Library colours, images and gradients are only loaded when a library is open and
            // this is the library dialog, so previews use the library's resources.
            if (GALVONIX.Designer.Common.Library.LibraryManager.Instance.LibIsOpen && DynamicTypeInstDialog.IsLibraryDialog)
            {
                Engine.SetEngineState(GALVONIX.DesignerControler.LibraryManager.Instance.Colors, GALVONIX.DesignerControler.LibraryManager.Instance.Images, GALVONIX.DesignerControler.LibraryManager.Instance.Gradients);
            }
        }

        /// <summary>
        /// Sets the header texts with the element names.
        /// </summary>
        private void SetHeaderText()
        {
            // The type name is taken from the first type clone, if there is one.
            if (_DisplayTypeClonesVisuItems.Count > 0)
            {
                txtTypeName.Text = _DisplayTypeClonesVisuItems.First().Key.Name;
            }

            // The instance name is only shown for exactly one instance clone; with several the
            // text box keeps its old text.
            if (_DisplayInstanceClonesVisuItems.Count == 1)
            {
                txtInstanceName.Text = _DisplayInstanceClonesVisuItems.First().Key.Name;
            }
        }

        /// <summary>
        /// Check and init/initl the tab instance for view.
        /// </summary>
        private void CheckInstanceTabPage()
        {
            // Enables the instance page when instance clones exist and keeps the instance header
            // panel in step with it.
            if (_DisplayInstanceClonesVisuItems.Count > 0)
            {
                _TabPageControlInstance.Enabled = true;
                _TreeAttributeGridInstance.SetUltraToolbarForInst(_DisplayInstanceClonesVisuItems.Keys.ToList());
                // The preview panel is created once and reused when the page is rebuilt after a
                // reference is picked.
                if (_InstancePreviewPanel == null)
                {
                    _InstancePreviewPanel = new PicturePreviewPanel();
                }
            }
            else
            {
                _TabPageControlInstance.Enabled = false;
            }
            _TabInstance.Enabled = _TabPageControlInstance.Enabled;
        }

        /// <summary>
        /// Gets the GALVONIXDialog wrapper.
        /// </summary>
        /// <value>The GALVONIXDialog wrapper.</value>
        protected IDynamicPictureTypeInstDialog DynamicTypeInstDialog
        {
            get
            {
                // Hard cast: the wrapper must implement IDynamicPictureTypeInstDialog, otherwise
                // every member using this property throws InvalidCastException.
                return (IDynamicPictureTypeInstDialog)_Wrapper;
            }
        }

        /// <summary>
        /// Gets the picture type portal.
        /// </summary>
        /// <value>The type portal.</value>
        private GALVONIX.PictureDesign.BusinessObjects.PictureElement.TypePortal _TypePortal
        {
            get
            {
                // In the library dialog the portal comes from the library data's portal registry,
                // otherwise from the project's; the three portal properties below follow the same
                // rule.
                if (DynamicTypeInstDialog.IsLibraryDialog)
                {
                    return GALVONIX.Designer.Common.Library.LibraryManager.Instance.LibData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureElement.TypePortal>();
                }

                return _Wrapper.ProjectData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureElement.TypePortal>();
            }
        }

        /// <summary>
        /// Gets the picture instance portal.
        /// </summary>
        /// <value>The instance portal.</value>
        private GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal _InstancePortal
        {
            get
            {
                if (DynamicTypeInstDialog.IsLibraryDialog)
                {
                    return GALVONIX.Designer.Common.Library.LibraryManager.Instance.LibData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal>();
                }

                return _Wrapper.ProjectData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal>();
            }
        }

        /// <summary>
        /// Gets the picture view type portal.
        /// </summary>
        /// <value>The type portal.</value>
        private GALVONIX.PictureDesign.BusinessObjects.PictureView.TypePortal _PictureViewTypePortal
        {
            get
            {
                if (DynamicTypeInstDialog.IsLibraryDialog)
                {
                    return GALVONIX.Designer.Common.Library.LibraryManager.Instance.LibData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureView.TypePortal>();
                }

                return _Wrapper.ProjectData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureView.TypePortal>();
            }
        }

        /// <summary>
        /// Gets the picture view instance portal.
        /// </summary>
        /// <value>The instance portal.</value>
        private GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal _PictureViewInstancePortal
        {
            get
            {
                if (DynamicTypeInstDialog.IsLibraryDialog)
                {
                    return GALVONIX.Designer.Common.Library.LibraryManager.Instance.LibData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal>();
                }

                return _Wrapper.ProjectData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal>();
            }
        }

        /// <summary>
        /// Get the file name for save the box settings.
        /// </summary>
        /// <returns>The file name with full path + file name.</returns>
        protected override string GetSettingsPath()
        {
            // For example, a settings path of C:\Settings gives
            // C:\Settings\PictureTypeInstanceDialogSettings.xml.
            return Path.Combine(Frame.SettingsPath, c_DialogsSettings);
        }

        /// <summary>
        /// Open the dialog view.
        /// </summary>
        public override void DoOpen()
        {
            // The command portal stays off for as long as the dialog is open, so edits to clones
            // create no commands; OK switches it back on only for its own update sequence.
            _cmdPortalState = _TypePortal.GetCommandPortal.Enabled;
            _TypePortal.GetCommandPortal.Enabled = false;

            // Base opening runs before the grids are wired, and _IsOpen is set only at the end, so
            // the Load handler and checkbox handler stay inactive until everything is ready.
            base.DoOpen();
    
            // Grids are only initialised for enabled pages; DoClose tests the same flags, so every
            // handler added here is removed there.
            if (_TabPageControlClass.Enabled)
            {
                InitAttributeGrid(_TreeAttributeGridType, _DisplayTypeClonesVisuItems, true);
                if (_TabPageControlReference.Enabled)
                {
                    // The reference display receives the original types (the keys of _TypeClones),
                    // not the clones, so it lists references to the real type.
                    _ReferenceDisplay.Init(_Wrapper.ProjectData, _TypeClones.Keys.Select(x => (GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner)x).ToList());
                    _ReferenceDisplay.OnReferenceSelected += _ReferenceDisplay_OnReferenceSelected;
                }
            }

            if (_TabPageControlInstance.Enabled)
            {
                // The instance grid is initialised with isType false, so element instances appear
                // through their layer entries.
                InitAttributeGrid(_TreeAttributeGridInstance, _DisplayInstanceClonesVisuItems, false);                
            }
            _IsOpen = true;
        }

        /// <summary>
        /// Checks whether the element is a LibData element.
        /// </summary>
        /// <returns>True means the element is a LibData element, False means not.</returns>
        private bool IsLibElement()
        {
            // You can pass anything in the instance dlg.
            GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner owner = (_DisplayTypeClonesVisuItems.Count > 0) ? _DisplayTypeClonesVisuItems.First().Key : (_DisplayInstanceClonesVisuItems.Count > 0) ? _DisplayInstanceClonesVisuItems.First().Key : null;

            // The owner is the first type clone, or else the first instance clone; with neither,
            // the answer is false.
            if (owner == null)
            {
                return false;
            }

            // The fact that the value for DBConnection in ProjectData is the same as the value for DBConnection in PersistPortal means that the
            // open file is ProjectData, while the LibData DBConnection will be a different value.
            if ((owner is GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement) && ((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)owner).LanguagePortal.PersistPortal.DBConnection == GALVONIX.Designer.Common.Library.LibraryManager.Instance.LibData.DbConnection || (owner is GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView) && ((GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView)owner).LanguagePortal.PersistPortal.DBConnection == GALVONIX.Designer.Common.Library.LibraryManager.Instance.LibData.DbConnection)
            {
                return true;
            }

            // Owners that are neither picture elements nor picture views also end here with false.
            return false;
        }

        /// <summary>
        /// Initialises and opens a grid, adds the owners as nodes and hooks change handlers.
        /// Callers only pass non-empty dictionaries, because First throws on an empty one.
        /// </summary>
        private void InitAttributeGrid(
            GALVONIX.PictureDesign.UILogicLayer.Controls.TreeAttributeGrid attributeGrid,
            System.Collections.Generic.Dictionary<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> dynGraph,
            bool isType)
        {
            attributeGrid.Init(_Wrapper.ProjectData);
            attributeGrid.Open();

            // Whether entries or owners are added depends only on the first key, so a mixed
            // dictionary is treated like its first owner.
            if (!isType && dynGraph.First().Key is GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)
            {
                System.Collections.Generic.List<GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase> entryList = new System.Collections.Generic.List<GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase>();
                foreach (System.Collections.Generic.KeyValuePair<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> anVisuItem in dynGraph)
                {
                    entryList.Add(((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)anVisuItem.Key).Entry);
                }
                attributeGrid.AddNode(entryList);
            }
            else
            {
                attributeGrid.AddNode(dynGraph.Keys.ToList());
            }
            // In the library dialog the grid is disabled, so library elements are shown read-only.
            attributeGrid.DisableGrid(DynamicTypeInstDialog.IsLibraryDialog);
            attributeGrid.ExpandAddedRows = true;

            foreach (System.Collections.Generic.KeyValuePair<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> anItem in dynGraph)
            {
                GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner attributeOwner = anItem.Key;

                // Each owner's property changes refresh the header, legend and form;
                // UnInitAttributeGrid removes exactly these handlers.
                attributeOwner.AfterPropertyChanged += BO_AfterPropertyChanged;
                if (anItem.Value != null)
                {
                    // Picture view clones have no visual item, so only elements get the
                    // attribute-changed hook that refreshes the previews.
                    anItem.Value.Events.AddAfterAttributeChangedID(new AttributeChangedID(this.AfterAttributeChanged));
                }

                // A type structure's visual item is cast to GroupSet and every member item is
                // hooked too, so edits inside the structure also refresh the preview.
                if (attributeOwner.IsType && attributeOwner is GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)
                {
                    GALVONIX.DesignerModel.Group.GroupSet dynSet = (GroupSet)anItem.Value;
                    foreach (GALVONIX.DesignerModel.PictureItem anItem2 in dynSet.Items)
                    {
                        anItem2.Events.AddAfterAttributeChangedID(new AttributeChangedID(this.AfterAttributeChanged));
                    }
                }
            }
        }

        /// <summary>
        /// Close the dialog view.
        /// </summary>
        public override void DoClose()
        {
            // The Resize handler was added in the Load handler; removing it first stops layout
            // calls on previews that are about to be torn down.
            this.Resize -= new EventHandler(DynamicPictureTypeInstanceDialog_Resize);

            if (_TabPageControlClass.Enabled)
            {
                // Pages are torn down under the same enabled checks DoOpen used for set-up.
                UnInitAttributeGrid(_TreeAttributeGridType, _DisplayTypeClonesVisuItems);
                if (_TabPageControlReference.Enabled)
                {
                    _ReferenceDisplay.OnReferenceSelected -= _ReferenceDisplay_OnReferenceSelected;
                    _ReferenceDisplay.UnInit();
                }
            }

            if (_TabPageControlInstance.Enabled)
            {
                UnInitAttributeGrid(_TreeAttributeGridInstance, _DisplayInstanceClonesVisuItems);
            }

            // Instance clones are deleted before the type clones they were created from; symbols
            // follow.
            DeleteCloneElements(_InstanceClones);
            DeleteCloneElements(_TypeClones);
            DeleteSymbols();

            // Engine state, type notifications and the command portal are only restored after the
            // clones are gone, so their deletion happens with the command portal off.
            base.DoClose();
            _IsOpen = false;

            //restore engine state
            Engine.RestoreEngineState(_EngineState);
            _DynamicTypeManager.SetNotificationState(true);
            _TypePortal.GetCommandPortal.Enabled = _cmdPortalState;
        }

        /// <summary>
        /// Reverses InitAttributeGrid and LoadPageControl: it unhooks owners, visual items,
        /// splitters, selection and mouse handlers, then closes and releases the grid.
        /// </summary>
        private void UnInitAttributeGrid(GALVONIX.PictureDesign.UILogicLayer.Controls.TreeAttributeGrid attributeGrid, System.Collections.Generic.Dictionary<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> dynGraph)
        {
            foreach (System.Collections.Generic.KeyValuePair<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> anItem in dynGraph)
            {
                GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner attributeOwner = anItem.Key;

                // Must remove the same handlers InitAttributeGrid added, or destroyed clones would
                // keep raising events into this dialog.
                attributeOwner.AfterPropertyChanged -= BO_AfterPropertyChanged;
                if (anItem.Value != null)
                {
                    anItem.Value.Events.SubAfterAttributeChangedID(new AttributeChangedID(this.AfterAttributeChanged));
                }

                if (attributeOwner.IsType && attributeOwner is GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)
                {
                    GALVONIX.DesignerModel.Group.GroupSet dynSet = (GroupSet)anItem.Value;
                    foreach (GALVONIX.DesignerModel.PictureItem anItem2 in dynSet.Items)
                    {
                        anItem2.Events.SubAfterAttributeChangedID(new AttributeChangedID(this.AfterAttributeChanged));
                    }
                }
            }

            // Splitter and selection handlers were only added for non-picture-view pages; removing
            // a handler that was never added does nothing.
            attributeGrid.MainSplitter.SplitterMoved -= new SplitterEventHandler(this.SplitterMoved);
            attributeGrid.LeftMainSplitter.SplitterMoved -= new SplitterEventHandler(this.SplitterMoved);

            attributeGrid.AfterSelectedItems -= _TreeAttributeGrid_AfterSelectedItems;

            // The mouse-down hook exists only on instance grids, mirroring the !IsType test in
            // LoadPageControl.
            if (!dynGraph.First().Key.IsType)
            {
                attributeGrid.GridView.OnMouseDown -= GridView_OnMouseDown;
            }

            attributeGrid.Close();
            attributeGrid.UnInit();
        }

        private void DisposeAttributeGridForUpdate(GALVONIX.PictureDesign.UILogicLayer.Controls.TreeAttributeGrid attributeGrid, System.Collections.Generic.Dictionary<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> dynGraph, GALVONIX.DesignerView.AssemblyControls.PicturePreviewPanel previewPanel)
        {
            // Nodes are removed before unhooking, so the instance grid is empty before
            // UpdateInstanceValues replaces its clones.
            attributeGrid.RemoveNode(dynGraph.Keys.ToList());
            UnInitAttributeGrid(attributeGrid, dynGraph);
        }

        private void UpdateInstanceTabPage()
        {
            // The display type is saved because LoadPageControl restores it for structures when
            // updatePanel is true.
            _CurrentDisplayType = _TreeAttributeGridInstance.CurrentDisplayType;

            // The rebuild follows the same InitAttributeGrid, LoadPageControl order as DoOpen
            // followed by Load.
            InitAttributeGrid(_TreeAttributeGridInstance, _DisplayInstanceClonesVisuItems, false);

            LoadPageControl(_TreeAttributeGridInstance, _InstancePreviewPanel, _DisplayInstanceClonesVisuItems, true);

            SetHeaderText();
        }

        /// <summary>
        /// Fills a grid's icons and selection and builds the preview picture. updatePanel is true
        /// only on rebuilds and then keeps the saved display type.
        /// </summary>
        private void LoadPageControl(
            GALVONIX.PictureDesign.UILogicLayer.Controls.TreeAttributeGrid attributeGrid,
            GALVONIX.DesignerView.AssemblyControls.PicturePreviewPanel previewPanel,
            System.Collections.Generic.Dictionary<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> dynGrah,
            bool updatePanel)
        {
            // Every owner with a visual item gets its image in the grid; collections also get
            // icons for their children.
            foreach (System.Collections.Generic.KeyValuePair<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> anItem in dynGrah)
            {
                if (anItem.Value != null)
                {
                    attributeGrid.SetAttributeOwnerImage(anItem.Key, anItem.Value.Image);

                    GALVONIX.DesignerModel.PictureItem pictureItem = anItem.Value as GALVONIX.DesignerModel.PictureItem;

                    if (pictureItem != null && pictureItem.IsCollection)
                    {
                        this.SetChildIcons(attributeGrid, anItem.Key, pictureItem);
                    }
                }
            }

            var list = dynGrah.Keys.ToList();
            // All owners start selected. The first owner decides the display type, the mouse hook
            // and whether a preview is built.
            attributeGrid.SelectItems(list);
            if (list[0] is GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)
            {
                // On the first load structures start in tree view; on rebuilds they get back the
                // display type saved in UpdateInstanceTabPage.
                attributeGrid.CurrentDisplayType = updatePanel ? _CurrentDisplayType : AttributeDisplayType.TreeView;
            }

            // Only instance grids react to clicks on read-only values by flashing the type tab.
            if (!list[0].IsType)
            {
                attributeGrid.GridView.OnMouseDown += GridView_OnMouseDown;
            }

            // Picture views have no preview, so their pages skip all preview wiring.
            if (!(list[0] is GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView))
            {
                GALVONIX.DesignerModel.PictureItem pictureItem = null;

                // ElementExist is true for a null item, so any value that isn't a PictureItem ends
                // the method here, before the preview is built and before ExpandAll. After the
                // loop pictureItem holds the last item, which the single-item branch uses.
                foreach (System.Collections.Generic.KeyValuePair<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> anItem in dynGrah)
                {
                    pictureItem = anItem.Value as GALVONIX.DesignerModel.PictureItem;
                    if (this.ElementExist(pictureItem))
                    {
                        return;
                    }
                }

                attributeGrid.SetOverviewPanel(previewPanel);
                attributeGrid.AfterSelectedItems += _TreeAttributeGrid_AfterSelectedItems;
                attributeGrid.MainSplitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitterMoved);
                attributeGrid.LeftMainSplitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitterMoved);

                // With one item the panel is its maximum size plus 10 px; it is placed at (5,5),
                // leaving a 5 px margin on each side.
                Size panelSize = this.GetPanelSize(dynGrah);

                GALVONIX.DesignerModel.Picture preview = this.MakePreviewPicture(panelSize, previewPanel);

                // Several items keep their relative layout through SetPreviewItems; a single item
                // goes to (5,5).
                if (dynGrah.Count > 1)
                {
                    this.SetPreviewItems(previewPanel, dynGrah);
                }
                else
                {
                    // The item is added to the preview picture returned by MakePreviewPicture.
                    this.AddItemToPreview(preview, pictureItem, new System.Drawing.Point(5, 5), (object)previewPanel == (object)_TypePreviewPanel);
                }

                this.LayoutPreviewPanel(previewPanel);
            }

            attributeGrid.ExpandAll();
        }

        /// <summary>
        /// Walks each sub item, recursing first, and registers every child icon under the top-level
        /// owner using the sub item's ID.
        /// </summary>
        private void SetChildIcons(GALVONIX.PictureDesign.UILogicLayer.Controls.TreeAttributeGrid attributeGrid, GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner iAttributeOwner, GALVONIX.DesignerModel.PictureItem item)
        {
            for (int i = 0; i < item.SubItems.Count; i++)
            {
                if (item.IsCollection)
                {
                    this.SetChildIcons(attributeGrid, iAttributeOwner, item.SubItems[i]);
                }
                attributeGrid.SetAttributeChildImage(iAttributeOwner, item.SubItems[i].ID, item.SubItems[i].Image);
            }
        }

        private bool ElementExist(GALVONIX.DesignerModel.PictureItem pictureItem)
        {
            // True when the item is null; LoadPageControl uses it to abandon preview set-up.
            return (pictureItem == null);
        }

        private bool NoCollectionItems(System.Collections.Generic.List<GALVONIX.DesignerModel.PictureItem> items)
        {
            // True as soon as one item is not a collection item; an empty list or a list made only
            // of collection items gives false.
            for (int i = 0; i < items.Count; i++)
            {
                
                if (!items[i].IsCollectionItem)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves the items out of an earlier preview picture, then always creates a fresh preview
        /// picture of the given size with a new ID and the default background colour.
        /// </summary>
        private GALVONIX.DesignerModel.Picture MakePreviewPicture(System.Drawing.Size panelSize, GALVONIX.DesignerView.AssemblyControls.PicturePreviewPanel previewPanel)
        {
            GALVONIX.DesignerModel.Picture preview = null;

            if (previewPanel.State.Picture != null && previewPanel.State.Picture.ItemName == c_PreviewPictureName)
            {
                preview = previewPanel.State.Picture;

                // The old preview's items are removed so the same item objects can be added to the
                // new picture.
                preview.RemoveRange(previewPanel.State.Picture.Items);
            }

            preview = GALVONIX.DesignerModel.Picture.CreateNew(c_PreviewPictureName, System.Guid.NewGuid(), 0, new System.Drawing.Point(0, 0), panelSize, GALVONIX.DesignerControler.DesignState.Instance.Default.Picture.BackColor, GALVONIX.DesignerModel.PictureTypes.PROCESSED);

            // The new picture replaces the panel's picture; the picture box border is dropped for
            // a plain preview.
            previewPanel.State.Picture = preview;
            previewPanel.PictureBox.BorderStyle = BorderStyle.None;

            return preview;
        }

        private System.Drawing.Size GetPanelSize(System.Collections.Generic.Dictionary<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> dynGraph)
        {
            System.Drawing.Size panelSize = new Size();
            // One PictureItem: its maximum size plus 10 px each way, e.g. 80x40 gives 90x50.
            // Several items: the selection border size plus 10 px. No items, or a single value
            // that isn't a PictureItem: Size.Empty.
            if (dynGraph.Count == 1)
            {
                if (dynGraph.First().Value is GALVONIX.DesignerModel.PictureItem)
                {
                    GALVONIX.DesignerModel.PictureItem item = dynGraph.First().Value as GALVONIX.DesignerModel.PictureItem;
                    panelSize = new Size(item.GetMaxItemSize().Width + 10, item.GetMaxItemSize().Height + 10);
                }
            }
            else if (dynGraph.Count > 1)
            {
                panelSize = new Size(DynamicTypeInstDialog.SelectionBorder.Size.Width + 10, DynamicTypeInstDialog.SelectionBorder.Size.Height + 10);
            }
            return panelSize;
        }

        private void LayoutPreviewPanel(GALVONIX.DesignerView.AssemblyControls.PicturePreviewPanel previewPanel)
        {
            previewPanel.FitPreviewSize();
        }

        /// <summary>
        /// Adds every item to the panel's current picture. On the instance panel each origin is
        /// shifted by the selection border's location; on the type panel it is left unchanged.
        /// </summary>
        private void SetPreviewItems(GALVONIX.DesignerView.AssemblyControls.PicturePreviewPanel previewPanel, System.Collections.Generic.Dictionary<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> dynGraph)
        {
            bool isType = (previewPanel == _TypePreviewPanel);
            GALVONIX.DesignerModel.PictureItem item;
            System.Drawing.Point selectionOffset = new System.Drawing.Point();

            if (!isType)
            {
                // For example, an item at (120,80) with the selection border at (100,60) lands at
                // (20,30), so the group starts near the preview's top-left corner.
                selectionOffset = DynamicTypeInstDialog.SelectionBorder.Location;
            }

            foreach (System.Collections.Generic.KeyValuePair<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> anItem in dynGraph)
            {
                item = anItem.Value as GALVONIX.DesignerModel.PictureItem;
                System.Drawing.Point newOrigin = new System.Drawing.Point(item.Origin.X - selectionOffset.X, item.Origin.Y - selectionOffset.Y);

                this.AddItemToPreview(previewPanel.State.Picture, item, newOrigin, isType);
            }
        }

        private void AddItemToPreview(GALVONIX.DesignerModel.Picture preview, GALVONIX.DesignerModel.PictureItem pictureItem, System.Drawing.Point newOrigin, bool isType)
        {
            // The item's own Origin is overwritten before it is added, so the item keeps its
            // preview position afterwards.
            pictureItem.Origin = newOrigin;
            preview.AddItem(pictureItem);
        }

        private GALVONIX.DesignerModel.PictureItem GetPreviewItem(GALVONIX.DesignerView.AssemblyControls.PicturePreviewPanel previewPanel, GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement pictureElement)
        {
            // Type items are found directly by ID in the preview picture.
            if (pictureElement.IsType)
            {
                return previewPanel.Picture.GetItem(((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)pictureElement).ID);
            }
            else
            {
                // Instance items are matched through the business object on each item's connector.
                // The scan ends at the first match or at the first collection item, whose sub
                // items are searched recursively and whose result is returned.
                for (int i = 0; i < previewPanel.Picture.Items.Length; i++)
                {
                    GALVONIX.DesignerModel.PictureItem item = previewPanel.Picture.Items[i];
                    if (((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)(GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)item.Connector.ConnectedBO).ID == ((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)pictureElement).ID)
                    {
                        return item;
                    }
                    else if (item.IsCollection)
                    {
                        return this.GetCollectionPreviewItem(item.SubItems, ((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)pictureElement).ID);
                    }
                }
                return null;
            }
        }

        private GALVONIX.DesignerModel.PictureItem GetCollectionPreviewItem(System.Collections.ObjectModel.ReadOnlyCollection<GALVONIX.DesignerModel.PictureItem> subItems, System.Guid itemID)
        {
            foreach (GALVONIX.DesignerModel.PictureItem subItem in subItems)
            {
                // Empty or unconnected sub items are skipped; otherwise the ID is checked, then
                // the sub item's own children.
                if (!subItem.IsEmpty && subItem.Connector != null)
                {
                    if (((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)(GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)subItem.Connector.ConnectedBO).ID == itemID)
                    {
                        return subItem;
                    }
                    else if (subItem.IsCollection)
                    {
                        return this.GetCollectionPreviewItem(subItem.SubItems, itemID);
                    }
                }
            }
            return null;
        }

        private void SelectPreviewItems(GALVONIX.DesignerView.AssemblyControls.PicturePreviewPanel previewPanel, System.Collections.Generic.List<GALVONIX.DesignerModel.PictureItem> items)
        {
            // When the preview holds at most one top-level item and any selected item is not a
            // collection item, the selection is cleared. So a single-element preview only shows
            // selection when every selected item is a collection sub item.
            if (previewPanel.Picture.Items.Length <= 1)
            {
                if (this.NoCollectionItems(items))
                {
                    items.Clear();
                }
            }

            // The selection is applied to the preview and scrolled into view.
            previewPanel.StateHandler.ChangeSelection(items.ToArray());
            previewPanel.StateHandler.ScrollSelection();
        }

        private GALVONIX.DesignerView.AssemblyControls.PicturePreviewPanel GetActivePreviewPanel()
        {
            // Only the instance and type tabs have previews; the reference tab gives null, and the
            // selection handler then does nothing.
            if (_UltraTabControl.ActiveTab.TabPage == _TabPageControlInstance)
            {
                return _InstancePreviewPanel;
            }
            else if (_UltraTabControl.ActiveTab.TabPage == _TabPageControlClass)
            {
                return _TypePreviewPanel;
            }
            return null;
        }

        private GALVONIX.PictureDesign.UILogicLayer.Controls.TreeAttributeGrid GetInActiveAttributeGrid()
        {
            // Returns the grid of the other page, so splitter moves on one page can be copied to
            // the other; the reference tab gives null.
            if (_UltraTabControl.ActiveTab.TabPage == _TabPageControlInstance)
            {
                return _TreeAttributeGridType;
            }
            else if (_UltraTabControl.ActiveTab.TabPage == _TabPageControlClass)
            {
                return _TreeAttributeGridInstance;
            }
            return null;
        }

        private void UpdatePreview(GALVONIX.DesignerModel.DynamicGraphic pictureItem, GALVONIX.PictureDesign.UILogicLayer.Controls.TreeAttributeGrid treeAttributeGrid, GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner owner)
        {
            // Collection items don't get their own owner image; collections also refresh every
            // child image.
            if (!pictureItem.IsCollectionItem)
            {
                treeAttributeGrid.SetAttributeOwnerImage(owner, pictureItem.Image);
            }

            if (pictureItem.IsCollection)
            {
                this.UpdateSubItemImage(pictureItem.SubItems, treeAttributeGrid, owner);
            }
        }

        private void UpdateSubItemImage(System.Collections.ObjectModel.ReadOnlyCollection<GALVONIX.DesignerModel.PictureItem> subItems, GALVONIX.PictureDesign.UILogicLayer.Controls.TreeAttributeGrid treeAttributeGrid, GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner owner)
        {
            for (int i = 0; i < subItems.Count; i++)
            {
                // Empty sub items are skipped; nested collections are handled depth-first before
                // the child's own image is set.
                if (!subItems[i].IsEmpty)
                {
                    if (subItems[i].IsCollection)
                    {
                        this.UpdateSubItemImage(subItems[i].SubItems, treeAttributeGrid, owner);
                    }
                    treeAttributeGrid.SetAttributeChildImage(owner, subItems[i].ID, subItems[i].Image);
                }
            }
        }

        /// <summary>
        /// Deletes the created symbols.
        /// </summary>
        private void DeleteSymbols()
        {
            // Each recorded symbol is removed directly from the symbol manager chosen in
            // InitDialog.
            foreach (System.Guid anID in _Symbols)
            {
                _SymbolManager.DirectRemoveItem(anID);
            }
            _Symbols.Clear();
        }

        /// <summary>
        /// Destroys every clone in the map and its visual item, then runs validation again on each
        /// original.
        /// </summary>
        private void DeleteCloneElements(System.Collections.Generic.Dictionary<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, System.Tuple<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, GALVONIX.DesignerModel.VisuItem>> cloneElements)
        {
            // disable of cmd portal -> during delete clone items, no cmd anay more
            _TypePortal.GetCommandPortal.Enabled = false;

            // The temporary picture goes first. On the second call it is already null and nothing
            // happens.
            this.DeleteTempPicture();

            foreach (System.Collections.Generic.KeyValuePair<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, System.Tuple<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, GALVONIX.DesignerModel.VisuItem>> cloneElement in cloneElements)
            {
                GALVONIX.DesignerModel.VisuItem cloneVisuItem = cloneElement.Value.Item2;
                
                // Picture view clones were stored with no visual item, so only element clones
                // dispose one.
                if (cloneVisuItem != null)
                {
                    cloneVisuItem.Dispose();
                }

                GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase cloneItem = cloneElement.Value.Item1;

                // Structures are removed through StructureCreator, as a type or as an instance
                // depending on the clone's IsType.
                if (cloneItem is GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)
                {
                    StructureCreator structureCreator = new StructureCreator(_TypePortal);
                    if (cloneItem.IsType)
                    {
                        structureCreator.DeleteStructureType(cloneItem.ID);
                    }
                    else
                    {
                        structureCreator.DeleteStructureInstance(cloneItem.ID);
                    }
                }
                else if (cloneItem is GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView)
                {
                    // Picture view clones also take their layer contents with them.
                    this.DeletePictureClone(cloneItem);
                }
                else
                {
                    // All other clones are deleted through their own portal.
                    cloneItem.Portal.Delete(cloneItem);
                }

                ((GALVONIX.Common.BusinessObjects.Base.ValidationBase)cloneElement.Key).CheckRule();

                if (cloneElement.Key is GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)
                {
                    GALVONIX.Common.BusinessObjects.ReferenceList.ReferenceList cloneAOMessageControls = ((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)cloneElement.Key).AOMessages;

                    for (int i = 0; i < cloneAOMessageControls.Count; i++)
                    {
                        ((GALVONIX.Common.BusinessObjects.Base.ValidationBase)((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)cloneAOMessageControls.GetElementAt(i).RealObject)).CheckRule();
                    }

                }
            }
        }

        /// <summary>
        /// Removes every entry of the temporary picture and then the picture itself.
        /// </summary>
        private void DeleteTempPicture()
        {
            if (_TempPicture == null)
            {
                return;
            }

            // Index 0 is taken each time because DeleteEntry shrinks the collection; the change
            // handler added during cloning is removed first.
            while (_TempPicture.InstanceElements.Count > 0)
            {
                //get enttry
                InstEntry entry = (InstEntry)((GALVONIX.PictureDesign.BusinessObjects.PictureView.Layer.IPictureViewRootLayer)_TempPicture).InstanceElements[0];

                if (!entry.ReferencedElement.IsDeleted)
                {
                    entry.AfterPropertyChanged -= BoEntry_AfterPropertyChanged;
                    ((GALVONIX.PictureDesign.BusinessObjects.PictureView.Layer.IPictureViewRootLayer)_TempPicture).InstanceElements.DeleteEntry(entry);
                }
            }

            // The field is cleared so later calls return at once.
            _PictureViewInstancePortal.Delete(_TempPicture);
            _TempPicture = null;
        }

        /// <summary>
        /// Empties each layer of a picture view clone, deleting each entry and the element it
        /// references, and then deletes the clone.
        /// </summary>
        private void DeletePictureClone(GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase cloneItem)
        {
            GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView picture = cloneItem as GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView;

            if (picture == null)
            {
                return;
            }

            for (int i = 0; i < picture.InstanceElements.Count; i++)
            {
                GALVONIX.PictureDesign.BusinessObjects.Layer.Layer anLayer = picture.InstanceElements[i] as GALVONIX.PictureDesign.BusinessObjects.Layer.Layer;
                if (anLayer == null)
                {
                    continue;
                }

                // Entries are always taken from index 0, since DeleteEntry removes them from the
                // layer.
                while (anLayer.Count > 0)
                {
                    GALVONIX.PictureDesign.BusinessObjects.Layer.InstEntry anInstEntry = anLayer[0] as GALVONIX.PictureDesign.BusinessObjects.Layer.InstEntry;
                    if (anInstEntry != null && !anInstEntry.ReferencedElement.IsDeleted)
                    {
                        anLayer.DeleteEntry((GALVONIX.PictureDesign.BusinessObjects.Layer.Base)anInstEntry);
                        GALVONIX.PictureDesign.BusinessObjects.Portal.ElementPortalBase portal = anInstEntry.ReferenceElement.Portal;
                        portal.Delete(anInstEntry.ReferenceElement);
                    }
                }
            }

            // The picture clone is deleted only after its layers are empty.
            cloneItem.Portal.Delete(cloneItem);
        }

        private void DynamicPictureTypeDialog_Load(object sender, EventArgs e)
        {
            // Load can fire before DoOpen finishes; nothing is filled until the dialog is open.
            if (!_IsOpen)
            {
                return;
            }

            // The reference count from the reference display picks the label text: e.g. 3
            // references choose the "more instances" text, 1 the single-instance text. The labels'
            // current texts act as format strings.
            var refCount = SetArrowVisibility();
            var txt = refCount > 1 ? GALVONIX.Ressources.Texte.DynamicPictureTypeInst_MoreInstances : GALVONIX.Ressources.Texte.DynamicPictureTypeInst_OneInstance;
            lblReferenceCount.Value = string.Format(lblReferenceCount.Value.ToString(), refCount, txt);
            // The type legend only shows a count when more than one instance references the type;
            // otherwise it is emptied.
            lblTypeLegend.Text = (refCount > 1) ? string.Format(lblTypeLegend.Text, refCount) : string.Empty;

            // Header panels take the enabled state of their pages, which also picks their overlay
            // in GetOverlayBitmap.
            _TabInstance.Enabled = _TabPageControlInstance.Enabled;
            _TabType.Enabled = _TabPageControlClass.Enabled;
            _TabReference.Enabled = _TabPageControlReference.Enabled;

            if (_TabPageControlClass.Enabled)
            {
                // updatePanel is false, so structures open in tree view; the loaded flags then
                // allow AfterAttributeChanged to update these previews.
                LoadPageControl(_TreeAttributeGridType, _TypePreviewPanel, _DisplayTypeClonesVisuItems, false);
                _TypePictureLoaded = true;
            }

            if (_TabPageControlInstance.Enabled)
            {
                LoadPageControl(_TreeAttributeGridInstance, _InstancePreviewPanel, _DisplayInstanceClonesVisuItems, false);
                _InstancePictureLoaded = true;
            }

            // Resize is hooked only after the previews exist; DoClose removes it.
            this.Resize += new EventHandler(DynamicPictureTypeInstanceDialog_Resize);
        }

        private void DynamicPictureTypeInstanceDialog_Resize(object sender, EventArgs e)
        {
            // Re-fits each enabled page's preview on resize; picture view pages have no preview
            // and are skipped.
            if (_TabPageControlClass.Enabled && _DisplayTypeClonesVisuItems.Count > 0)
            {
                if (!(_DisplayTypeClonesVisuItems.First().Key is GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView))
                {
                    this.LayoutPreviewPanel(_TypePreviewPanel);
                }
            }

            if (_TabPageControlInstance.Enabled && _DisplayInstanceClonesVisuItems.Count > 0)
            {
                if (!(_DisplayInstanceClonesVisuItems.First().Key is GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView))
                {
                    this.LayoutPreviewPanel(_InstancePreviewPanel);
                }
            }
        }

        private void SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
        {
            // A splitter move also re-fits the previews.
            this.DynamicPictureTypeInstanceDialog_Resize(sender, e);

            if (_DoUpdate)
            {
                //shutdown any pending updates to the picture preview
                return;
            }

            // The moved splitter's distance is copied to the matching splitter of the other page's
            // grid: vertical splitters map to MainSplitter, others to LeftMainSplitter.
            GALVONIX.PictureDesign.UILogicLayer.Controls.TreeAttributeGrid inActiveTreeAttributeGrid = this.GetInActiveAttributeGrid();
            SplitContainer inActiveSplitter = null;
            SplitContainer splitter = sender as SplitContainer;

            if (inActiveTreeAttributeGrid != null && splitter != null)
            {
                inActiveSplitter = splitter.Orientation == Orientation.Vertical ? inActiveTreeAttributeGrid.MainSplitter : inActiveTreeAttributeGrid.LeftMainSplitter;
            }

            if (sender != null && inActiveSplitter != null)
            {
                // Setting the distance can raise SplitterMoved on the other grid; _DoUpdate makes
                // that nested call return before it copies the distance back.
                _DoUpdate = true;
                inActiveSplitter.SplitterDistance = splitter.SplitterDistance;
                _DoUpdate = false;
            }
        }

        /// <summary>
        /// handle the result of the change of the selected attributes
        /// </summary>
        /// <param name="args"></param>
        private void _TreeAttributeGrid_AfterSelectedItems(object sender, TreeAttributeGridArgs args)
        {
            // Maps the grid selection onto the active preview. Each row's Tag is cast to a picture
            // element, and rows without a matching preview item are left out.
            GALVONIX.DesignerView.AssemblyControls.PicturePreviewPanel previewPanel = this.GetActivePreviewPanel();
            if (args.Items.Count == 0 || previewPanel == null)
            {
                return;
            }

            System.Collections.Generic.List<GALVONIX.DesignerModel.PictureItem> previewItems = new System.Collections.Generic.List<GALVONIX.DesignerModel.PictureItem>();
            for (int i = 0; i < args.Items.Count; i++)
            {
                GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement item = (GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)args.Items[i].Tag;
                GALVONIX.DesignerModel.PictureItem previewItem = this.GetPreviewItem(previewPanel, item);
                if (previewItem != null)
                {
                    previewItems.Add(previewItem);
                }
            }

            this.SelectPreviewItems(previewPanel, previewItems);            
        }

        private void BO_AfterPropertyChanged(GALVONIX.Common.BusinessObjects.Property.IPropertyOwner sender, GALVONIX.Common.BusinessObjects.Base.PropertyChangedEventArgs args)
        {
            //label
            if (args.Property == 0)
            {
                SetHeaderText();
            }
            //show legend if needed
            else if (sender.IsType)
            {
                CheckTypeLegend();
            }

            // A 5 ms one-shot timer delays the form refresh until the current change has finished;
            // each change gets its own timer, which t_Tick disposes.
            Timer t = new Timer();
            t.Interval = 5;
            t.Tick += new EventHandler(t_Tick);
            t.Start();
        }

        void t_Tick(object sender, EventArgs e)
        {
            // Stops and disposes the timer that fired, then repaints the whole form.
            Timer t = (Timer)sender;
            t.Stop();
            t.Dispose();
            t = null;

            this.Refresh();
        }

        private bool AfterAttributeChanged(GALVONIX.DesignerModel.VisuItem visuItem, int attributeID, object newValue)
        {
            // Always returns true. Changes on visual items that aren't DynamicGraphic are ignored,
            // and previews are only touched once the Load handler has filled them.
            GALVONIX.DesignerModel.DynamicGraphic anItem = visuItem as GALVONIX.DesignerModel.DynamicGraphic;

            if (anItem == null)
            {
                return true;
            }

            if (!anItem.IsType && _InstancePictureLoaded)
            {
                // Instance changes refresh only the instance whose ID matches the changed item.
                this.UpdateInstView(anItem);
            }
            else if (anItem.IsType && _TypePictureLoaded)
            {
                // A collection item's parent connector is refreshed so the parent's visual
                // reflects the change.
                if (anItem.IsCollectionItem)
                {
                    ((GALVONIX.DesignerModel.PictureItem)anItem).CollectionItemParent.Connector.UpdateVisuItem();
                }

                // The first type clone's images and the type panel size are refreshed for every
                // type change.
                KeyValuePair<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> anTypeItem = _DisplayTypeClonesVisuItems.First();
                this.UpdatePreview((GALVONIX.DesignerModel.DynamicGraphic)anTypeItem.Value, _TreeAttributeGridType, anTypeItem.Key);
                this.SetNewPanelSize(anItem, _TypePreviewPanel, _DisplayTypeClonesVisuItems);

                // Instance clones were created from the type clone, so a type change also redraws
                // the first instance preview item and resizes the instance panel.
                if (_TabPageControlInstance.Enabled)
                {
                    if (_InstancePreviewPanel.Picture.Items.Length != 0)
                    {
                        _InstancePreviewPanel.Picture.Items[0].Connector.UpdateVisuItem();
                    }

                    this.SetNewPanelSize(anItem, _InstancePreviewPanel, _DisplayInstanceClonesVisuItems);
                }
            }

            return true;
        }

        /// <summary>
        /// Copies rotation and scaling changes on a temporary-picture entry onto the matching
        /// instance preview item.
        /// </summary>
        private void BoEntry_AfterPropertyChanged(GALVONIX.Common.BusinessObjects.Property.IPropertyOwner sender, GALVONIX.Common.BusinessObjects.Base.PropertyChangedEventArgs args)
        {
            if (_InstancePreviewPanel == null)
            {
                return ;
            }

            if (!(sender is GALVONIX.PictureDesign.BusinessObjects.Layer.InstEntry))
            {
                return;
            }
            
            // The preview item is looked up by the referenced element's ID; items without a
            // connector are ignored.
            GALVONIX.DesignerModel.PictureItem item = _InstancePreviewPanel.Picture.GetItem(((GALVONIX.PictureDesign.BusinessObjects.Layer.InstEntry)sender).ReferencedElement.ID);

            if(item == null || ((GALVONIX.DesignerModel.VisuItem)item).Connector == null)
            {
                return ;
            }

            // Property 102 carries a float rotation, property 101 a PointF scaling; other
            // properties change nothing.
            if (args.Property == 102)
            {
                item.Rotation = (float)args.NewValue;

                return;
            }

            if (args.Property == 101)
            {
                item.Scaling = (System.Drawing.PointF)args.NewValue;
            }
        }

        private void UpdateInstView(GALVONIX.DesignerModel.DynamicGraphic item)
        {
            // Clone visual items carry their clone's ID, so comparing IDs finds the display entry
            // of the changed item.
            foreach (System.Collections.Generic.KeyValuePair<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> anInstanceItem in _DisplayInstanceClonesVisuItems)
            {
                GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner currentInstance = anInstanceItem.Key;
                if (currentInstance.ID == item.ID)
                {
                    this.UpdatePreview((GALVONIX.DesignerModel.DynamicGraphic)anInstanceItem.Value, _TreeAttributeGridInstance, currentInstance);
                    this.SetNewPanelSize(item, _InstancePreviewPanel, _DisplayInstanceClonesVisuItems);
                }
            }
        }

        private void SetNewPanelSize(GALVONIX.DesignerModel.DynamicGraphic item, GALVONIX.DesignerView.AssemblyControls.PicturePreviewPanel previewPanel, System.Collections.Generic.Dictionary<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> dynGrah)
        {
            // Recomputes the panel size from the whole dictionary, not from the changed item
            // alone, then fits the preview again.
            previewPanel.SuspendLayout();
            previewPanel.SetNewPreviewSize(this.GetPanelSize(dynGrah));
            this.LayoutPreviewPanel(previewPanel);
        }

        /// <summary>
        /// Update the elements dan close the dialog.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void _BtnOk_Click(object sender, EventArgs e)
        {
            // The library dialog copies nothing back; OK then just closes.
            if (!DynamicTypeInstDialog.IsLibraryDialog)
            {
                // The command portal is switched back on with the state saved in DoOpen, so the
                // copy is recorded as one sequence named after the first instance, or after the
                // type when there are no instances.
                _TypePortal.GetCommandPortal.Enabled = _cmdPortalState;
                string cmdName = _DisplayInstanceClonesVisuItems.Count == 0 ? string.Format(Resources.EditType_UndoCmd_Name, _DisplayTypeClonesVisuItems.First().Key.Name) : string.Format(Resources.EditInstance_UndoCmd_Name, _DisplayInstanceClonesVisuItems.First().Key.Name);
                string comment = _DisplayInstanceClonesVisuItems.Count == 0 ? Resources.EditType_UndoCmd_Comment : Resources.EditInstance_UndoCmd_Comment;
                _TypePortal.GetCommandPortal.StartSequence(cmdName, comment, GALVONIX.Common.BusinessObjects.Command.CommandType.CMD6);
                var cr = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                // Types are copied before instances.
                UpdateFromCloneElements(_TypeClones);
                UpdateFromCloneElements(_InstanceClones);

                Cursor.Current = cr;
                _TypePortal.GetCommandPortal.EndSequence();
            }

            // Closing runs DoClose, which deletes every clone whether or not values were copied.
            _MyDialogResult = DialogResult.OK;
            this.DoCloseDialog();
        }

        private void UpdateFromCloneElements(System.Collections.Generic.Dictionary<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, System.Tuple<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, GALVONIX.DesignerModel.VisuItem>> cloneElements)
        {
            foreach (System.Collections.Generic.KeyValuePair<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, System.Tuple<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, GALVONIX.DesignerModel.VisuItem>> cloneElement in cloneElements)
            {
                GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase originalItem = cloneElement.Key;
                GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase cloneItem = cloneElement.Value.Item1;

                // Picture views copy their values straight from the clone.
                if (originalItem is GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView)
                {
                    originalItem.UpdateItem(cloneItem);
                }
                else
                {
                    GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement originalPictureElement = originalItem as GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement;
                    GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement clonePictureElement = cloneItem as GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement;

                    // Originals that are neither picture views nor picture elements are not
                    // updated.
                    if (originalPictureElement != null)
                    {
                        // WhenDoneDisabled is set while values are copied and cleared before
                        // FinishUpdateElement completes the update of the original.
                        GALVONIX.PictureDesign.BusinessObjects.PictureElement.PictureElementBase.WhenDoneDisabled = true;

                        originalItem.UpdateItem(cloneItem);

                        // Instances also take the position, scaling and rotation of their clone's
                        // layer entry.
                        if (!originalItem.IsType)
                        {
                            originalPictureElement.Entry.Position = clonePictureElement.Entry.Position;
                            originalPictureElement.Entry.Scaling = clonePictureElement.Entry.Scaling;
                            originalPictureElement.Entry.Rotation = clonePictureElement.Entry.Rotation;
                        }

                        if (originalItem is GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)
                        {
                            this.UpdateFromCloneAOElements((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)originalItem, (GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)clonePictureElement);
                        }

                        GALVONIX.PictureDesign.BusinessObjects.PictureElement.PictureElementBase.WhenDoneDisabled = false;
                        ((GALVONIX.PictureDesign.BusinessObjects.PictureElement.PictureElementBase)originalItem).FinishUpdateElement();
                    }
                }
            }
        }

        private void UpdateFromCloneAOElements(GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure originalAO, GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure cloneAO)
        {
            // Sub elements are paired by index, which relies on the clone having the same elements
            // in the same order as the original; each one takes its values and its entry position,
            // scaling and rotation.
            for (int i = 0; i < originalAO.Elements.Count; i++)
            {
                GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase originalMessageControl = originalAO.Elements[i].ReferenceElement as GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase;
                GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase cloneMessageControl = cloneAO.Elements[i].ReferenceElement as GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase;

                originalMessageControl.UpdateItem(cloneMessageControl);
                originalAO.Elements[i].Position = cloneAO.Elements[i].Position;
                originalAO.Elements[i].Scaling = cloneAO.Elements[i].Scaling;
                originalAO.Elements[i].Rotation = cloneAO.Elements[i].Rotation;
            }
        }


        /// <summary>
        /// Close the dialog without update.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void _BtnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is copied back; DoClose discards the clones.
            _MyDialogResult = DialogResult.Cancel;
            DoCloseDialog();
        }

        private void _UltraTabControl_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            // No help is offered on the reference tab.
            if (_UltraTabControl.ActiveTab.TabPage == _TabPageControlReference)
            {
                HelpButton = false;
            }
            else
            {
                HelpButton = true;
            }

            SetPanelVisibility();
            SetTxtEditorEnableState();
            SetLegendVisibility();
            // A name still being edited on the tab just left is committed.
            EndTextEditor();

            // The template checkbox appears only on the type tab (index 1) and only when the type
            // is a picture element.
            chkUseAsTemplate.Visible = (picElement != null && _UltraTabControl.Tabs[1].Selected);
        }

        private GALVONIX.DesignerModel.VisuItem GetRefElement(GALVONIX.Common.BusinessObjects.Interfaces.IReferenceable refElement)
        {
            // Picture elements are found by ID in the active picture, picture views by name;
            // anything else, or no match, gives null.
            GALVONIX.DesignerModel.VisuItem visuItem = null;
            if (refElement is GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)
            {
                GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement pictureElement = refElement as GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement;
                visuItem = PictureManager.Instance.ActivePicture.GetItem(((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)pictureElement).ID);
            }
            else if (refElement is GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView)
            {
                GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView pictureView = refElement as GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView;
                visuItem = PictureManager.Instance.GetPicture(pictureView.Name);
            }
            return visuItem;
        }

        private void _ReferenceDisplay_OnReferenceSelected(GALVONIX.Common.BusinessObjects.Reference.Displayer.IRefObjDisplay selectedReference)
        {
            // Switches the instance page to the picked reference: the old grid is emptied, new
            // clones are built, the page is enabled or rebuilt, and the instance tab (index 0) is
            // selected.
            GALVONIX.DesignerModel.VisuItem visuItem = GetRefElement(selectedReference.ReferenceObject.RealObject);
            if (visuItem == null)
            {
                return;
            }

            if (_TabPageControlInstance.Enabled)
            {
                this.DisposeAttributeGridForUpdate(_TreeAttributeGridInstance, _DisplayInstanceClonesVisuItems, _InstancePreviewPanel);
            }

            UpdateInstanceValues(visuItem);

            if (!_TabPageControlInstance.Enabled)
            {
                // A page that was disabled is enabled first, so the following check also rebuilds
                // it.
                this.CheckInstanceTabPage();
            }

            if (_TabPageControlInstance.Enabled)
            {
                this.UpdateInstanceTabPage();
            }

            _UltraTabControl.Tabs[0].Selected = true;
        }

        private void GridView_OnMouseDown(object sender, object args)
        {
            // Only left clicks on a cell of the detail value column that can't enter edit mode
            // flash the type tab.
            MouseEventArgs e = (MouseEventArgs)args;
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            Point point = new Point(e.X, e.Y);
            Infragistics.Win.UIElement element = ((sender as GALVONIXGrid).GridView.DisplayLayout.UIElement).ElementFromPoint(point);
            if (element == null)
            {
                return;
            }

            UltraGridCell cell = element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (cell == null)
            {
                return;
            }

            if (cell.CanEnterEditMode == false && cell.Column.Key == GALVONIX.Ressources.Texte.Picture_AttriConv_Col_Detail_Value_Name)
            {
                HighlightTab();
            }
        }

        private void chkUseAsTemplate_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is written to the type clone, so it only reaches the original when OK
            // copies the clone back.
            if (!_IsOpen)
            {
                return ;
            }

            if (picElement == null)
            {
                return;
            }

            picElement.UseAsTemplate = chkUseAsTemplate.Checked;

            // When ticked, the type name turns orange for one second; Stop then Start restarts the
            // timer.
            if (chkUseAsTemplate.Checked)
            {                
                this.txtTypeName.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 210, 127);
                typeNameHighlightTimer.Stop();
                typeNameHighlightTimer.Start();
            }
        }

        private void _HelpButton_Clicked(Object sender, CancelEventArgs e)
        {
            // Cancelling the default help button handling and marking the request handled shows
            // only the online help chosen in ShowHelp.
            e.Cancel = true;
            ShowHelp();
        }

        private void _Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            hlpevent.Handled = true;
            ShowHelp();
        }

        private void ShowHelp()
        {
            // The reference tab shows no help.
            if (_UltraTabControl.ActiveTab.TabPage == _TabPageControlClass)
            {
                ShopTypeHelp();
            }
            else if (_UltraTabControl.ActiveTab.TabPage == _TabPageControlInstance)
            {
                ShowInstanceHelp();
            }
        }

        private void ShopTypeHelp()
        {
            // Picture views get the view entry; elements are cast to PictureElementBase and mapped
            // by element kind, Control and Button share one entry, and unknown kinds get the
            // general type entry.
            var pictureElement = _DisplayTypeClonesVisuItems.First().Key;
            if (pictureElement is IPictureView)
            {
                OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_View_PICTURE);
            }
            else
            {
                switch (((PictureElementBase)pictureElement).EnumType)
                {
                    case eTypes.Parameter:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Parameter_PICTURE);
                        break;
                    case eTypes.Message:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Message_PICTURE);
                        break;
                    case eTypes.Graphic:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Animation_PICTURE);
                        break;
                    case eTypes.Tooltip:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Toolltip_PICTURE);
                        break;
                    case eTypes.Control:
                    case eTypes.Button:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Control_PICTURE);
                        break;
                    case eTypes.Menu:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_ControlMenu_PICTURE);
                        break;
                    case eTypes.Slider:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Slider_PICTURE);
                        break;
                    case eTypes.Viewer:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Viewer_PICTURE);
                        break;
                    case eTypes.Alarm:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Alarm_PICTURE);
                        break;
                    case eTypes.Counter:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Counter_PICTURE);
                        break;
                    case eTypes.StackingViewer:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_StackingViewer_PICTURE);
                        break;
                    case eTypes.Constant:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Constant_PICTURE);
                        break;
                    case eTypes.Symbol:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Symbol_PICTURE);
                        break;
                    case eTypes.Tie:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Tie_PICTURE);
                        break;
                    case eTypes.Scrollbar:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Scrollbar_PICTURE);
                        break;
                    case eTypes.PictureWindow:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_PictureWindow_PICTURE);
                        break;
                    case eTypes.ScriptPicture:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_ScriptPicture_PICTURE);
                        break;
                    case eTypes.InsertedScript:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_InsertedScript_PICTURE);
                        break;
                    case eTypes.RuntimeLink:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_RuntimeLink_PICTURE);
                        break;
                    case eTypes.MenuItem:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_MenuItem_PICTURE);
                        break;
                    case eTypes.Cluster:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Cluster_PICTURE);
                        break;
                    case eTypes.Command:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Command_PICTURE);
                        break;
                    case eTypes.Date:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Date_PICTURE);
                        break;
                    case eTypes.Trend:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Trend_PICTURE);
                        break;
                    case eTypes.Text:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Text_PICTURE);
                        break;
                    case eTypes.Chart:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Chart_PICTURE);
                        break;
                    case eTypes.Table:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_Table_PICTURE);
                        break;
                    default:
                        OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.General_Type_PICTURE);
                        break;
                }
            }
        }

        private void ShowInstanceHelp()
        {
            // The help entry depends on the first type clone, not on the instance clones.
            var tc = _DisplayTypeClonesVisuItems.First().Key;
            if (tc is GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView)
            {
                OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.View_Dlg);
            }
            else
            {
                OnlineHelp.ShowHelp(this, OnlineHelp.HelpEntry.Instance_Dlg);
            }
        }

        private void SetLegendVisibility()
        {
            // Instance legend on the instance tab (index 0), type legend on the type tab (index 1)
            // only after a type change.
            lblInstanceLegend.Visible = _UltraTabControl.Tabs[0].Selected;
            lblTypeLegend.Visible = _TypeChanged && _UltraTabControl.Tabs[1].Selected;
        }

        private void CheckTypeLegend()
        {
            // Once set, _TypeChanged stays true for the rest of the dialog.
            _TypeChanged = true;
            SetLegendVisibility();
        }

        private void SetPanelVisibility()
        {
            // With several instances the tab header layout is replaced entirely.
            if (_DisplayInstanceClonesVisuItems.Count > 1)
            {
                UpdateForMultiInstances();
                return;
            }
            // The selected tab's header overlay is hidden so its real panel shows; the other
            // headers show their painted snapshots.
            _TabInstance.Visible = (_UltraTabControl.Tabs[0].Selected) ? false : true;
            _TabType.Visible = (_UltraTabControl.Tabs[1].Selected) ? false : true;
            _TabReference.Visible = (_UltraTabControl.Tabs[2].Selected) ? false : true;
        }

        private void SetTxtEditorEnableState()
        {
            //desable name edit if library
            txtInstanceName.Enabled = _UltraTabControl.Tabs[0].Selected && DynamicTypeInstDialog.IsLibraryDialog == false;
            // Name editors are only enabled on their own tab.
            txtTypeName.Enabled = _UltraTabControl.Tabs[1].Selected && DynamicTypeInstDialog.IsLibraryDialog == false;
        }

        /// <summary>
        /// Hides all header and name panels, shows the multi-element header text and stretches the
        /// content box up to just below the header label.
        /// </summary>
        private void UpdateForMultiInstances()
        {
            System.Windows.Forms.Panel tabInstance = _TabInstance;
            System.Windows.Forms.Panel tabClass = _TabType;
            System.Windows.Forms.Panel tabReference = _TabReference;
            System.Windows.Forms.Panel panelInstance = _PanelInstance;
            int newY;
            int height;

            tabInstance.Visible = tabClass.Visible = tabReference.Visible = false;
            _PanelType.Visible = _PanelReference.Visible = panelInstance.Visible = false;
            HeaderText = GALVONIX.Ressources.Texte.DynamicPictureTypeInst_HeaderMoreElements;

            // For example, a header at Y=10 with height 20 gives newY 33; a box at Y=80 moves to
            // 33 and grows by 47, so its bottom edge stays put. A later call moves nothing, since
            // the box already sits at newY.
            newY = this.lbl_Header.Location.Y + this.lbl_Header.Size.Height + 3; //Keep 3 Px from the lbl_Header
            height = this.box_Box.Location.Y - newY;

            this.box_Box.Location = new Point(this.box_Box.Location.X, newY);
            this.box_Box.Size = new Size(this.box_Box.Size.Width, (this.box_Box.Size.Height + height));
        }

        private int SetArrowVisibility()
        {
            // Returns only the reference display's reference count.
            return _ReferenceDisplay.ReferenceCount;
        }

        private void EndTextEditor()
        {
            // When an editor is still in edit mode after its tab was left, its text is committed
            // to the matching first clone.
            if (txtInstanceName.IsInEditMode && _UltraTabControl.ActiveTab.TabPage != _TabPageControlInstance)
            {
                SetName(_DisplayInstanceClonesVisuItems.First().Key, txtInstanceName);
            }
            else if (txtTypeName.IsInEditMode && _UltraTabControl.ActiveTab.TabPage != _TabPageControlClass)
            {
                SetName(_DisplayTypeClonesVisuItems.First().Key, txtTypeName);
            }
        }

        private void SetName(IAttributeOwner owner, UltraTextEditor txtEditor)
        {
            // An unchanged name is left alone.
            if (owner.Name == txtEditor.Text)
            {
                return;
            }

            string name = owner.Name;
            // A valid name is applied to the owner; an empty or duplicate name puts the owner's
            // name back into the editor; any other result leaves both as they are.
            switch (CheckNameHelper.CheckNameValues(txtEditor.Text, owner, out name))
            {
                case eCheckValueOptions.Valid:
                    owner.Name = txtEditor.Text;
                    break;
                case eCheckValueOptions.Empty:
                case eCheckValueOptions.Exist:
                    txtEditor.Text = name;
                    break;
            }
            // Moving focus to the parent ends edit mode in the editor.
            txtEditor.Parent.Focus();
        }

        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the name: on the instance tab only when exactly one instance is shown,
            // on the type tab when a type clone exists.
            if (e.KeyCode != Keys.Return)
            {
                return;
            }

            UltraTextEditor txtEditor = (UltraTextEditor)sender;

            if (_UltraTabControl.ActiveTab.TabPage == _TabPageControlInstance && _DisplayInstanceClonesVisuItems.Count == 1)
            {
                this.SetName(_DisplayInstanceClonesVisuItems.First().Key, txtEditor);
            }
            else if (_UltraTabControl.ActiveTab.TabPage == _TabPageControlClass && _DisplayTypeClonesVisuItems.Count > 0)
            {
                this.SetName(_DisplayTypeClonesVisuItems.First().Key, txtEditor);
            }
        }

        private void _TabInstance_Click(object sender, EventArgs e)
        {
            // Header panels select their tab by index: 0 instance, 1 type, 2 reference, the order
            // in which InitializeComponent adds the tabs.
            _UltraTabControl.Tabs[0].Selected = true;
        }

        private void _TabClass_Click(object sender, EventArgs e)
        {
            _UltraTabControl.Tabs[1].Selected = true;
        }

        private void _TabReference_Click(object sender, EventArgs e)
        {
            _UltraTabControl.Tabs[2].Selected = true;
        }

        private void _Tab_Paint(object sender, PaintEventArgs e)
        {
            Panel tabPanel = (Panel)sender;
            // The header is painted with the overlay matching its enabled state; disposed panels
            // are skipped.
            if (tabPanel.IsDisposed)
            {
                return;
            }

            // to avoid drawing two times, we "catch" the paint event and then draw the tab
            Bitmap overlayBitmap = this.GetOverlayBitmap(tabPanel);
            PaintPanel(tabPanel, overlayBitmap);
        }

        private void PaintPanel(Panel tabPanel, Bitmap overlayBitmap)
        {
            // Draws a snapshot of the linked content panel and then the overlay at half opacity
            // directly on the header; hidden headers or headers without a linked panel draw
            // nothing.
            Panel originalPanel = tabPanel.Tag as Panel;

            if (!tabPanel.Visible || originalPanel == null)
            {
                return;
            }

            tabPanel.SuspendLayout();
            originalPanel.SuspendLayout();

            ColorMatrix colorMatrix = new ColorMatrix();
            ImageAttributes imageAttributes = new ImageAttributes();

            // CreateGraphics draws outside the normal paint cycle, so a later full repaint of the
            // panel can cover this drawing.
            var graph = tabPanel.CreateGraphics();
            Size panelSize = originalPanel.Size;
            Bitmap tabOrigImage = new Bitmap(panelSize.Width, panelSize.Height, PixelFormat.Format32bppArgb);
            originalPanel.DrawToBitmap(tabOrigImage, new System.Drawing.Rectangle(0, 0, panelSize.Width, panelSize.Height));

            // Matrix33 scales alpha: a disabled overlay (Tag true) draws the snapshot at 50 %
            // opacity, the others at full opacity. Only the part matching the overlay's size is
            // drawn.
            colorMatrix.Matrix33 = ((bool)overlayBitmap.Tag ? 0.5F : 1F);
            imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            graph.DrawImage(tabOrigImage, new Rectangle(Point.Empty, overlayBitmap.Size), 0, 0, overlayBitmap.Size.Width, overlayBitmap.Size.Height, GraphicsUnit.Pixel, imageAttributes);

            // The overlay colour itself always goes on top at 50 % opacity.
            colorMatrix.Matrix33 = .5F;
            imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            graph.DrawImage(overlayBitmap, new Rectangle(Point.Empty, overlayBitmap.Size), 0, 0, overlayBitmap.Size.Width, overlayBitmap.Size.Height, GraphicsUnit.Pixel, imageAttributes);

            // The graphics object and snapshot bitmap are per-call and disposed here; the overlay
            // bitmaps are kept.
            graph.Dispose();
            tabOrigImage.Dispose();

            originalPanel.ResumeLayout(false);
            tabPanel.ResumeLayout(false);
        }

        private Bitmap CreateOverlayBitmap(Color color, bool opaqueContent)
        {
            // Renders a throwaway panel of the given colour to a bitmap the size of the type
            // header, so all overlays share that size; Tag stores opaqueContent for PaintPanel.
            Panel colorSource = new Panel();
            colorSource.Size = new Size(_TabType.Width, _TabType.Height);
            colorSource.BackColor = color;

            Bitmap result = new Bitmap(colorSource.Width, colorSource.Height);
            colorSource.DrawToBitmap(result, new System.Drawing.Rectangle(System.Drawing.Point.Empty, colorSource.Size));

            result.Tag = opaqueContent;

            return result;
        }

        private void HighlightTab()
        {
            // Paints the type header orange at once; the timer paints the normal overlay back
            // after one second.
            PaintPanel(_TabType, highlightBitmap);

            //restart timer (start again from the beginning)
            highlightTimer.Stop();
            // Stop then Start restarts the interval, so repeated clicks keep the highlight.
            highlightTimer.Start();
        }

        private void hlTab_Tick(object sender, EventArgs e)
        {
            // Ends the flash by repainting the type header with the overlay for its enabled state.
            highlightTimer.Stop();

            PaintPanel(this._TabType, this.GetOverlayBitmap(this._TabType));
        }

        /// <summary>
        /// Resets the highlight color of the type name.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void hlTab2_Tick(object sender, EventArgs e)
        {
            // One-shot: the timer stops and the type name background goes back to transparent.
            typeNameHighlightTimer.Stop();
            this.txtTypeName.Appearance.BackColor = System.Drawing.Color.Transparent;
        }

        private Bitmap GetOverlayBitmap(Panel panel)
        {
            // Disabled panels get the grey, half-opacity overlay; enabled ones get the dark
            // overlay.
            if (!panel.Enabled)
            {
                return disabledBitmap;
            }
            return enabledBitmap;
        }

        private void txtInstanceName_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
        }

        private void txtTypeName_AfterExitEditMode(object sender, EventArgs e)
        {
            // Leaving the editor commits the name to the first clone on that page.
            SetName(_DisplayTypeClonesVisuItems.First().Key, txtTypeName);
        }

        private void txtInstanceName_AfterExitEditMode(object sender, EventArgs e)
        {
            SetName(_DisplayInstanceClonesVisuItems.First().Key, txtInstanceName);
        }

        private void CreateElementClones(System.Collections.Generic.Dictionary<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> attributeOwners, bool isType)
        {
            // An empty dictionary does nothing. The command portal is off while cloning and then
            // set back.
            if (attributeOwners.Count == 0)
            {
                return;
            }

            bool cmdPortalSate = _TypePortal.GetCommandPortal.Enabled;
            _TypePortal.GetCommandPortal.Enabled = false;

            KeyValuePair<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> attributeOwner = attributeOwners.First();
            // The first owner alone decides the route: a picture view type, a picture view
            // instance, an element type, or element instances.
            if (attributeOwner.Key is GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView && isType)
            {
                this.CreatePictureViewTypeClone((GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView)attributeOwner.Key);
            }
            else if (attributeOwner.Key is GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView)
            {
                this.CreatePictureViewInstanceClone((GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView)attributeOwner.Key);
            }
            else if (isType)
            {
                this.CreatePictureElementTypeClone((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)attributeOwner.Key, (GALVONIX.DesignerModel.DynamicGraphic)attributeOwner.Value);
            }
            else
            {
                this.CreatePictureElementInstanceClones();
            }

            _TypePortal.GetCommandPortal.Enabled = cmdPortalSate;
        }

        private GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView CreatePictureViewTypeClone(GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView pictureType)
        {
            // Each original type is cloned once; later calls, such as one from an instance clone,
            // return the existing clone.
            if (_TypeClones.ContainsKey((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)pictureType))
            {
                return (GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView)_TypeClones[(GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)pictureType].Item1;
            }

            // The clone keeps the original name, and CloneForEditID links it to the original's ID.
            GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView typeClone = _PictureViewTypePortal.ClonePicture(pictureType, pictureType.Name);
            typeClone.CloneForEditID = ((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)pictureType).ID;
            _TypeClones.Add((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)pictureType, new System.Tuple<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, GALVONIX.DesignerModel.VisuItem>((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)typeClone, null));
            // Picture view clones have no visual item, so null is stored for the grids.
            _DisplayTypeClonesVisuItems.Add(typeClone, null);

            return typeClone;
        }

        private void CreatePictureViewInstanceClone(GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView pictureInstance)
        {
            // An instance cloned before is reused and only shown again.
            if (_InstanceClones.ContainsKey((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)pictureInstance))
            {
                var instanceCloneItem = _InstanceClones[(GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)pictureInstance];
                _DisplayInstanceClonesVisuItems.Add((GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView)instanceCloneItem.Item1, instanceCloneItem.Item2);

                return;
            }

            // The type is cloned first, or reused, and the instance is created from that clone;
            // its values are then copied from the original.
            GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView sourceOriginalPicture = pictureInstance.Type;
            GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView sourceCloned = this.CreatePictureViewTypeClone(sourceOriginalPicture);

            GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView instanceClone = _PictureViewInstancePortal.CreatePicture(sourceCloned, pictureInstance.Name, pictureInstance.Number);
            instanceClone.CloneForEditID = ((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)pictureInstance).ID;
            this.UpdateItem((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)instanceClone, (GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)pictureInstance);

            //create a tupel with clone + null (because of the inst-view has no visu-item)
            _InstanceClones.Add((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)pictureInstance, new System.Tuple<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, GALVONIX.DesignerModel.VisuItem>((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)instanceClone, null));
            _DisplayInstanceClonesVisuItems.Add(instanceClone, null);
        }

        private void CreatePictureElementInstanceClones()
        {
            GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement clonedType = null;

            // A single instance also clones its type, using the type's visual item from the active
            // type manager.
            if (DynamicTypeInstDialog.InstanceAttributeOwners.Count == 1)
            {
                GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement instance = (GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)DynamicTypeInstDialog.InstanceAttributeOwners.First().Key;
                GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement originalType = instance.Type;
                // The type's visual item is looked up in _DynamicTypeManager.
                clonedType = this.CreatePictureElementTypeClone(originalType, (GALVONIX.DesignerModel.DynamicGraphic)_DynamicTypeManager.GetItemOrNull(((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)originalType).ID));
            }

            // With several instances no type clone is made, so each instance is cloned on its own
            // and the type page stays disabled.
            if (clonedType != null)
            {
                KeyValuePair<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> PictureElementItem = DynamicTypeInstDialog.InstanceAttributeOwners.First();
                this.CreatePictureElementInstanceClone((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)PictureElementItem.Key, (GALVONIX.DesignerModel.DynamicGraphic)PictureElementItem.Value, clonedType);
            }
            else
            {
                // collect and add all attribute owners and instances to originals so that they can be edited
                foreach (KeyValuePair<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> anItem in DynamicTypeInstDialog.InstanceAttributeOwners)
                {
                    this.CreatePictureElementInstanceClone((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)anItem.Key, (GALVONIX.DesignerModel.DynamicGraphic)anItem.Value, null);
                }
            }
        }

        /// <summary>
        /// Builds an instance clone, its visual item and two entries in the temporary picture, then
        /// records it in both instance dictionaries.
        /// </summary>
        private void CreatePictureElementInstanceClone(GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement pictureElementInstance, GALVONIX.DesignerModel.DynamicGraphic dynGragh, GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement typeClone)
        {
            // The temporary picture is created on first use from the default picture-view type,
            // with a fixed number and ID; CloneForEditID gets a new Guid.
            if (_TempPicture == null)
            {
                _TempPicture = _PictureViewInstancePortal.CreatePicture(_PictureViewTypePortal.GetDefault(), "Temp", -5, GALVONIX.PictureDesign.BusinessObjects.Ressources.DefaultIDs.Instance_PreviewPictureView);
                _TempPicture.CloneForEditID = System.Guid.NewGuid();
            }

            // An instance cloned earlier is reused and only added to the display dictionary again.
            if (_InstanceClones.ContainsKey((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)pictureElementInstance))
            {
                var instanceCloneItem = _InstanceClones[(GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)pictureElementInstance];
                _DisplayInstanceClonesVisuItems.Add((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)instanceCloneItem.Item1, instanceCloneItem.Item2);

                return;
            }

            GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement instanceClone;
            if (typeClone != null)
            {
                // With a type clone the instance is built from it under the original's name, and
                // the original's values are copied over.
                instanceClone = _InstancePortal.CreateInstance(typeClone, pictureElementInstance.Name);
                UpdateItem((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)instanceClone, (GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)pictureElementInstance);
                if (instanceClone is GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)
                {
                    var dynView = (GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)pictureElementInstance;
                    var clonedView = (GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)instanceClone;

                    // AO messages are paired by index: each cloned message is linked to the
                    // original's ID and takes its values.
                    for (int i = 0; i < dynView.AOMessages.Count; i++)
                    {
                        ((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)clonedView.AOMessages.GetElementAt(i).RealObject).CloneForEditID = ((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)dynView.AOMessages.GetElementAt(i).RealObject).ID;
                        UpdateItem((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)clonedView.AOMessages.GetElementAt(i).RealObject, (GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)dynView.AOMessages.GetElementAt(i).RealObject);
                    }

                    // Structure sub elements are also paired by index and take the original's
                    // values and entry position, scaling and rotation.
                    for (int i = 0; i < ((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStrctBase)dynView).Elements.Count; i++)
                    {
                        GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase original = ((GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase)((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStrctBase)dynView).Elements[i]).ReferenceElement as GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase;
                        GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase cloned = ((GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase)((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStrctBase)clonedView).Elements[i]).ReferenceElement as GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase;
                        UpdateItem(cloned, original);
                        ((GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase)((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStrctBase)clonedView).Elements[i]).Position = ((GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase)((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStrctBase)dynView).Elements[i]).Position;
                        ((GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase)((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStrctBase)clonedView).Elements[i]).Scaling = ((GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase)((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStrctBase)dynView).Elements[i]).Scaling;
                        ((GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase)((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStrctBase)clonedView).Elements[i]).Rotation = ((GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase)((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStrctBase)dynView).Elements[i]).Rotation;
                    }
                }
                instanceClone.CloneForEditID = ((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)pictureElementInstance).ID;
            }
            else
            {
                // Without a type clone the instance is cloned directly from the original.
                instanceClone = _InstancePortal.CloneInstance(pictureElementInstance, pictureElementInstance.Name);
                instanceClone.CloneForEditID = ((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)pictureElementInstance).ID;
            }

            // The cloned visual item takes the clone's ID, so ID lookups such as UpdateInstView
            // and GetItem find it.
            GALVONIX.DesignerModel.PictureItem clonePictureItem = ((GALVONIX.DesignerModel.PictureItem)dynGragh).Clone();
            clonePictureItem.ID = ((GALVONIX.Common.BusinessObjects.Interfaces.IStateBase)instanceClone).ID;

            GALVONIX.DesignerModel.IItemConnector pictureItemConnector = null;
            GALVONIX.PictureDesign.BusinessObjects.Layer.InstEntry pictureViewEntry;
            GALVONIX.PictureDesign.BusinessObjects.Layer.InstEntry previewEntry;

            // Two entries at the original's position are added: pictureViewEntry becomes the
            // element's own entry, and previewEntry drives the preview item through its connector.
            pictureViewEntry = new InstEntry(instanceClone, pictureElementInstance.Entry.Position);
            pictureViewEntry.CloneForEditID = System.Guid.NewGuid();
            _TempPicture.InstanceElements.Add(pictureViewEntry);

            previewEntry = new InstEntry(instanceClone, pictureElementInstance.Entry.Position);
            previewEntry.CloneForEditID = System.Guid.NewGuid();
            ((GALVONIX.PictureDesign.BusinessObjects.PictureView.Layer.IPictureViewRootLayer)_TempPicture).InstanceElements.Add(previewEntry);

            // Both entries take the original's scaling and rotation.
            pictureViewEntry.Scaling = previewEntry.Scaling = pictureElementInstance.Entry.Scaling;
            pictureViewEntry.Rotation = previewEntry.Rotation = pictureElementInstance.Entry.Rotation;

            pictureItemConnector = new PictureItemConnector(previewEntry, clonePictureItem);

            if (clonePictureItem.IsCollection)
            {
                // Collection sub items are paired by index with the structure's elements; each
                // gets the original's name, an ID link, scaling and rotation, and its own
                // connector.
                for (int i = 0; i < clonePictureItem.SubItems.Count; i++)
                {
                    GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement cloneEntry = ((GALVONIX.PictureDesign.BusinessObjects.Layer.InstEntry)((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStrctBase)instanceClone).Elements[i]).ReferenceElement;
                    GALVONIX.PictureDesign.BusinessObjects.Layer.InstEntry originalEntry = ((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStrctBase)pictureElementInstance).Elements[i];

                    cloneEntry.Name = originalEntry.ReferenceElement.Name;
                    cloneEntry.CloneForEditID = originalEntry.ReferenceElement.ID;
                    cloneEntry.Entry.Scaling = originalEntry.Scaling;
                    cloneEntry.Entry.Rotation = originalEntry.Rotation;
                    clonePictureItem.SubItems[i].ID = cloneEntry.ID;

                    if (clonePictureItem.SubItems[i] is GALVONIX.DesignerModel.DynamicGraphic)
                    {
                        ((GALVONIX.DesignerModel.DynamicGraphic)clonePictureItem.SubItems[i]).TypeID = cloneEntry.Type.ID;
                    }

                    PictureItemConnector subItemConnector = new PictureItemConnector(cloneEntry.Entry, clonePictureItem.SubItems[i]);
                    cloneEntry.Entry.CloneForEditID = System.Guid.NewGuid();
                    clonePictureItem.SubItems[i].Connector = subItemConnector;
                }
            }

            // The preview item starts at the entry's position, and the element switches to
            // pictureViewEntry.
            clonePictureItem.Origin = previewEntry.Position;
            clonePictureItem.Connector = pictureItemConnector;
            instanceClone.SetEntry(pictureViewEntry);

            // Rotation and scaling changes on this entry are mirrored onto the preview item;
            // DeleteTempPicture removes the handler.
            pictureViewEntry.AfterPropertyChanged += BoEntry_AfterPropertyChanged;

            //create a tupel with clone + visu-item
            if (!_InstanceClones.ContainsKey((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)pictureElementInstance))
            {
                _InstanceClones.Add((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)pictureElementInstance, new System.Tuple<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase, GALVONIX.DesignerModel.VisuItem>((GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)instanceClone, clonePictureItem));
            }
            
            // The key is the new clone object, so the display dictionary never receives a
            // duplicate here.
            _DisplayInstanceClonesVisuItems.Add(instanceClone, clonePictureItem);
        }

        private void UpdateItem(GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase cloneItem, GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase baseItem)
        {
            // A failing copy is caught, so cloning continues with a partly filled clone; the
            // exception is written to the log only when debug logging is on.
            try
            {
                cloneItem.UpdateItem(baseItem);
            }
            catch (Exception ex)
            {
                if (log.IsDebugEnabled)
                {
                    log.Error("Exception is thrown while update item in init type-inst-dialog: " + ex.ToString());
                }
            }
        }

        private void UpdateInstanceValues(GALVONIX.DesignerModel.VisuItem item)
        {
            // Rebuilds the display instances for the picked reference while the command portal is
            // off; the old clones stay in _InstanceClones until close.
            bool cmdPortalSate = _TypePortal.GetCommandPortal.Enabled;
            _TypePortal.GetCommandPortal.Enabled = false;

            _DisplayInstanceClonesVisuItems.Clear();
            // A picture reference is resolved through its connector's bound object and cloned as a
            // picture view instance.
            if (item is GALVONIX.DesignerModel.Picture)
            {
                GALVONIX.DesignerModel.Picture previewPicture = (GALVONIX.DesignerModel.Picture)item;
                GALVONIX.DesignerControler.Persistance.PictureConnector pictureConnector = previewPicture.Connector as GALVONIX.DesignerControler.Persistance.PictureConnector;
                GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner refObj = (GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner)pictureConnector.ConnectedBO;

                this.CreatePictureViewInstanceClone((GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView)refObj);
            }
            else
            {
                GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureItemConnector anItemConnector = (GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureItemConnector)item.Connector;
                GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement attribute = (GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)anItemConnector.Attribute;

                // An element reference is cloned against the first type clone as its type, and
                // then every shown clone redraws its visual item.
                this.CreatePictureElementInstanceClone(attribute, (GALVONIX.DesignerModel.DynamicGraphic)item, (GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)_DisplayTypeClonesVisuItems.First().Key);

                foreach (KeyValuePair<GALVONIX.PictureDesign.BusinessObjects.Attribute.IAttributeOwner, GALVONIX.DesignerModel.VisuItem> anInstanceClone in _DisplayInstanceClonesVisuItems)
                {
                    anInstanceClone.Value.Connector.UpdateVisuItem();
                }
            }

            _TypePortal.GetCommandPortal.Enabled = cmdPortalSate;
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components, then lets the base dialog dispose itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DynamicPictureTypeInstanceDialog));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this._TabPageControlInstance = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this._TreeAttributeGridInstance = new GALVONIX.PictureDesign.UILogicLayer.Controls.TreeAttributeGrid();
            this._TabPageControlClass = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this._TreeAttributeGridType = new GALVONIX.PictureDesign.UILogicLayer.Controls.TreeAttributeGrid();
            this._TabPageControlReference = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this._ReferenceDisplay = new ReferenceDisplay();
            this._BtnCancel = new Infragistics.Win.Misc.UltraButton();
            this._BtnOk = new Infragistics.Win.Misc.UltraButton();
            this._UltraTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this._PanelInstance = new System.Windows.Forms.Panel();
            this.arrowInstance = new System.Windows.Forms.PictureBox();
            this.imageInstance = new System.Windows.Forms.PictureBox();
            this.txtInstanceName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblInstance = new Infragistics.Win.Misc.UltraLabel();
            this._PanelType = new System.Windows.Forms.Panel();
            this.arrowType1 = new System.Windows.Forms.PictureBox();
            this.imageType = new System.Windows.Forms.PictureBox();
            this.txtTypeName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblType = new Infragistics.Win.Misc.UltraLabel();
            this._PanelReference = new System.Windows.Forms.Panel();
            this.lblReferenceCount = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.imageReferenceCount = new System.Windows.Forms.PictureBox();
            this._TabInstance = new System.Windows.Forms.Panel();
            this._TabType = new System.Windows.Forms.Panel();
            this._TabReference = new System.Windows.Forms.Panel();
            this.lblInstanceLegend = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.lblTypeLegend = new System.Windows.Forms.Label();
            this.chkUseAsTemplate = new System.Windows.Forms.CheckBox();
            this.box_Box.SuspendLayout();
            this._TabPageControlInstance.SuspendLayout();
            this._TabPageControlClass.SuspendLayout();
            this._TabPageControlReference.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._UltraTabControl)).BeginInit();
            this._UltraTabControl.SuspendLayout();
            this._PanelInstance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.arrowInstance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageInstance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInstanceName)).BeginInit();
            this._PanelType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.arrowType1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTypeName)).BeginInit();
            this._PanelReference.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageReferenceCount)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_Header
            // 
            resources.ApplyResources(this.lbl_Header, "lbl_Header");
            this.lbl_Header.WrapText = false;
            // 
            // box_Box
            // 
            this.box_Box.Controls.Add(this._UltraTabControl);
            resources.ApplyResources(this.box_Box, "box_Box");
            this.box_Box.Controls.SetChildIndex(this._UltraTabControl, 0);
            this.box_Box.Controls.SetChildIndex(this.lbl_Footer, 0);
            // 
            // lbl_Footer
            // 
            resources.ApplyResources(this.lbl_Footer, "lbl_Footer");
            // 
            // _TabPageControlInstance
            // 
            this._TabPageControlInstance.Controls.Add(this._TreeAttributeGridInstance);
            resources.ApplyResources(this._TabPageControlInstance, "_TabPageControlInstance");
            this._TabPageControlInstance.Name = "_TabPageControlInstance";
            // 
            // _TreeAttributeGridInstance
            // 
            this._TreeAttributeGridInstance.CurrentDisplayType = GALVONIX.Dialogs.PictureInterfaces.Instance.AttributeDisplayType.Grid;
            resources.ApplyResources(this._TreeAttributeGridInstance, "_TreeAttributeGridInstance");
            this._TreeAttributeGridInstance.ExpandAddedRows = false;
            this._TreeAttributeGridInstance.Name = "_TreeAttributeGridInstance";
            this._TreeAttributeGridInstance.ShowMenuBar = true;
            // 
            // _TabPageControlClass
            // 
            this._TabPageControlClass.Controls.Add(this._TreeAttributeGridType);
            resources.ApplyResources(this._TabPageControlClass, "_TabPageControlClass");
            this._TabPageControlClass.Name = "_TabPageControlClass";
            // 
            // _TreeAttributeGridType
            // 
            this._TreeAttributeGridType.CurrentDisplayType = GALVONIX.Dialogs.PictureInterfaces.Instance.AttributeDisplayType.Grid;
            resources.ApplyResources(this._TreeAttributeGridType, "_TreeAttributeGridType");
            this._TreeAttributeGridType.ExpandAddedRows = false;
            this._TreeAttributeGridType.Name = "_TreeAttributeGridType";
            this._TreeAttributeGridType.ShowMenuBar = true;
            // 
            // _TabPageControlReference
            // 
            this._TabPageControlReference.Controls.Add(this._ReferenceDisplay);
            resources.ApplyResources(this._TabPageControlReference, "_TabPageControlReference");
            this._TabPageControlReference.Name = "_TabPageControlReference";
            // 
            // _ReferenceDisplay
            // 
            resources.ApplyResources(this._ReferenceDisplay, "_ReferenceDisplay");
            this._ReferenceDisplay.Name = "_ReferenceDisplay";
            // 
            // _BtnCancel
            // 
            resources.ApplyResources(this._BtnCancel, "_BtnCancel");
            this._BtnCancel.Name = "_BtnCancel";
            this._BtnCancel.Click += new System.EventHandler(this._BtnCancel_Click);
            // 
            // _BtnOk
            // 
            resources.ApplyResources(this._BtnOk, "_BtnOk");
            this._BtnOk.Name = "_BtnOk";
            this._BtnOk.Click += new System.EventHandler(this._BtnOk_Click);
            // 
            // _UltraTabControl
            // 
            this._UltraTabControl.AllowTabClosing = false;
            resources.ApplyResources(this._UltraTabControl, "_UltraTabControl");
            this._UltraTabControl.CloseButtonLocation = Infragistics.Win.UltraWinTabs.TabCloseButtonLocation.None;
            this._UltraTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this._UltraTabControl.Controls.Add(this._TabPageControlInstance);
            this._UltraTabControl.Controls.Add(this._TabPageControlClass);
            this._UltraTabControl.Controls.Add(this._TabPageControlReference);
            this._UltraTabControl.Name = "_UltraTabControl";
            this._UltraTabControl.ScrollButtons = Infragistics.Win.UltraWinTabs.TabScrollButtons.None;
            this._UltraTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this._UltraTabControl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
            ultraTab1.TabPage = this._TabPageControlInstance;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.TabPage = this._TabPageControlClass;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            ultraTab4.TabPage = this._TabPageControlReference;
            resources.ApplyResources(ultraTab4, "ultraTab3");
            ultraTab4.ForceApplyResources = "";
            this._UltraTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab4});
            this._UltraTabControl.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.VisualStudio2005;
            this._UltraTabControl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this._UltraTabControl_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // _PanelInstance
            // 
            this._PanelInstance.Controls.Add(this.arrowInstance);
            this._PanelInstance.Controls.Add(this.imageInstance);
            this._PanelInstance.Controls.Add(this.txtInstanceName);
            this._PanelInstance.Controls.Add(this.lblInstance);
            resources.ApplyResources(this._PanelInstance, "_PanelInstance");
            this._PanelInstance.Name = "_PanelInstance";
            // 
            // arrowInstance
            // 
            this.arrowInstance.Image = GALVONIX.DesignerView.Properties.Resources.ti_StartArrow1;
            resources.ApplyResources(this.arrowInstance, "arrowInstance");
            this.arrowInstance.Name = "arrowInstance";
            this.arrowInstance.TabStop = false;
            // 
            // imageInstance
            // 
            this.imageInstance.Image = GALVONIX.DesignerView.Properties.Resources.ti_inst;
            resources.ApplyResources(this.imageInstance, "imageInstance");
            this.imageInstance.Name = "imageInstance";
            this.imageInstance.TabStop = false;
            // 
            // txtInstanceName
            // 
            appearance26.BackColor = System.Drawing.Color.Transparent;
            appearance26.BackColorDisabled = System.Drawing.Color.Transparent;
            appearance26.ForeColorDisabled = System.Drawing.SystemColors.ControlText;
            this.txtInstanceName.Appearance = appearance26;
            this.txtInstanceName.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.txtInstanceName, "txtInstanceName");
            this.txtInstanceName.Name = "txtInstanceName";
            this.txtInstanceName.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.txtInstanceName_BeforeEnterEditMode);
            this.txtInstanceName.AfterExitEditMode += new System.EventHandler(this.txtInstanceName_AfterExitEditMode);
            this.txtInstanceName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyDown);
            // 
            // lblInstance
            // 
            appearance27.ForeColorDisabled = System.Drawing.SystemColors.ControlText;
            this.lblInstance.Appearance = appearance27;
            resources.ApplyResources(this.lblInstance, "lblInstance");
            this.lblInstance.Name = "lblInstance";
            // 
            // _PanelType
            // 
            this._PanelType.Controls.Add(this.arrowType1);
            this._PanelType.Controls.Add(this.imageType);
            this._PanelType.Controls.Add(this.txtTypeName);
            this._PanelType.Controls.Add(this.lblType);
            resources.ApplyResources(this._PanelType, "_PanelType");
            this._PanelType.Name = "_PanelType";
            // 
            // arrowType1
            // 
            this.arrowType1.Image = GALVONIX.DesignerView.Properties.Resources.ti_Arrow1;
            resources.ApplyResources(this.arrowType1, "arrowType1");
            this.arrowType1.Name = "arrowType1";
            this.arrowType1.TabStop = false;
            // 
            // imageType
            // 
            this.imageType.Image = GALVONIX.DesignerView.Properties.Resources.ti_class;
            resources.ApplyResources(this.imageType, "imageType");
            this.imageType.Name = "imageType";
            this.imageType.TabStop = false;
            // 
            // txtTypeName
            // 
            appearance28.BackColor = System.Drawing.Color.Transparent;
            appearance28.BackColorDisabled = System.Drawing.Color.Transparent;
            appearance28.ForeColorDisabled = System.Drawing.SystemColors.ControlText;
            this.txtTypeName.Appearance = appearance28;
            this.txtTypeName.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.txtTypeName, "txtTypeName");
            this.txtTypeName.Name = "txtTypeName";
            this.txtTypeName.AfterExitEditMode += new System.EventHandler(this.txtTypeName_AfterExitEditMode);
            this.txtTypeName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyDown);
            // 
            // lblType
            // 
            appearance1.ForeColorDisabled = System.Drawing.SystemColors.ControlText;
            this.lblType.Appearance = appearance1;
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";
            // 
            // _PanelReference
            // 
            this._PanelReference.Controls.Add(this.lblReferenceCount);
            this._PanelReference.Controls.Add(this.imageReferenceCount);
            resources.ApplyResources(this._PanelReference, "_PanelReference");
            this._PanelReference.Name = "_PanelReference";
            // 
            // lblReferenceCount
            // 
            appearance2.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            appearance2.FontData.ItalicAsString = resources.GetString("resource.ItalicAsString");
            appearance2.FontData.Name = resources.GetString("resource.Name");
            appearance2.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            appearance2.FontData.StrikeoutAsString = resources.GetString("resource.StrikeoutAsString");
            appearance2.FontData.UnderlineAsString = resources.GetString("resource.UnderlineAsString");
            this.lblReferenceCount.Appearance = appearance2;
            resources.ApplyResources(this.lblReferenceCount, "lblReferenceCount");
            this.lblReferenceCount.Name = "lblReferenceCount";
            this.lblReferenceCount.TabStop = true;
            // 
            // imageReferenceCount
            // 
            this.imageReferenceCount.Image = GALVONIX.DesignerView.Properties.Resources.ti_ref;
            resources.ApplyResources(this.imageReferenceCount, "imageReferenceCount");
            this.imageReferenceCount.Name = "imageReferenceCount";
            this.imageReferenceCount.TabStop = false;
            // 
            // _TabInstance
            // 
            resources.ApplyResources(this._TabInstance, "_TabInstance");
            this._TabInstance.Name = "_TabInstance";
            this._TabInstance.Click += new System.EventHandler(this._TabInstance_Click);
            this._TabInstance.Paint += new System.Windows.Forms.PaintEventHandler(this._Tab_Paint);
            // 
            // _TabType
            // 
            resources.ApplyResources(this._TabType, "_TabType");
            this._TabType.Name = "_TabType";
            this._TabType.Click += new System.EventHandler(this._TabClass_Click);
            this._TabType.Paint += new System.Windows.Forms.PaintEventHandler(this._Tab_Paint);
            // 
            // _TabReference
            // 
            resources.ApplyResources(this._TabReference, "_TabReference");
            this._TabReference.Name = "_TabReference";
            this._TabReference.Click += new System.EventHandler(this._TabReference_Click);
            this._TabReference.Paint += new System.Windows.Forms.PaintEventHandler(this._Tab_Paint);
            // 
            // lblInstanceLegend
            // 
            resources.ApplyResources(this.lblInstanceLegend, "lblInstanceLegend");
            appearance3.FontData.BoldAsString = resources.GetString("resource.BoldAsString1");
            appearance3.FontData.ItalicAsString = resources.GetString("resource.ItalicAsString1");
            appearance3.FontData.Name = resources.GetString("resource.Name1");
            appearance3.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints1")));
            appearance3.FontData.StrikeoutAsString = resources.GetString("resource.StrikeoutAsString1");
            appearance3.FontData.UnderlineAsString = resources.GetString("resource.UnderlineAsString1");
            this.lblInstanceLegend.Appearance = appearance3;
            this.lblInstanceLegend.Name = "lblInstanceLegend";
            this.lblInstanceLegend.TabStop = true;
            // 
            // lblTypeLegend
            // 
            resources.ApplyResources(this.lblTypeLegend, "lblTypeLegend");
            this.lblTypeLegend.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(85)))), ((int)(((byte)(154)))));
            this.lblTypeLegend.Name = "lblTypeLegend";
            // 
            // chkUseAsTemplate
            // 
            resources.ApplyResources(this.chkUseAsTemplate, "chkUseAsTemplate");
            this.chkUseAsTemplate.Name = "chkUseAsTemplate";
            this.chkUseAsTemplate.UseVisualStyleBackColor = true;
            this.chkUseAsTemplate.CheckedChanged += new System.EventHandler(this.chkUseAsTemplate_CheckedChanged);
            // 
            // DynamicPictureTypeInstanceDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTypeLegend);
            this.Controls.Add(this.lblInstanceLegend);
            this.Controls.Add(this.chkUseAsTemplate);
            this.Controls.Add(this._PanelReference);
            this.Controls.Add(this._BtnCancel);
            this.Controls.Add(this._PanelType);
            this.Controls.Add(this._BtnOk);
            this.Controls.Add(this._PanelInstance);
            this.Controls.Add(this._TabInstance);
            this.Controls.Add(this._TabType);
            this.Controls.Add(this._TabReference);
            this.MaximizeBox = false;
            this.Name = "DynamicPictureTypeInstanceDialog";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this._HelpButton_Clicked);
            this.Load += new System.EventHandler(this.DynamicPictureTypeDialog_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this._Help_Requested);
            this.Controls.SetChildIndex(this._TabReference, 0);
            this.Controls.SetChildIndex(this._TabType, 0);
            this.Controls.SetChildIndex(this._TabInstance, 0);
            this.Controls.SetChildIndex(this.box_Box, 0);
            this.Controls.SetChildIndex(this.lbl_Header, 0);
            this.Controls.SetChildIndex(this._PanelInstance, 0);
            this.Controls.SetChildIndex(this._BtnOk, 0);
            this.Controls.SetChildIndex(this._PanelType, 0);
            this.Controls.SetChildIndex(this._BtnCancel, 0);
            this.Controls.SetChildIndex(this._PanelReference, 0);
            this.Controls.SetChildIndex(this.chkUseAsTemplate, 0);
            this.Controls.SetChildIndex(this.lblInstanceLegend, 0);
            this.Controls.SetChildIndex(this.lblTypeLegend, 0);
            this.box_Box.ResumeLayout(false);
            this._TabPageControlInstance.ResumeLayout(false);
            this._TabPageControlClass.ResumeLayout(false);
            this._TabPageControlReference.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._UltraTabControl)).EndInit();
            this._UltraTabControl.ResumeLayout(false);
            this._PanelInstance.ResumeLayout(false);
            this._PanelInstance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.arrowInstance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageInstance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInstanceName)).EndInit();
            this._PanelType.ResumeLayout(false);
            this._PanelType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.arrowType1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTypeName)).EndInit();
            this._PanelReference.ResumeLayout(false);
            this._PanelReference.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageReferenceCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion
    }


}
