/*
 * Links designer-side dynamic graphics to the type objects stored in a TypePortal, creating,
 * cloning, renaming and deleting stored objects as the designer's item list changes. The
 * constructor fills two factory maps: UIMap picks, per DynamicType, the method that builds a
 * stored object from a designer item, and BOMap is filled per eTypes with a second set of
 * creators. SaveItem either renames an existing stored object or builds one through UIMap, then
 * joins the pair with a TypeConnector or StructTypeConnector; UpdateItem hands an old item's ID
 * and stored object to its replacement in the same way. Load walks the project's type IDs with the
 * portal in load mode, and Save passes to RemoveDeletedTypes the stored IDs that are no longer in
 * the list. After DoDispose the portal is null, so Load and Save throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GALVONIX.Common.BusinessObjects;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Reference;
using Portal = GALVONIX.Common.BusinessObjects.Reference.Portal;
using GALVONIX.Common.BusinessObjects.ProjectInfo;

using GALVONIX.Picture.LogicLayer;
using GALVONIX.PictureDesign;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;

using GALVONIX.LogicLayer.Contract;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.GALVONIXControls;
using GALVONIX.DesignerModel.DynControl;
using GALVONIX.DesignerModel.ButtonKey;

namespace GALVONIX.DesignerControler.Persistance
{
    /// <summary>
    /// Represents the persist control for type.
    /// </summary>
    public partial class TypePersist : IBasePersist<DynamicGraphic, IBaseItemList<DynamicGraphic>>, ITypePersist
    {
        #region private Members

        /// <summary>
        /// Static, so all TypePersist instances share one value, and each construction overwrites
        /// it with the ProjectInfoPortal registered on its own TypePortal.
        /// </summary>
        private static ProjectInfoPortal _ProjectInfoPortal;

        /// <summary>
        /// Holds the stored type objects; DoDispose sets it to null, which Load and Save check
        /// before doing any work.
        /// </summary>
        private TypePortal _TypePortal;

        internal TypePortal TypePortal
        {
            get
            {
                return _TypePortal;
            }
        }

        /// <summary>
        /// Used to find the designer item for a deleted stored object, and passed to every
        /// connector and logic-structure setter created here.
        /// </summary>
        private DynamicTypeManager _Manager;

        // enable/disable events when the client changes the Element
        private bool _BOUpdate;

        /// <summary>
        /// Clearing the flag lets TypePortal_OnDeletedType act again; Disable sets it so that
        /// handler returns at once.
        /// </summary>
        private void Enable()
        {
            _BOUpdate = false;
        }

        private void Disable()
        {
            _BOUpdate = true;
        }

        private bool CheckBoxLoad;
        
        private bool RadioButtonLoad;
        
        private bool ComboBoxLoad;
        
        private bool TrackBarLoad;

        private const string ButtonName = "CtrlButton";

        private const string CheckBoxName = "CtrlCheckBox";

        private const string RadioButtonName = "CtrlRadioButton";

        private const string ComboBoxName = "CtrlComboBox";

        private const string TrackBarName = "CtrlTrackBar";

        // create Factory map with all static delegates
        private UIFactoryMap UIMap = new UIFactoryMap();

        /// <summary>
        /// Removes the matching designer item when a stored type is deleted. The flag is set while
        /// it runs so that any nested call arriving during DirectRemoveType returns at once, and
        /// finally clears it even when removal fails. Stored items the manager does not know are
        /// ignored.
        /// </summary>
        private void TypePortal_OnDeletedType(IPictureElement item, TypeEventArgs args)
        {
            if(_BOUpdate)
            {
                return;
            }

            try
            {
                _BOUpdate = true;

                DynamicGraphic type = _Manager.GetItemOrNull(item.ID);
                if(type != null)
                {
                    _Manager.DirectRemoveType(type);
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                _BOUpdate = false;
            }
        }

        /// <summary>
        /// Deletes the stored side of a collection item. Group-like items are handled only when
        /// DynType is Group: the structure is deleted and each child symbol ID it returns is
        /// deleted through SymbolManager; other group kinds delete nothing here. Non-group
        /// collections are resolved through their connector, so the item must still be connected
        /// when this runs.
        /// </summary>
        private void deleteTypeCollection(DynamicGraphic DynamicType)
        {
            if(DynamicType.IsGroup)
            {
                IStructureCreator IStrctCreator = GetStrctCreatorByPortal(_Manager);

                if(DynamicType.DynType == DynamicGraphic.DynamicType.Group)
                {
                    IEnumerable<Guid> ChildSymbols = IStrctCreator.DeleteStructureType(((VisuItem)DynamicType).ID);

                    foreach(Guid SymbolID in ChildSymbols)
                    {
                        SymbolManager.Instance.DeleteItem(SymbolID);
                    }
                }
            }
            else
            {
                
                IPictureElement PEle = ((TypeConnector)((VisuItem)DynamicType).Connector).BOType;
                Portal refPortal = PEle.ReferencePortal;
                // The IDs of objects referenced from the element are collected before the element
                // itself is deleted; each one is then looked up in the same reference portal and
                // deleted through PortalLib.
                List<Guid> GuidList = refPortal.GetAllReferencesFrom(PEle);
                _TypePortal.Delete(PEle);
                foreach(Guid I in GuidList)
                {
                    PortalLib.DeleteObject(_TypePortal, refPortal.Get(I));
                }
                
            }
        }
#endregion
        #region Constructor

        /// <summary>
        /// The portal must be non-null, because its PortalRegister is read here. BOMap's field
        /// initializer runs before this body, so both maps exist when setUIMap fills them.
        /// </summary>
        public TypePersist(TypePortal TypePortal, DynamicTypeManager Manager)
        {
            _Manager = Manager;
            _TypePortal = TypePortal;
            _ProjectInfoPortal = TypePortal.PortalRegister.GetPortal<ProjectInfoPortal>();
            setUIMap();
        }

        #endregion
#region Internal Methods

        /// <summary>
        /// Returns whatever the portal holds for the ID, typed as object, so callers must cast it.
        /// </summary>
        internal object GetTypeBO(Guid TypeID)
        {
            return _TypePortal.Get(TypeID);
        }
#endregion 
        #region Public Methods
        /// <summary>
        /// Collections go through deleteTypeCollection, which may read the item's connector; all
        /// other items are deleted by their own ID. UnConnect runs last in both cases, because the
        /// collection path still needs the connector.
        /// </summary>
        public void DeleteItem(DynamicGraphic DynamicType)
        {
            if(DynamicType.IsCollection)
            {
                deleteTypeCollection(DynamicType);
            }
            else
            {
                _TypePortal.Delete(DynamicType.ID);
            }
            
            DynamicType.UnConnect();
        }

        /// <summary>
        /// Returns nothing, so any result of the portal's check is not passed back to the caller.
        /// </summary>
        public void IsDeletingAllowed(Guid id)
        {
            _TypePortal.IsDeletingAllowed(id);
        }

        /// <summary>
        /// Drops both references; Load and Save throw after this, and the other methods here
        /// dereference them without a check.
        /// </summary>
        public void DoDispose()
        {
            _TypePortal = null;
            _Manager = null;
        }

        // the external ressource table must be empty, Load methodes will add elements to tables
        public void Load(IBaseItemList<DynamicGraphic> DynamicTypes)
        {
            // Guards against use after DoDispose or with a null portal.
            if(_TypePortal == null)
            {
                throw new Exception("Type portal not assigned! Use SetDBAccess to set type portal");
            }
            
            // set loading flag, DynamicTypeManager exceptionally blocks all referencing elements in the portal
            _TypePortal.IsInLoadMode = true;
            // count is the number of IDs not yet processed. With three IDs it becomes 2, 1 and 0,
            // so the first two loaded items use DirectAddItem and only the last uses AddItem.
            // Because count drops even when LoadType returns null, no AddItem call happens at all
            // if the last ID fails to load.
            List<Guid> listIds = ProjectTypeIds();
            int count = listIds.Count;
            foreach(Guid id in listIds)
            {
                DynamicGraphic dynType = LoadType(id);
                --count;
                if(dynType != null)
                {
                    if(count > 0)
                    {
                        DynamicTypes.DirectAddItem(dynType);
                    }
                    else
                    {
                        DynamicTypes.AddItem(dynType);
                    }
                }
            }
            
            _TypePortal.IsInLoadMode = false;
        }

        // save DynTypes collection, remove previously loaded Types, which are no longer part of DynamicTypes
        public void Save(IBaseItemList<DynamicGraphic> DynamicTypes)
        {
            if(_TypePortal == null)
            {
                throw new Exception("Type portal not assigned! Use SetDBAccess to set type portal");
            }

            List<Guid> ProjTypeIds = ProjectTypeIds();

            // go thru DynamicTypes and remove TypeIDs (ProjTypeIds) which exist in DynamicTypes (the rest can be removed)
            foreach(DynamicGraphic DynType in DynamicTypes)
            {
                if (ProjTypeIds.Contains(DynType.ID))
                {
                    ProjTypeIds.Remove(DynType.ID);
                }
            }

            RemoveDeletedTypes(ProjTypeIds);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates or clones the stored object for a designer item. Without CloneBO, a new object
        /// of EType is created under the item's name and ID, BOSetter copies designer data into it,
        /// and UISetter copies stored data back. With CloneBO, the clone already carries its data,
        /// so only UISetter runs. The first CloneType argument is true when BOCloneParentID is
        /// empty. In both paths the designer item's TypeID is set to the stored object's ID.
        /// </summary>
        private IPictureElement CreateBOType<BOType, UIType>(eTypes EType, UIType UITypeInst, SetBOData<BOType, UIType> BOSetter, SetUIData<BOType, UIType> UISetter) where BOType : IPictureElement where UIType : DynamicGraphic
        {
            IPictureElement DBType = null;

            if(UITypeInst.CloneBO == null)
            {
                DBType = _TypePortal.CreateType(EType, UITypeInst.ItemName, UITypeInst.ID);
                BOType DBTypeTmp = (BOType)DBType;
                UITypeInst.TypeID = DBType.ID;
                BOSetter.Invoke(DBTypeTmp, UITypeInst);
                UISetter.Invoke(UITypeInst, DBTypeTmp);
            }
            else
            {
                // The cast through BOType requires CloneBO to be of the requested stored type; any
                // other object fails the cast here.
                DBType = _TypePortal.CloneType(UITypeInst.BOCloneParentID == Guid.Empty, (IPictureElement)(BOType)UITypeInst.CloneBO, UITypeInst.ItemName, UITypeInst.ID);
                BOType DBTypeTmp = (BOType)DBType;
                UITypeInst.TypeID = DBType.ID;
                UISetter.Invoke(UITypeInst, DBTypeTmp);
            }
            return DBType;
        }

        /// <summary>
        /// Works like CreateBOType, but a new object comes from the LogicCreate delegate instead of
        /// an eTypes value, and both setters also get the manager. A fresh object receives only
        /// BOSetter and a clone only UISetter, and the clone uses the CloneType overload without
        /// the parent flag.
        /// </summary>
        private IPictureElement CreateLogicStructBOType<BOType, UIType>(LogicTypeCreate LogicCreate, UIType UITypeInst, DynamicTypeManager Manager, 
                                                                       SetBODataManager<BOType,UIType> BOSetter, SetUIDataManager<BOType,UIType> UISetter )
                                                                       where BOType : IPictureElement where UIType : DynamicGraphic
        {
            IPictureElement DBType = null;

            if(UITypeInst.CloneBO == null)
            {
                DBType = LogicCreate.Invoke(UITypeInst.ItemName, UITypeInst.ID);
                BOType Type = (BOType)DBType;
                UITypeInst.TypeID = DBType.ID;
                BOSetter.Invoke(Type, UITypeInst, Manager);
            }
            else
            {
                DBType = _TypePortal.CloneType((IPictureElement)(BOType)UITypeInst.CloneBO, UITypeInst.ItemName, UITypeInst.ID);
                BOType Type = (BOType)DBType;
                UITypeInst.TypeID = DBType.ID;
                UISetter.Invoke(UITypeInst, Type, Manager);
            }
            
            return DBType;
        }

        /// <summary>
        /// The incoming DBType is ignored. The lambda creates an eTypes.Group object under the
        /// item's name and ID, and setGroupData serves as both setter roles through its overloads.
        /// </summary>
        private IPictureElement DynamicGroupCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            return CreateLogicStructBOType<IStructure, DesignerModel.Group.GroupSet>((Name, ID) => _TypePortal.CreateType(eTypes.Group, Name, ID),
                (DesignerModel.Group.GroupSet)DynamicType, _Manager, setGroupData, setGroupData);
        }
        
        /// <summary>
        /// Registers the creator for each designer type in UIMap and for each stored type in BOMap.
        /// A designer type missing from UIMap makes SaveItem return Guid.Empty without creating
        /// anything. Text, Digit and Label on the designer side correspond to several display kinds
        /// on the stored side.
        /// </summary>
        private void setUIMap()
        {
            UIMap.Add(DynamicGraphic.DynamicType.Symbol, DynamicSymbolCreate);
            UIMap.Add(DynamicGraphic.DynamicType.SlideIn, DynamicSlideInCreate);
            UIMap.Add(DynamicGraphic.DynamicType.Panel, PanelCreate);
            UIMap.Add(DynamicGraphic.DynamicType.Text, DynamicTextCreate);
            UIMap.Add(DynamicGraphic.DynamicType.Digit, DynamicDigitCreate);
            UIMap.Add(DynamicGraphic.DynamicType.Label, DynamicLabelCreate);
            UIMap.Add(DynamicGraphic.DynamicType.Bar, DynamicBarCreate);
            UIMap.Add(DynamicGraphic.DynamicType.CheckBox, DynamicCheckBoxCreate);
            UIMap.Add(DynamicGraphic.DynamicType.RadioButton, DynamicRadioButtonCreate);
            UIMap.Add(DynamicGraphic.DynamicType.ComboBox, DynamicComboBoxCreate);
            UIMap.Add(DynamicGraphic.DynamicType.Slider, DynamicSliderCreate);
            UIMap.Add(DynamicGraphic.DynamicType.Group, DynamicGroupCreate);
            UIMap.Add(DynamicGraphic.DynamicType.ButtonKey, DynamicButtonKeyCreate);
            UIMap.Add(DynamicGraphic.DynamicType.SlideSwitch, DynamicSlideSwitchCreate);
            UIMap.Add(DynamicGraphic.DynamicType.DataGrid, DynamicDataGridCreate);
            UIMap.Add(DynamicGraphic.DynamicType.Chart, DynamicChartCreate);
            UIMap.Add(DynamicGraphic.DynamicType.ReportViewer, DynamicReportViewerCreate);
            UIMap.Add(DynamicGraphic.DynamicType.WebBrowser, DynamicWebBrowserCreate);
            UIMap.Add(DynamicGraphic.DynamicType.Container, DynamicContainerCreate);
            UIMap.Add(DynamicGraphic.DynamicType.PictureArea, DynamicPictureAreaCreate);
            UIMap.Add(DynamicGraphic.DynamicType.LayoutVariant, DynamicLayoutVariantCreate);
            UIMap.Add(DynamicGraphic.DynamicType.Wizard, DynamicWizardCreate);
            UIMap.Add(DynamicGraphic.DynamicType.HelpControl, DynamicHelpControlCreate);
            UIMap.Add(DynamicGraphic.DynamicType.Barcode, DynamicBarcodeCreate);
            UIMap.Add(DynamicGraphic.DynamicType.QRCode, DynamicQRCodeCreate);
            UIMap.Add(DynamicGraphic.DynamicType.PieChart, DynamicPieChartCreate);
            UIMap.Add(DynamicGraphic.DynamicType.ImageView, DynamicImageViewCreate);
            UIMap.Add(DynamicGraphic.DynamicType.CustomControl, DynamicCustomControlCreate);
            UIMap.Add(DynamicGraphic.DynamicType.TreeControl, DynamicTreeControlCreate);

            BOMap.Add(eTypes.Symbol, CreateSymbolFromBO);
            BOMap.Add(eTypes.SlideIn, CreateSlideInFromBO);
            BOMap.Add(eTypes.Panel, CreatePanelFromBO);
            BOMap.Add(eTypes.TagStringDisplay, TagStringDisplayCreate);
            BOMap.Add(eTypes.ConstStringDisplay, ConstStringDisplayCreate);
            BOMap.Add(eTypes.TagBoolDisplay, TagBoolDisplayCreate);
            BOMap.Add(eTypes.TagNumericDisplay, TagNumericDisplayCreate);
            BOMap.Add(eTypes.TagLabelDisplay, TagLabelDisplayCreate);
            BOMap.Add(eTypes.Bar, BarCreate);
            BOMap.Add(eTypes.CheckBox, CheckBoxCreate);
            BOMap.Add(eTypes.RadioButton, RadioButtonCreate);
            BOMap.Add(eTypes.ComboBox, ComboBoxCreate);
            BOMap.Add(eTypes.Slider, SliderCreate);
            BOMap.Add(eTypes.Group, GroupCreate);
            BOMap.Add(eTypes.ButtonKey, ButtonKeyCreate);
            BOMap.Add(eTypes.SlideSwitch, SlideSwitchCreate);
            BOMap.Add(eTypes.DataGrid, DataGridCreate);
            BOMap.Add(eTypes.ReportViewer, ReportViewerCreate);
            BOMap.Add(eTypes.Chart, ChartCreate);
            BOMap.Add(eTypes.WebBrowser, WebBrowserCreate);
            BOMap.Add(eTypes.Container, ContainerCreate);
            BOMap.Add(eTypes.LayoutVariant, LayoutVariantCreate);
            BOMap.Add(eTypes.PictureArea, PictureAreaCreate);
            BOMap.Add(eTypes.Wizard, WizardCreate);
            BOMap.Add(eTypes.HelpControl, HelpControlCreate);
            BOMap.Add(eTypes.Barcode, BarcodeCreate);
            BOMap.Add(eTypes.QRCode, QRCodeCreate);
            BOMap.Add(eTypes.PieChart, PieChartCreate);
            BOMap.Add(eTypes.ImageView, ImageViewCreate);
            BOMap.Add(eTypes.CustomControl, CustomControlCreate);
            BOMap.Add(eTypes.TreeControl, TreeControlCreate);
        }

        // create BO item from UI type and set BO reference in UI type

        public BOFactoryMap BOMap = new BOFactoryMap();

        /// <summary>
        /// The stored object is looked up by the designer item's ID. If it exists, only its name is
        /// updated and the current connector is kept. Otherwise the registered creator builds it,
        /// with DBType still null at that point, and a new connector is attached. The TypeID
        /// argument is not read.
        /// </summary>
        public Guid SaveItem(DynamicGraphic DynamicType, Guid TypeID)
        {
            IPictureElement DBType = _TypePortal.Get(DynamicType.ID);

            if(DBType != null)
            {
                DBType.Name = DynamicType.ItemName;
            }
            else
            {
                CreateBOFromUI CreateBOFromUIEntry;
                if(UIMap.TryGetValue(DynamicType.DynType, out CreateBOFromUIEntry))
                {
                    DBType = CreateBOFromUIEntry(DynamicType, DBType);
                }
                else
                {
                    // No creator is registered for this designer type, so no stored object or
                    // connector is made, and the caller sees Guid.Empty instead of an ID.
                    return Guid.Empty;
                }

                TypeConnector CtrlConnector = null;
                // Collections other than layout variants need the structure connector, which
                // requires the created object to be an IStrctBase. Layout variants and single
                // items get a plain TypeConnector.
                if (DynamicType.IsCollection && !(DynamicType.IsLayoutVariant))
                {
                    CtrlConnector = new StructTypeConnector((IStrctBase)DBType, DBType, DynamicType, _Manager, false);
                }
                else // normal symbol or layout variant
                {
                    CtrlConnector = new TypeConnector(DBType, DynamicType, _Manager);
                }
                DynamicType.Connector = CtrlConnector;
            }

            // On a fresh create this equals the ID that was passed to CreateType, so the designer
            // item and the stored object share one ID.
            return DynamicType.ID;
        }

        public Guid UpdateItem(DynamicGraphic Old, DynamicGraphic New)
        {
            // As SymbolPersist does: the new type takes over the old ID and stored object and gets a
            // fresh connector to it.
            IPictureElement DBType = _TypePortal.Get(Old.ID);
            // The ID is copied before the fallback so that SaveItem looks up, and if needed
            // creates, the stored object under the old item's ID.
            New.ID = Old.ID;
            if (DBType == null)
                return SaveItem(New, Guid.Empty);
            // An existing object is renamed but otherwise kept; only the connector is rebuilt,
            // with the same structure-or-plain choice as SaveItem.
            DBType.Name = New.ItemName;
            if (New.IsCollection && !(New.IsLayoutVariant))
                New.Connector = new StructTypeConnector((IStrctBase)DBType, DBType, New, _Manager, false);
            else
                New.Connector = new TypeConnector(DBType, New, _Manager);
            return New.ID;
        }

        /// <summary>
        /// The incoming DBType is overwritten. Only a freshly created key has its Input and
        /// FunctionUp marked dynamic; a clone keeps the flags copied from its source.
        /// </summary>
        private IPictureElement DynamicButtonKeyCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IButtonKey, ButtonKey>(eTypes.ButtonKey, (ButtonKey)DynamicType, setButtonKeyData, setButtonKeyData);
            if(DynamicType.CloneBO == null)
            {
                ((IButtonKey)DBType).Input.IsDynamic = true;
                ((IButtonKey)DBType).FunctionUp.IsDynamic = true;
            }
            return DBType;
        }

        /// <summary>
        /// As with the other input controls, only a freshly created slide switch gets a dynamic
        /// Input; clones keep their source's setting.
        /// </summary>
        private IPictureElement DynamicSlideSwitchCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<ISlideSwitch, SlideSwitch>(eTypes.SlideSwitch, (SlideSwitch)DynamicType, setSlideSwitchData, setSlideSwitchData);
            if(DynamicType.CloneBO == null)
            {
                ((ISlideSwitch)DBType).Input.IsDynamic = true;
            }
            return DBType;
        }

        /// <summary>
        /// Maps the designer slider through the track-bar setters, and marks Input dynamic only on
        /// a new object.
        /// </summary>
        private IPictureElement DynamicSliderCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<ISlider, DynamicSlider>(eTypes.Slider, (DynamicSlider)DynamicType, setTrackBarData, setTrackBarData);
            if(DynamicType.CloneBO == null)
            {
                ((ISlider)DBType).Input.IsDynamic = true;
            }
            return DBType;
        }

        /// <summary>
        /// Marks the grid properties dynamic only on a new object, leaving a clone's copied setting
        /// unchanged.
        /// </summary>
        private IPictureElement DynamicDataGridCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IDataGrid, DynamicDataGrid>(eTypes.DataGrid, (DynamicDataGrid)DynamicType, setDataGridData, setDataGridData);
            if(DynamicType.CloneBO == null)
            {
                ((IDataGrid)DBType).GridProperties.IsDynamic = true;
            }
            return DBType;
        }

        /// <summary>
        /// Report viewers need no flag changes after creation, so this only passes the factory
        /// result back.
        /// </summary>
        private IPictureElement DynamicReportViewerCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IReportViewer, DynamicReportViewer>(eTypes.ReportViewer, (DynamicReportViewer)DynamicType, setReportViewerData, setReportViewerData);
            return DBType;
        }

        /// <summary>
        /// Returns the created or cloned chart object unchanged.
        /// </summary>
        private IPictureElement DynamicChartCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IChart, DynamicChart>(eTypes.Chart, (DynamicChart)DynamicType, setDynamicChartData, setDynamicChartData);
            return DBType;
        }
        
        /// <summary>
        /// Returns the created or cloned browser object unchanged.
        /// </summary>
        private IPictureElement DynamicWebBrowserCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IWebBrowser, DynamicWebBrowser>(eTypes.WebBrowser, (DynamicWebBrowser)DynamicType, setDynamicWebBrowserData, setDynamicWebBrowserData);
            return DBType;
        }

        /// <summary>
        /// Returns the created or cloned wizard object unchanged.
        /// </summary>
        private IPictureElement DynamicWizardCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IWizard, DynWizard>(eTypes.Wizard, (DynWizard)DynamicType, setDynamicWizardData, setDynamicWizardData);
            return DBType;
        }

        /// <summary>
        /// Returns the created or cloned help-control object unchanged; no extra flags are set for
        /// either path.
        /// </summary>
        private IPictureElement DynamicHelpControlCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IHelpControl, DynHelpControl>(eTypes.HelpControl, (DynHelpControl)DynamicType, setDynamicHelpControlData, setDynamicHelpControlData);
            return DBType;
        }

        #endregion
    }
}
