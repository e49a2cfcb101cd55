/*
 * Moves picture items in both directions between the designer's picture model and the layers
 * stored in a picture view, mainly the static layer at index 0. Loading walks a layer's entries
 * and picks a creator by each referenced element's type: the control map first, then the dynamic
 * map, and static symbols otherwise. The creator builds the designer item, and a
 * PictureItemConnector ties that item to its entry. Adding and saving go the other way: each
 * designer item gets a new or cloned instance business object, its size is copied through a size
 * map, and an InstEntry is added to layer 0. Groups are handed to a PictureGroupPersist built in
 * the constructor, and containers are listed in the default layout variant. Two clone fields carry
 * state between paired calls: GetCloneOfToReplaceItem before SetPropertiesOfReplaceItem, and
 * SaveAOInstClone before SetAOCloneProperties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Language;
using GALVONIX.Common.BusinessObjects.ReferenceList;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.DynControl;
using GALVONIX.DesignerModel.GALVONIXControls;
using GALVONIX.DesignerModel.Group;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.PictureDesign.BusinessObjects.Ressources;
using GALVONIX.ProjectData.LogicLayer;
using Layer = GALVONIX.PictureDesign.BusinessObjects.Layer.Layer;
using TypePortal = GALVONIX.PictureDesign.BusinessObjects.PictureElement.TypePortal;
using InstancePortal = GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal;
using ISymbol = GALVONIX.PictureDesign.BusinessObjects.Interfaces.ISymbol;

namespace GALVONIX.DesignerControler.Persistance
{
    /// <summary>
    /// Simply save/load layer data, including groups and instances
    /// </summary>
    internal class PictureLayerPersist
    {
        #region member

        /// <summary>
        /// Signature of the per-type builders stored in the two factory maps; each receives an
        /// InstEntry and returns the designer item made from that entry's referenced instance.
        /// </summary>
        private delegate PictureItem CreateEntry(InstEntry Entry);

        /// <summary>
        /// Signature returned by GetElementCreator. It takes the wider EntryBase so
        /// CreateStaticItem, CreateDynamicItem and CreateControlItem fit one delegate type; the
        /// last two cast to InstEntry inside CreateFactoryMapEntry.
        /// </summary>
        private delegate PictureItem CreateItem(EntryBase Entry);

        /// <summary>
        /// Signature of the size copiers in AllSizeMap, which push a designer item's size onto its
        /// instance business object while an entry is being created.
        /// </summary>
        private delegate void SetSize(DynamicGraphic Item, IPictureElement Instance);

        /// <summary>
        /// Group helper created in the constructor from the same instance portal. Besides building
        /// and deleting groups, it supplies the project symbol manager used by the symbol, slide-in
        /// and static item builders.
        /// </summary>
        private PictureGroupPersist _Group = null;
        /// <summary>
        /// Language portal fetched from the portal register in the constructor and released in
        /// DoDispose.
        /// </summary>
        private Common.BusinessObjects.Language.Portal _Language = null;
        /// <summary>
        /// Portal that creates, clones, fetches and deletes instance business objects; every add,
        /// delete, replace and clone path in this class goes through it.
        /// </summary>
        private InstancePortal _ItemPortal = null;
        /// <summary>
        /// Supplies the default types from which new static symbol and panel instances are created
        /// when items are added.
        /// </summary>
        private PictureDesign.BusinessObjects.PictureElement.TypePortal _ItemTypePortal = null;
        /// <summary>
        /// Resolves symbol IDs to symbol objects, used to tell default symbols from project symbols
        /// and to set a new static instance's symbol reference.
        /// </summary>
        private PictureDesign.BusinessObjects.Symbol.Portal _SymbolPortal = null;

        /// <summary>
        /// Builders for display elements: bars, tag and text displays, dynamic symbols and
        /// slide-ins. Filled by CreateFactoryMaps and consulted only after CtrlFactoryMap.
        /// </summary>
        private FactoryMap DynFactoryMap = null;
        /// <summary>
        /// Builders for control elements. GetElementCreator checks this map first, so a type listed
        /// in both maps would be built as a control.
        /// </summary>
        private FactoryMap CtrlFactoryMap = null;
        /// <summary>
        /// Size copiers keyed by element type. CreateDynamicItem leaves any type missing here
        /// unchanged, because TryGetValue simply fails.
        /// </summary>
        private SizeMap AllSizeMap = null;

        /// <summary>
        /// Set to one; the picture-view load, save, add and delete paths all work on the layer at
        /// StaticLayerIndex.
        /// </summary>
        public const int LayerCount = 1;
        /// <summary>
        /// Position of the static layer in PictureView.InstanceElements. StaticLayer reads this
        /// index and CreateStaticLayer only appends, so the static layer must be the first layer a
        /// view receives.
        /// </summary>
        public const int StaticLayerIndex = 0;

        #endregion member

        #region proptery

        /// <summary>
        /// Gives other persistence code the same group helper, and with it the same symbol manager
        /// and instance portal, that this class uses.
        /// </summary>
        internal PictureGroupPersist Group
        {
            get { return _Group; }
        }

        #endregion proptery

        #region factory maps

        /// <summary>
        /// Names the type-to-builder dictionary; it adds nothing beyond an empty constructor.
        /// </summary>
        private class FactoryMap : Dictionary<eTypes, CreateEntry>
        {
            public FactoryMap()
            {
            }
        }

        /// <summary>
        /// Names the type-to-size-copier dictionary; like FactoryMap it adds only an empty
        /// constructor.
        /// </summary>
        private class SizeMap : Dictionary<eTypes, SetSize>
        {
            public SizeMap()
            {
            }
        }

        #endregion factory maps

        #region construction / destroy

        // methods
        public PictureLayerPersist(IPortalRegister PortalAccess)
        {
            // All four portals come from the one register passed in. _Group must exist before any
            // load or add, because SymbolEntry, SlideInEntry, GroupEntry and both CreateStaticItem
            // overloads call into it.
            _Language = PortalAccess.GetPortal<Common.BusinessObjects.Language.Portal>();
            _ItemPortal = PortalAccess.GetPortal<InstancePortal>();
            _ItemTypePortal = PortalAccess.GetPortal<TypePortal>();
            _SymbolPortal = PortalAccess.GetPortal<PictureDesign.BusinessObjects.Symbol.Portal>();

            _Group = new PictureGroupPersist(_ItemPortal);

            // Builds the three lookup maps once per instance; GetElementCreator,
            // CreateFactoryMapEntry and CreateDynamicItem all rely on them being filled.
            CreateFactoryMaps();
        }

        /// <summary>
        /// Do Disposing before releasing this instance
        /// </summary>
        public void DoDispose()
        {
            // Releases the group helper and drops the portal references while the factory maps
            // stay. Any later call that reaches a portal field would dereference null, so this
            // must be the last call on the instance.
            _Group.DoDispoase();
            _Language = null;
            _ItemPortal = null;
            _ItemTypePortal = null;
            _SymbolPortal = null;
        }

        #endregion construction / destroy

        #region read/write functions

        /// <summary>
        /// Get the static layer of a given picture view.
        /// </summary>
        /// <param name="PictureView"></param>
        /// <returns></returns>
        internal static Layer StaticLayer(IPictureView PictureView)
        {
            // Reads the first element of InstanceElements as a Layer with no count check, so
            // callers such as LoadLayerItems and SaveLayerItems test Count first. An element that
            // is not a Layer yields null, which SetDefaultLayoutVariant and
            // AddContainerToDefaultLayout guard against.
            return PictureView.InstanceElements[StaticLayerIndex] as Layer;
        }

        /// <summary>
        /// Get the picture layer of atgiebne picture View and layer index.
        /// If layer is not existant it will be created.
        /// </summary>
        /// <param name="layerIndex">the layer index</param>
        /// <param name="PictureView">the picture view to assign the layer</param>
        /// <returns>a new created layer</returns>
        public static Layer PictureLayer(int layerIndex, IPictureView PictureView)
        {
            // layerIndex counts from the static layer at 0, as StaticLayer reads it. The layer is
            // created only when the count does not reach the index.
            if (PictureView.InstanceElements.Count <= layerIndex)
            {
                // The new layer's name comes from the designer's layer list for that index. Only
                // one layer is appended per call, so the index is reached only when the count
                // equals layerIndex, for example count 1 and index 1.
                CreatePictureLayer(DesignerModel.Layer.Instance.GetName(layerIndex), PictureView);
            }
            Layer layer = PictureView.InstanceElements[layerIndex] as Layer;
            // The layer name is registered with the designer's layer list on every call, not only
            // when the layer has just been created.
            DesignerModel.Layer.Instance.AddPictureLayer(layerIndex, layer.Name);
            return layer;
        }

        /// <summary> creates an empty static layer if there is no static layer. Then all the items
        /// on the layer are created and added to the picture.
        /// </summary>
        /// <param name="PictureView">the picturview with the data</param>
        /// <param name="Picture">the picture object to add the items, if any</param>
        public void LoadLayerItems(IPictureView PictureView, DesignerModel.Picture Picture)
        {
            // When any layer exists, the entries of layer 0 become designer items in Picture. An
            // empty view only gets a new static layer, so Picture receives nothing.
            if (PictureView.InstanceElements.Count > 0) // we have a static layer
            {
                AddLayerItemToPicture(Picture, StaticLayer(PictureView)); // load the items
            }
            else // no layer, so create
            {
                // create static layer
                CreateStaticLayer(PictureView);
            }
        }

        /// <summary>
        /// Acts only for views that hold a container and have a static layer without any layout
        /// variant. It first creates the default variant item, then lists the layer's containers in
        /// that variant.
        /// </summary>
        public void SetDefaultLayoutVariant(IPictureView PictureView, DesignerModel.Picture forUpdate)
        {
            if (PictureView.ContainsContainer())
            {
                Layer controlLayer = StaticLayer(PictureView);
                if ((controlLayer != null) && (!controlLayer.ContainsVariant()))
                {
                    DoSetDefaultVariant(PictureView, forUpdate, controlLayer);
                    AddContainersToDefault(forUpdate, controlLayer);
                }
            }
        }

        /// <summary>
        /// Ensures a shared default layout-variant type exists in DynamicTypeManager, then clones
        /// it, names and identifies the clone, and adds it to the picture through PictureManager.
        /// </summary>
        private void DoSetDefaultVariant(IPictureView PictureView, DesignerModel.Picture forUpdate, Layer controlLayer)
        {
            // if we have not yet got a default layout, add it
            DynamicGraphic defLayout = DynamicTypeManager.Instance.GetItemOrNull(DefaultIDs.Type_DefLayoutVariant);
            if (defLayout == null)
            {
                // The template type is created and registered only once, under the fixed
                // DefaultIDs.Type_DefLayoutVariant ID and at the origin point.
                defLayout = DynLayoutVariant.CreateNew("DefaultLayout", DefaultIDs.Type_DefLayoutVariant, new Point());
                DynamicTypeManager.Instance.AddItem(defLayout);
            }
            var newItem = defLayout.Clone();
            // Type views name the clone "DefaultLayoutType" and keep the template's ID; instance
            // views get "DefaultLayoutInst" and a derived ID.
            if (PictureView.IsType)
            { newItem.ItemName = "DefaultLayoutType"; }
            else
            {
                // The derived ID joins the first 24 characters of a fresh GUID string with the
                // rest of the default variant's string. In the default 36-character form,
                // 8+1+4+1+4+1+4+1 = 24 characters run through the fourth hyphen, so the result is
                // a valid GUID whose final 12-digit group equals the default variant's final
                // group.
                newItem.ItemName = "DefaultLayoutInst";
                // generate new instance and mark it as user defined
                newItem.ID = new Guid(
                  Guid.NewGuid().ToString().Substring(0, 24) + DefaultIDs.Type_DefLayoutVariant.ToString().Substring(24));
            }
            // The clone always inherits the template's parent. The template keeps that parent only
            // when it is connected to an instance element; with no connector, or a connection to a
            // type, it is detached once its parent has been copied.
            if (defLayout.CollectionItemParent != null)
            {
                // make sure we do not crate wrong instance if former layout was property of instance
                newItem.CollectionItemParent = defLayout.CollectionItemParent;
                if ((defLayout.Connector == null || ((IPictureElement)defLayout.Connector.ConnectedBO).IsType))
                { defLayout.CollectionItemParent = null; }
            }
            PictureManager.Instance.AddItem(forUpdate, newItem);
        }

        /// <summary>
        /// Changes something only when the layer holds exactly one variant; with none or several
        /// variants it returns without effect.
        /// </summary>
        private void AddContainersToDefault(DesignerModel.Picture forUpdate, Layer controlLayer)
        {
            // add the conatiners directly to the layout variant list
            List<ILayoutVariant> variants = controlLayer.GetVariants();
            if (variants.Count == 1)
            {
                ILayoutVariant variant = variants[0];
                // v is the designer item of that variant, found in the picture by the same ID. It
                // receives each container ID as well, so the designer list and the business list
                // grow together.
                DynLayoutVariant v = forUpdate.GetItem(variant.ID) as DynLayoutVariant;
                IContainer container = null;
                for (int i = 0; i < controlLayer.Count; i++)
                {
                    InstEntry instEntry = controlLayer[i] as InstEntry;
                    // Entries that are not InstEntry, and elements of any type other than
                    // Container, are passed over.
                    if (instEntry != null && ((IPictureElement)instEntry.ReferencedElement).EnumType == PictureDesign.BusinessObjects.PictureElement.eTypes.Container)
                    {
                        container = instEntry.ReferencedElement as IContainer;
                        // A container already in the list is not added again, so repeated calls
                        // create no duplicates. The list value is read, extended and assigned back
                        // so the property's setter sees the change.
                        if ((container != null)
                           && (!variant.LayoutDisplay.ContainerList.Value.Contains(container.ID)))
                        {
                            var l = variant.LayoutDisplay.ContainerList.Value;
                            l.AddElement(container.GetReferenceObject(), variant);
                            v.Containers.Add(container.ID);
                            variant.LayoutDisplay.ContainerList.Value = l;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each EntryBase in the layer, the creator chosen by element type builds the designer
        /// item. A null result is skipped and gets no connector; CreateStaticItem returns null, for
        /// example, when the element is not a static symbol.
        /// </summary>
        private void AddLayerItemToPicture(DesignerModel.Picture picture, Layer layer)
        {
            for (int i = 0; i < layer.Count; i++)
            {
                EntryBase instEntry = layer[i] as EntryBase;
                if (instEntry != null)
                {
                    var Item = GetElementCreator(instEntry)(instEntry);
                    if (Item != null)
                    {
                        picture.AddItem(Item);
                        // now connect our Persist Element
                        PictureItemConnector con = new PictureItemConnector(instEntry, Item);
                        Item.Connector = con;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the entry's element type to the edit action the designer offers. Text-type displays
        /// pass their MultiLine value so single-line and multi-line texts can get different
        /// actions, and any type not listed falls back to EditProps.
        /// </summary>
        internal DesignerModel.PictureItem.ItemAction GetPictureItemAction(EntryBase entry)
        {
            switch (entry.ReferenceElement.EnumType)
            {
                case eTypes.StaticSymbol:
                    return StaticSymbol.GetItemAction();

                case eTypes.DynamicSymbol:
                    return DynamicSymbol.GetItemAction();

                case eTypes.SlideIn:
                    return DynamicSlideIn.GetItemAction();

                case eTypes.ImageView:
                    return DynamicImage.GetItemAction();

                case eTypes.Bar:
                    return DynamicBar.GetItemAction();

                case eTypes.TagBoolDisplay:
                    return DynamicText.GetItemAction((entry.ReferenceElement as ITagBoolDisplay).Object.MultiLine.Value);

                case eTypes.TagNumericDisplay:
                    return DynamicText.GetItemAction((entry.ReferenceElement as ITagNumericDisplay).Object.MultiLine.Value);

                case eTypes.TagStringDisplay:
                    return DynamicText.GetItemAction((entry.ReferenceElement as ITagStringDisplay).Object.MultiLine.Value);

                case eTypes.ConstStringDisplay:
                    return DynamicText.GetItemAction((entry.ReferenceElement as IConstStringDisplay).Object.MultiLine.Value);

                case eTypes.TagLabelDisplay:
                    return DynamicText.GetItemAction((entry.ReferenceElement as ITagLabelDisplay).Object.MultiLine.Value);

                case eTypes.SlideSwitch:
                    return SlideSwitch.GetItemAction();

                case eTypes.ButtonKey:
                    return DesignerModel.ButtonKey.ButtonKey.GetItemAction();

                case eTypes.CheckBox:
                case eTypes.ComboBox:
                case eTypes.Slider:
                    return DynamicBaseButton.GetItemAction();//we share the first part of the item action in function GetEntryData from the dynamic base button class

                // Containers and picture areas reuse the layout variant's action.
                case eTypes.Container:
                case eTypes.LayoutVariant:
                case eTypes.PictureArea:
                    return DynLayoutVariant.GetItemAction();

                case eTypes.Group:
                    return GroupSet.GetItemAction();

                // These data-display controls all share the common control base action;
                // CustomControl, further down, gets the same one.
                case eTypes.DataGrid:
                case eTypes.ReportViewer:
                case eTypes.Chart:
                case eTypes.WebBrowser:
                case eTypes.QRCode:
                case eTypes.PieChart:
                case eTypes.TreeControl:
                    return DynControlBase.GetItemAction();

                case eTypes.Wizard:
                    return DynWizard.GetItemAction();

                case eTypes.HelpControl:
                    return DynHelpControl.GetItemAction();

                case eTypes.CustomControl:
                    return DynControlBase.GetItemAction();

                default:
                    return DesignerModel.PictureItem.ItemAction.EditProps;
            };
        }

        /// <summary>
        /// Checks the control map, then the dynamic map. Any type found in neither, StaticSymbol
        /// included, goes to CreateStaticItem.
        /// </summary>
        private CreateItem GetElementCreator(EntryBase entry)
        {
            if (CtrlFactoryMap.ContainsKey(entry.ReferenceElement.EnumType))
                return CreateControlItem;
            if (DynFactoryMap.ContainsKey(entry.ReferenceElement.EnumType))
                return CreateDynamicItem;
            return CreateStaticItem;
        }

        /// <summary>
        /// Builds a static designer item from a static symbol instance. Its graphic is the graphic
        /// of the group helper's item for the referenced symbol ID.
        /// </summary>
        private DesignerModel.StaticSymbol CreateStaticItem(EntryBase entry)
        {
            // The entry is cast to InstEntry. An element that is not a static symbol returns null
            // so the caller skips it.
            IStaticSymbol symbol = (entry as InstEntry).ReferenceElement as IStaticSymbol;
            if (symbol == null)
            { return null; }

            StaticSymbol item = null;
            // Mantis 17973 -> add data as text if needed
            VisuSymbolEx symbolGraphic = (_Group.GetStaticSymbol(symbol.Symbol.ID) as PictureItem).Graphic;
            // A symbol graphic marked as text yields a StaticText item and any other graphic
            // yields a StaticSymbol. Both then receive the same rotation, scaling, graphic and
            // layer index.
            if (symbolGraphic.IsTextItem)
            {
                item = StaticText.CreateNew(symbol.Name, symbol.ID, entry.Position);
            }
            else
            {
                item = StaticSymbol.CreateNew(symbol.Name, symbol.ID, entry.Position);
            }
            // general item data
            item.Rotation = entry.Rotation;
            item.ScalingX = entry.Scaling.X;
            item.ScalingY = entry.Scaling.Y;
            // static item data
            // set the graphics from the symbol manager
            item.Graphic = symbolGraphic;
            item.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return item;
        }

        /// <summary>
        /// Reached from GetElementCreator only when the element type is in DynFactoryMap.
        /// </summary>
        private PictureItem CreateDynamicItem(EntryBase bentry)
        {
            return CreateFactoryMapEntry(bentry, DynFactoryMap, "Wrong instance found in dynamic layer Type <{0}> unknown");
        }

        /// <summary>
        /// Casts to InstEntry and looks up the builder by element type. An unknown type returns
        /// null, which AddLayerItemToPicture skips.
        /// </summary>
        private PictureItem CreateFactoryMapEntry(EntryBase bentry, FactoryMap Factory, string MessageFrm)
        {
            var entry = (InstEntry)bentry;
            CreateEntry creator;
            if (Factory.TryGetValue(entry.ReferenceElement.EnumType, out creator))
                return creator(entry);
            return null;
        }

        /// <summary>
        /// The maps are keyed by the element type enum, and Dictionary.Add throws on a duplicate
        /// key, so each type may appear only once per map. Every type in the two factory maps
        /// except Panel and Group has a size entry: panels set their size in CreatePanelItem, and
        /// groups are added through the group helper.
        /// </summary>
        private void CreateFactoryMaps()
        {
            DynFactoryMap = new FactoryMap();
            DynFactoryMap.Add(eTypes.Bar, BarEntry);
            DynFactoryMap.Add(eTypes.TagNumericDisplay, TagNumericDisplayEntry);
            DynFactoryMap.Add(eTypes.TagBoolDisplay, TagBoolDisplayEntry);
            DynFactoryMap.Add(eTypes.ConstStringDisplay, ConstStringDisplayEntry);
            DynFactoryMap.Add(eTypes.TagStringDisplay, TagStringDisplayEntry);
            DynFactoryMap.Add(eTypes.TagLabelDisplay, TagLabelDisplayEntry);
            DynFactoryMap.Add(eTypes.DynamicSymbol, SymbolEntry);
            DynFactoryMap.Add(eTypes.SlideIn, SlideInEntry);

            CtrlFactoryMap = new FactoryMap();
            CtrlFactoryMap.Add(eTypes.CheckBox, CheckBoxEntry);
            CtrlFactoryMap.Add(eTypes.RadioButton, RadioButtonEntry);
            CtrlFactoryMap.Add(eTypes.ComboBox, ComboBoxEntry);
            CtrlFactoryMap.Add(eTypes.Slider, SliderEntry);
            CtrlFactoryMap.Add(eTypes.ButtonKey, ButtonKeyEntry);
            CtrlFactoryMap.Add(eTypes.SlideSwitch, SlideSwitchEntry);
            CtrlFactoryMap.Add(eTypes.Panel, PanelEntry);
            CtrlFactoryMap.Add(eTypes.Group, GroupEntry);
            CtrlFactoryMap.Add(eTypes.DataGrid, DataGridEntry);
            CtrlFactoryMap.Add(eTypes.Chart, ChartEntry);
            CtrlFactoryMap.Add(eTypes.ReportViewer, ReportViewerEntry);
            CtrlFactoryMap.Add(eTypes.WebBrowser, WebBrowserEntry);
            CtrlFactoryMap.Add(eTypes.Container, ContainerEntry);
            CtrlFactoryMap.Add(eTypes.LayoutVariant, LayoutVariantEntry);
            CtrlFactoryMap.Add(eTypes.PictureArea, PictureAreaEntry);
            CtrlFactoryMap.Add(eTypes.Wizard, WizardEntry);
            CtrlFactoryMap.Add(eTypes.HelpControl, HelpControlEntry);
            CtrlFactoryMap.Add(eTypes.PieChart, PieChartEntry);
            CtrlFactoryMap.Add(eTypes.ImageView, ImageViewEntry);
            CtrlFactoryMap.Add(eTypes.Barcode, BarcodeEntry);
            CtrlFactoryMap.Add(eTypes.QRCode, QRCodeEntry);
            CtrlFactoryMap.Add(eTypes.CustomControl, CustomControlEntry);
            CtrlFactoryMap.Add(eTypes.TreeControl, TreeControlEntry);

            // NoSize entries leave the business object's size as it is. PictureArea reuses
            // ContainerSize, which works through the shared IContainerBase interface.
            AllSizeMap = new SizeMap();
            AllSizeMap.Add(eTypes.DynamicSymbol, NoSize);
            AllSizeMap.Add(eTypes.SlideIn, NoSize);
            AllSizeMap.Add(eTypes.Bar, BarSize);
            AllSizeMap.Add(eTypes.ConstStringDisplay, ConstStringDisplaySize);
            AllSizeMap.Add(eTypes.TagStringDisplay, TagStringDisplaySize);
            AllSizeMap.Add(eTypes.TagNumericDisplay, NoSize);
            AllSizeMap.Add(eTypes.TagBoolDisplay, NoSize);
            AllSizeMap.Add(eTypes.TagLabelDisplay, NoSize);
            AllSizeMap.Add(eTypes.CheckBox, CheckBoxSize);
            AllSizeMap.Add(eTypes.RadioButton, RadioButtonSize);
            AllSizeMap.Add(eTypes.ComboBox, ComboBoxSize);
            AllSizeMap.Add(eTypes.Slider, SliderSize);
            AllSizeMap.Add(eTypes.ButtonKey, ButtonKeySize);
            AllSizeMap.Add(eTypes.SlideSwitch, SlideSwitchSize);
            AllSizeMap.Add(eTypes.DataGrid, DataGridSize);
            AllSizeMap.Add(eTypes.ReportViewer, ReportViewerSize);
            AllSizeMap.Add(eTypes.Chart, ChartSize);
            AllSizeMap.Add(eTypes.WebBrowser, WebBrowserSize);
            AllSizeMap.Add(eTypes.Container, ContainerSize);
            AllSizeMap.Add(eTypes.LayoutVariant, LayoutVariantSize);
            AllSizeMap.Add(eTypes.PictureArea, ContainerSize);
            AllSizeMap.Add(eTypes.Wizard, WizardSize);
            AllSizeMap.Add(eTypes.HelpControl, HelpControlSize);
            AllSizeMap.Add(eTypes.PieChart, PieChartSize);
            AllSizeMap.Add(eTypes.ImageView, NoSize);
            AllSizeMap.Add(eTypes.QRCode, QRCodeSize);
            AllSizeMap.Add(eTypes.Barcode, BarcodeSize);
            AllSizeMap.Add(eTypes.CustomControl, CustomControlSize);
            AllSizeMap.Add(eTypes.TreeControl, TreeControlSize);
        }

        /// <summary>
        /// Each builder follows the same steps. It casts the referenced element, creates the
        /// designer item at the entry position with the element's name and ID, and copies
        /// type-specific data through TypePersist. SetEntryData then applies the type ID, rotation,
        /// scaling and layer.
        /// </summary>
        private static DynamicBar BarEntry(InstEntry entry)
        {
            IBar bar = entry.ReferenceElement as IBar;
            var DynamicItem = DynamicBar.CreateNew(bar.Name, bar.ID, entry.Position);
            TypePersist.setBarData(DynamicItem, bar);
            SetEntryData(entry, bar, DynamicItem);
            return DynamicItem;
        }

        /// <summary>
        /// Numeric and boolean displays both become DynamicDigit items and differ only in the
        /// TypePersist setter used.
        /// </summary>
        private static DynamicGraphic TagNumericDisplayEntry(InstEntry entry)
        {
            ITagNumericDisplay tagNumericDisplay = entry.ReferenceElement as ITagNumericDisplay;
            var DynamicItem = DynamicDigit.CreateNew(tagNumericDisplay.Name, tagNumericDisplay.ID, entry.Position);
            TypePersist.setNumericData(DynamicItem, tagNumericDisplay);
            SetEntryData(entry, tagNumericDisplay, DynamicItem);
            return DynamicItem;
        }

        private static DynamicDigit TagBoolDisplayEntry(InstEntry entry)
        {
            ITagBoolDisplay TagBoolDisplay = entry.ReferenceElement as ITagBoolDisplay;
            var DynamicItem = DynamicDigit.CreateNew(TagBoolDisplay.Name, TagBoolDisplay.ID, entry.Position);
            TypePersist.setBoolData(DynamicItem, TagBoolDisplay);
            SetEntryData(entry, TagBoolDisplay, DynamicItem);
            return DynamicItem;
        }

        /// <summary>
        /// Constant and tag string displays share DynamicText and setTextData; only the element
        /// interface differs.
        /// </summary>
        private static DynamicText ConstStringDisplayEntry(InstEntry entry)
        {
            IConstStringDisplay ConstStringDisplay = entry.ReferenceElement as IConstStringDisplay;
            var DynamicItem = DynamicText.CreateNew(ConstStringDisplay.Name, ConstStringDisplay.ID, entry.Position);
            TypePersist.setTextData(DynamicItem, ConstStringDisplay);
            SetEntryData(entry, ConstStringDisplay, DynamicItem);
            return DynamicItem;
        }

        private static DynamicText TagStringDisplayEntry(InstEntry entry)
        {
            ITagStringDisplay TagStringDisplay = entry.ReferenceElement as ITagStringDisplay;
            var DynamicItem = DynamicText.CreateNew(TagStringDisplay.Name, TagStringDisplay.ID, entry.Position);
            TypePersist.setTextData(DynamicItem, TagStringDisplay);
            SetEntryData(entry, TagStringDisplay, DynamicItem);
            return DynamicItem;
        }

        /// <summary>
        /// Label displays become DynamicLabel items with their own TypePersist setter.
        /// </summary>
        private static DynamicLabel TagLabelDisplayEntry(InstEntry entry)
        {
            ITagLabelDisplay TagLabelDisplay = entry.ReferenceElement as ITagLabelDisplay;
            var DynamicItem = DynamicLabel.CreateNew(TagLabelDisplay.Name, TagLabelDisplay.ID, entry.Position);
            TypePersist.setLabelData(DynamicItem, TagLabelDisplay);
            SetEntryData(entry, TagLabelDisplay, DynamicItem);
            return DynamicItem;
        }

        /// <summary>
        /// The start symbol of the symbol change is resolved through the symbol portal. A symbol
        /// marked as default comes from GetDefSymbol, any other from GetItem, both on the project
        /// symbol manager. The symbol manager is passed on to setSymbolData as well.
        /// </summary>
        private DynamicSymbol SymbolEntry(InstEntry entry)
        {
            ISymbol symbol = entry.ReferenceElement as ISymbol;
            var symbolManager = _Group.GetSymbolManagerForProject();
            var symbolGraphics = _SymbolPortal.Get(symbol.Symbolchange.StartSymbol.ID).IsDefault
                ? symbolManager.GetDefSymbol(symbol.Symbolchange.StartSymbol.ID)
                : symbolManager.GetItem(symbol.Symbolchange.StartSymbol.ID);
            var DynamicItem = DynamicSymbol.CreateNew(symbol.Name, symbol.ID, entry.Position, symbolGraphics);
            TypePersist.setSymbolData(DynamicItem, symbol, symbolManager);
            SetEntryData(entry, symbol, DynamicItem);
            return DynamicItem;
        }

        /// <summary>
        /// Uses the same symbol lookup as SymbolEntry, but on the slide symbol's start symbol, and
        /// builds a DynamicSlideIn.
        /// </summary>
        private DynamicSymbol SlideInEntry(InstEntry entry)
        {
            ISlideIn slideIn = entry.ReferenceElement as ISlideIn;
            var symbolManager = _Group.GetSymbolManagerForProject();
            var symbolGraphics = _SymbolPortal.Get(slideIn.SlideSymbol.StartSymbol.ID).IsDefault
                ? symbolManager.GetDefSymbol(slideIn.SlideSymbol.StartSymbol.ID)
                : symbolManager.GetItem(slideIn.SlideSymbol.StartSymbol.ID);
            var DynamicItem = DynamicSlideIn.CreateNew(slideIn.Name, slideIn.ID, entry.Position, symbolGraphics);
            TypePersist.setSlideInData(DynamicItem, slideIn, symbolManager);
            SetEntryData(entry, slideIn, DynamicItem);
            return DynamicItem;
        }

        /// <summary>
        /// Internal so other persistence code can build a control item from an entry.
        /// CreateContainerItem below uses the same control map and differs only in its message
        /// text.
        /// </summary>
        internal PictureItem CreateControlItem(EntryBase bentry)
        {
            return CreateFactoryMapEntry(bentry, CtrlFactoryMap, "Wrong instance found in control layer Type <{0}> unknown");
        }

        internal PictureItem CreateContainerItem(EntryBase bentry)
        {
            return CreateFactoryMapEntry(bentry, CtrlFactoryMap, "Wrong instance found in Container layer Type <{0}> unknown");
        }

        /// <summary>
        /// Groups are built entirely by the group helper, which owns group creation and its member
        /// items.
        /// </summary>
        private GroupSet GroupEntry(InstEntry entry)
        {
            return _Group.CreateGroupSet(entry);
        }

        /// <summary>
        /// Control builders first create a placeholder StaticText as the caption item, here "TB",
        /// and pass it to CreateNew. They set the static layer index after SetEntryData as well.
        /// </summary>
        private static DynamicSlider SliderEntry(InstEntry entry)
        {
            ISlider slider = entry.ReferenceElement as ISlider;
            StaticText textItem = DynamicBaseButton.CreateBaseText("TB");
            var DynamicItem = DynamicSlider.CreateNew(slider.Name, slider.ID, entry.Position, textItem);
            TypePersist.setTrackBarData(DynamicItem, slider);
            SetEntryData(entry, slider, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;

            return DynamicItem;
        }

        private static DynamicComboBox ComboBoxEntry(InstEntry entry)
        {
            IComboBox ComboBox = entry.ReferenceElement as IComboBox;
            StaticText textItem = DynamicBaseButton.CreateBaseText("CB");
            var DynamicItem = DynamicComboBox.CreateNew(ComboBox.Name, ComboBox.ID, entry.Position, textItem);
            TypePersist.setComboBoxData(DynamicItem, ComboBox);
            SetEntryData(entry, ComboBox, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;

            return DynamicItem;
        }

        private static DynamicRadioButton RadioButtonEntry(InstEntry entry)
        {
            IRadioButton radioButton = entry.ReferenceElement as IRadioButton;
            StaticText textItem = DynamicBaseButton.CreateBaseText("RB");
            var DynamicItem = DynamicRadioButton.CreateNew(radioButton.Name, radioButton.ID, entry.Position, textItem);
            TypePersist.setRadioButtonData(DynamicItem, radioButton);
            SetEntryData(entry, radioButton, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        private static DynamicCheckBox CheckBoxEntry(InstEntry entry)
        {
            ICheckBox checkBox = entry.ReferenceElement as ICheckBox;
            StaticText textItem = DynamicBaseButton.CreateBaseText("CHK");
            var DynamicItem = DynamicCheckBox.CreateNew(checkBox.Name, checkBox.ID, entry.Position, textItem);
            TypePersist.setCheckBoxData(DynamicItem, checkBox);
            SetEntryData(entry, checkBox, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;

            return DynamicItem;
        }

        /// <summary>
        /// ButtonKey and SlideSwitch pass true as the second argument to CreateBaseText, unlike the
        /// checkbox, radio button, combo box and slider builders.
        /// </summary>
        private static DesignerModel.ButtonKey.ButtonKey ButtonKeyEntry(InstEntry entry)
        {
            IButtonKey buttonKey = entry.ReferenceElement as IButtonKey;
            StaticText textItem = DynamicBaseButton.CreateBaseText("Button", true);
            var DynamicItem = DesignerModel.ButtonKey.ButtonKey.CreateNew(buttonKey.Name, buttonKey.ID, entry.Position, textItem);
            TypePersist.setButtonKeyData(DynamicItem, buttonKey);
            SetEntryData(entry, buttonKey, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        private static SlideSwitch SlideSwitchEntry(InstEntry entry)
        {
            ISlideSwitch slideSwitch = entry.ReferenceElement as ISlideSwitch;
            StaticText textItem = DynamicBaseButton.CreateBaseText("ON / OFF", true);
            var DynamicItem = SlideSwitch.CreateNew(slideSwitch.Name, slideSwitch.ID, entry.Position, textItem);
            TypePersist.setSlideSwitchData(DynamicItem, slideSwitch);
            SetEntryData(entry, slideSwitch, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        /// <summary>
        /// Data grid, chart, barcode, QR code, report viewer, web browser and the later
        /// container-like builders need no caption text item; they only follow the common steps.
        /// </summary>
        private static DynamicDataGrid DataGridEntry(InstEntry entry)
        {
            IDataGrid DataGrid = entry.ReferenceElement as IDataGrid;
            var DynamicItem = DynamicDataGrid.CreateNew(DataGrid.Name, DataGrid.ID, entry.Position);
            TypePersist.setDataGridData(DynamicItem, DataGrid);
            SetEntryData(entry, DataGrid, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        private static DynamicChart ChartEntry(InstEntry entry)
        {
            IChart chart = entry.ReferenceElement as IChart;
            var DynamicItem = DynamicChart.CreateNew(chart.Name, chart.ID, entry.Position);
            TypePersist.setDynamicChartData(DynamicItem, chart);
            SetEntryData(entry, chart, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        private static DynamicBarcode BarcodeEntry(InstEntry entry)
        {
            IBarcode barcode = entry.ReferenceElement as IBarcode;
            var DynamicItem = DynamicBarcode.CreateNew(barcode.Name, barcode.ID, entry.Position);
            TypePersist.setDynamicBarcodeData(DynamicItem, barcode);
            SetEntryData(entry, barcode, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        private static DynamicQRCode QRCodeEntry(InstEntry entry)
        {
            IQRCode qrCode = entry.ReferenceElement as IQRCode;
            var DynamicItem = DynamicQRCode.CreateNew(qrCode.Name, qrCode.ID, entry.Position);
            TypePersist.setDynamicQRCodeData(DynamicItem, qrCode);
            SetEntryData(entry, qrCode, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        private static DynamicReportViewer ReportViewerEntry(InstEntry entry)
        {
            IReportViewer ReportViewer = entry.ReferenceElement as IReportViewer;
            var DynamicItem = DynamicReportViewer.CreateNew(ReportViewer.Name, ReportViewer.ID, entry.Position);
            TypePersist.setReportViewerData(DynamicItem, ReportViewer);
            SetEntryData(entry, ReportViewer, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        private static DynamicWebBrowser WebBrowserEntry(InstEntry entry)
        {
            IWebBrowser WebBrowser = entry.ReferenceElement as IWebBrowser;
            var DynamicItem = DynamicWebBrowser.CreateNew(WebBrowser.Name, WebBrowser.ID, entry.Position);
            TypePersist.setDynamicWebBrowserData(DynamicItem, WebBrowser);
            SetEntryData(entry, WebBrowser, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        /// <summary>
        /// Builds the container's designer item. Its listing in a layout variant is handled
        /// separately, by SetDefaultLayoutVariant on load and AddContainerToDefaultLayout on add.
        /// </summary>
        private static DynContainer ContainerEntry(InstEntry entry)
        {
            IContainer container = entry.ReferenceElement as IContainer;
            var DynamicItem = DynContainer.CreateNew(container.Name, container.ID, entry.Position);
            TypePersist.setDynamicContainerData(DynamicItem, container);
            SetEntryData(entry, container, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        private static DynPictureArea PictureAreaEntry(InstEntry entry)
        {
            IPictureArea pictureArea = entry.ReferenceElement as IPictureArea;
            var DynamicItem = DynPictureArea.CreateNew(pictureArea.Name, pictureArea.ID, entry.Position);
            TypePersist.setDynamicPictureAreaData(DynamicItem, pictureArea);
            SetEntryData(entry, pictureArea, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        private static DynLayoutVariant LayoutVariantEntry(InstEntry entry)
        {
            ILayoutVariant container = entry.ReferenceElement as ILayoutVariant;
            var DynamicItem = DynLayoutVariant.CreateNew(container.Name, container.ID, entry.Position);
            TypePersist.setDynamicLayoutVariantData(DynamicItem, container);
            SetEntryData(entry, container, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        /// <summary>
        /// The wizard, help control, pie chart, image view, custom control and tree control
        /// builders read the element through ReferencedElement, while the other builders use
        /// ReferenceElement.
        /// </summary>
        private static DynWizard WizardEntry(InstEntry entry)
        {
            IWizard wizard = entry.ReferencedElement as IWizard;
            var DynamicItem = DynWizard.CreateNew(wizard.Name, wizard.ID, entry.Position);
            TypePersist.setDynamicWizardData(DynamicItem, wizard);
            SetEntryData(entry, wizard, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        private static DynHelpControl HelpControlEntry(InstEntry entry)
        {
            IHelpControl helpControl = entry.ReferencedElement as IHelpControl;
            var DynamicItem = DynHelpControl.CreateNew(helpControl.Name, helpControl.ID, entry.Position);
            TypePersist.setDynamicHelpControlData(DynamicItem, helpControl);
            SetEntryData(entry, helpControl, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        /// <summary>
        /// Panels take their size straight from the element and skip TypePersist.
        /// </summary>
        private static Panel PanelEntry(InstEntry entry)
        {
            IPanel pn = entry.ReferenceElement as IPanel;
            var pe = Panel.CreateNew(pn.Name, pn.ID, entry.Position, pn.Size);
            SetEntryData(entry, pn, pe);
            pe.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return pe;
        }

        private static DynamicPieChart PieChartEntry(InstEntry entry)
        {
            IPieChart pieChart = entry.ReferencedElement as IPieChart;
            var DynamicItem = DynamicPieChart.CreateNew(pieChart.Name, pieChart.ID, entry.Position);
            TypePersist.setDynamicPieChartData(DynamicItem, pieChart);
            SetEntryData(entry, pieChart, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        private static DynamicImage ImageViewEntry(InstEntry entry)
        {
            IImageView imageView = entry.ReferencedElement as IImageView;
            var DynamicItem = DynamicImage.CreateNew(imageView.Name, imageView.ID, entry.Position);
            TypePersist.setImageViewData(DynamicItem, imageView);
            SetEntryData(entry, imageView, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            // The flag is set when either scale factor differs from 1: scaling (1, 1.5) sets it,
            // (1, 1) clears it.
            DynamicItem.Graphic.DoRefreshItem = (entry.Scaling.X != 1 || entry.Scaling.Y!= 1 ); //mantis 20586: need to be read at next refresh
            return DynamicItem;
        }

        private static DynCustomControl CustomControlEntry(InstEntry entry)
        {
            ICustomControl customControl = entry.ReferencedElement as ICustomControl;
            var DynamicItem = DynCustomControl.CreateNew(customControl.Name, customControl.ID, entry.Position);
            TypePersist.setDynamicCustomControlData(DynamicItem, customControl);
            SetEntryData(entry, customControl, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        private static DynamicTreeControl TreeControlEntry(InstEntry entry)
        {
            ITreeControl treeControl = entry.ReferencedElement as ITreeControl;
            var DynamicItem = DynamicTreeControl.CreateNew(treeControl.Name, treeControl.ID, entry.Position);
            TypePersist.setDynamicTreeControlData(DynamicItem, treeControl);
            SetEntryData(entry, treeControl, DynamicItem);
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return DynamicItem;
        }

        #endregion read/write functions

        #region set data

        /// <summary>
        /// Public so other persistence code can share it. It copies the instance's type ID and the
        /// entry's rotation and scaling onto the designer item, and always puts the item on the
        /// static layer index.
        /// </summary>
        public static void SetEntryData(EntryBase entry, IPictureElement instance, DynamicGraphic DynamicItem)
        {
            DynamicItem.TypeID = instance.Type.ID;
            DynamicItem.Rotation = entry.Rotation;
            DynamicItem.ScalingX = entry.Scaling.X;
            DynamicItem.ScalingY = entry.Scaling.Y;
            DynamicItem.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
        }

        /// <summary>
        /// Stores no new data. It reorders the static layer's entries to match the picture's item
        /// order, read through each item's connector, so every item in Picture.Items must carry a
        /// PictureItemConnector. A view with no layers first gets a static layer.
        /// </summary>
        public void SaveLayerItems(IPictureView PictureView, DesignerModel.Picture Picture)
        {
            Layer layer = null;
            if (PictureView.InstanceElements.Count > 0) // we have a static layer
            {
                layer = StaticLayer(PictureView);
            }
            else
            {
                // create layer
                layer = CreateStaticLayer(PictureView);
            }
            // reorder the static layer
            List<Base> orderd = new List<Base>();
            foreach (PictureItem Item in Picture.Items)
            {
                PictureItemConnector con = Item.Connector as PictureItemConnector;
                orderd.Add(con.Entry);
            }
            // An empty picture leaves the layer order unchanged, because ReOrderEntries is not
            // called with an empty list.
            if (orderd.Count > 0)
            {
                layer.ReOrderEntries(orderd);
            }
        }

        /// <summary>
        /// Applies the same reordering to the element layer of a group instance, following the
        /// order of the group's items. The reorder sits between BeginTypeChange and EndTypeChange
        /// on the instance portal, and the two calls must stay paired.
        /// </summary>
        public void SaveLayerItems(IStructure GroupInstance, GroupSet Group)
        {
            IStrctBase strct = GroupInstance as IStrctBase;
            Layer layer = strct.Elements;
            List<Base> orderd = new List<Base>();
            List<PictureItem> Items = Group.Items;
            for (int i = 0; i < Items.Count; i++)
            {
                PictureItemConnector con = Items[i].Connector as PictureItemConnector;
                orderd.Add(con.Entry);
            }

            _ItemPortal.BeginTypeChange();
            if (orderd.Count > 0)
            {
                layer.ReOrderEntries(orderd);
            }
            _ItemPortal.EndTypeChange();
        }

        /// <summary>
        /// Appends a new layer with the given name; its index is the previous count.
        /// </summary>
        private static Layer CreatePictureLayer(string LayerName, IPictureView PictureView)
        {
            Layer layerData = new Layer(LayerName, PictureView.LanguagePortal);
            PictureView.InstanceElements.Add(layerData);
            return layerData;
        }

        /// <summary>
        /// Appends a layer named "Static". It becomes index 0 only in an empty view, which is the
        /// only case in which LoadLayerItems and SaveLayerItems call it.
        /// </summary>
        private static Layer CreateStaticLayer(IPictureView PictureView)
        {
            Layer layerData = new Layer("Static", PictureView.LanguagePortal);
            PictureView.InstanceElements.Add(layerData);
            return layerData;
        }

        /// <summary>
        /// Creates a static symbol instance for the item and wraps it in an InstEntry at the point
        /// the item reports through CValue. Scaling and rotation are copied back from the item into
        /// the entry.
        /// </summary>
        private EntryBase CreateStaticLayerEntry(DesignerModel.PictureItem item)
        {
            IStaticSymbol dynamic = CreateStaticItem(item);
            Point p = item.CValue<Point>(2);
            InstEntry entry = new InstEntry(dynamic, p);
            entry.Scaling = new PointF(item.ScalingX, item.ScalingY);
            entry.Rotation = item.Rotation;
            return entry;
        }

        /// <summary>
        /// Creates the new instance from the default static symbol type, keeping the designer
        /// item's name and ID so the two can be matched by ID later. The symbol reference is found
        /// by mapping the item's graphic ID back to its symbol in the project symbol manager.
        /// </summary>
        private IStaticSymbol CreateStaticItem(DesignerModel.PictureItem item)
        {
            IStaticSymbol dynamic = _ItemTypePortal.GetDefaultType(eTypes.StaticSymbol) as IStaticSymbol;
            IStaticSymbol newSymbol = _ItemPortal.CreateInstance(dynamic, item.ItemName, item.ID) as IStaticSymbol;

            StaticSymbol itemData = _Group.GetSymbolManagerForProject().GetSymbolFromGraphic(item.Graphic.ID);
            var symbol = _SymbolPortal.Get(itemData.ID);
            newSymbol.Symbol = symbol.GetReferenceObject();

            item.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return newSymbol;
        }

        /// <summary>
        /// Creates a panel from the default panel type. It takes the designer item's Size directly
        /// instead of going through AllSizeMap.
        /// </summary>
        private IPanel CreatePanelItem(PictureItem item)
        {
            IPanel dynamic = (IPanel)_ItemTypePortal.GetDefaultType(eTypes.Panel);
            IPanel newPanel = _ItemPortal.CreateInstance(dynamic, item.ItemName, item.ID) as IPanel;
            newPanel.Size = item.Size;
            item.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return newPanel;
        }

        /// <summary>
        /// Works like CreateStaticLayerEntry, but the instance is created or cloned by
        /// CreateDynamicItem, which also copies its size.
        /// </summary>
        private EntryBase CreateDynamicLayerEntry(DesignerModel.DynamicGraphic item)
        {
            IPictureElement dynamic = CreateDynamicItem(item);
            Point p = item.CValue<Point>(2);
            InstEntry entry = new InstEntry(dynamic, p);
            entry.Scaling = new PointF(item.ScalingX, item.ScalingY);
            entry.Rotation = item.Rotation;
            return entry;
        }

        /// <summary>
        /// Control entries also register a new container in the default layout variant, creating
        /// that variant first when the layer has none.
        /// </summary>
        private EntryBase CreateControlLayerEntry(DesignerModel.DynamicGraphic item, IPictureView PictureView, DesignerModel.Picture forUpdate)
        {
            IPictureElement dynamic = CreateDynamicItem(item);
            Point p = item.CValue<Point>(2);
            InstEntry entry = new InstEntry(dynamic, p);
            entry.Scaling = new PointF(item.ScalingX, item.ScalingY);
            entry.Rotation = item.Rotation;
            item.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;

            if (dynamic.EnumType == eTypes.Container)
            {
                AddContainerToDefaultLayout(PictureView, dynamic, forUpdate);
            }
            return entry;
        }

        //this method adds a conatiner to the default layout
        private void AddContainerToDefaultLayout(IPictureView PictureView, IPictureElement instance, DesignerModel.Picture forUpdate)
        {
            Layer layer = StaticLayer(PictureView);
            if (layer != null)
            {
                if (!layer.ContainsVariant())
                {
                    DoSetDefaultVariant(PictureView, forUpdate, layer);
                }
                ILayoutVariant variant = layer.GetVariants()[0];
                if (variant != null)
                {
                    // The container list value is read, extended and assigned back so the
                    // property's setter sees the change.
                    ReferenceList l = variant.LayoutDisplay.ContainerList.Value;
                    l.AddElement(instance.GetReferenceObject(), variant);
                    variant.LayoutDisplay.ContainerList.Value = l;
                }
            }
        }

        /// <summary>
        /// Panel entries store only the position; unlike the other entry builders, scaling and
        /// rotation are not copied.
        /// </summary>
        private EntryBase CreateControlLayerEntry(DesignerModel.Panel item)
        {
            IPanel dynamic = CreatePanelItem(item);
            Point p = item.CValue<Point>(2);
            InstEntry entry = new InstEntry(dynamic, p);
            item.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return entry;
        }

        /// <summary>
        /// Creates a new instance bo. Mantis 10538
        /// For an existing instance (with an instance id) a clone is created and 
        /// the position and endpoint is reset depending on the graphical item.
        /// </summary>
        /// <param name="item">the graphical item</param>
        /// <param name="ItemPortal">the portal to create the Instance with</param>
        /// <returns>an new create instance bo</returns>
        public static IPictureElement CreateOrCloneBOInstance(DynamicGraphic item, InstancePortal ItemPortal)
        {
            // The type business object comes from the type manager's connector for the item's
            // TypeID. Without CloneBO a fresh instance is created at point zero and flagged as
            // new. With CloneBO, set for a copied item, the old instance is cloned, and its entry
            // position is kept when that entry is not empty. UpdatePositionEndPoint then receives
            // the item's origin, that point and the new flag.
            IPictureElement type = (DynamicTypeManager.Instance.GetItem(item.TypeID).Connector as TypeConnector).BOType;
            IPictureElement newDynamic = null;
            Point p = new Point();
            bool isNew = false;
            if (item.CloneBO == null)
            {
                newDynamic = ItemPortal.CreateInstance(type, item.ItemName, item.ID);
                isNew = true;
            }
            else // use existing instance (copied item)
            {
                IPictureElement oldInstance = item.CloneBO as IPictureElement;
                // CloneBO is cleared before cloning, so it is used once; saving the same item
                // again creates a fresh instance.
                item.CloneBO = null;
                newDynamic = ItemPortal.CloneInstance(oldInstance, item.ItemName, item.ID);
                if (!oldInstance.Entry.IsEmpty)
                {
                    p = oldInstance.Entry.Position;
                }
            }
            newDynamic.UpdatePositionEndPoint(item.Origin, p, isNew);
            return newDynamic;
        }

        /// <summary>
        /// Overload used when adding; the EntryBase overload is used when loading. Once the
        /// instance exists, the size copier for its type, if there is one, pushes the item's size
        /// onto it, and the item is put on the static layer index.
        /// </summary>
        private IPictureElement CreateDynamicItem(DesignerModel.DynamicGraphic item)
        {
            IPictureElement newDynamic = CreateOrCloneBOInstance(item, _ItemPortal);

            SetSize setSize;
            if (AllSizeMap.TryGetValue(newDynamic.EnumType, out setSize))
            {
                setSize(item, newDynamic);
            }
            item.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            return newDynamic;
        }

        /// <summary>
        /// Used for types whose size is not copied from the designer item when they are added.
        /// </summary>
        private static void NoSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
        }

        /// <summary>
        /// Each size copier casts to the interface that matches its map key and sets Size from the
        /// item's ItemSize.
        /// </summary>
        private static void ComboBoxSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IComboBox).Size = item.ItemSize;
        }

        private static void SliderSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as ISlider).Size = item.ItemSize;
        }

        private static void RadioButtonSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IRadioButton).Size = item.ItemSize;
        }

        private static void CheckBoxSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as ICheckBox).Size = item.ItemSize;
        }

        private static void ButtonKeySize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IButtonKey).Size = item.ItemSize;
        }

        private static void SlideSwitchSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as ISlideSwitch).Size = item.ItemSize;
        }

        private static void TagStringDisplaySize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as ITagStringDisplay).Size = item.ItemSize;
        }

        private static void ConstStringDisplaySize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IConstStringDisplay).Size = item.ItemSize;
        }

        private static void BarSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IBar).Size = item.ItemSize;
        }

        private static void DataGridSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IDataGrid).Size = item.ItemSize;
        }

        private static void ReportViewerSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IReportViewer).Size = item.ItemSize;
        }

        private static void ChartSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IChart).Size = item.ItemSize;
        }

        private static void WebBrowserSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IWebBrowser).Size = item.ItemSize;
        }

        /// <summary>
        /// Shared by Container and PictureArea through IContainerBase.
        /// </summary>
        private static void ContainerSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IContainerBase).Size = item.ItemSize;
        }

        private static void LayoutVariantSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as ILayoutVariant).Size = item.ItemSize;
        }

        private static void WizardSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IWizard).Size = item.ItemSize;
        }

        private static void HelpControlSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IHelpControl).Size = item.ItemSize;
        }

        private static void QRCodeSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IQRCode).Size = item.ItemSize;
        }

        private static void BarcodeSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IBarcode).Size = item.ItemSize;
        }

        private static void PieChartSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as IPieChart).Size = item.ItemSize;
        }

        private static void CustomControlSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as ICustomControl).Size = item.ItemSize;
        }

        private static void TreeControlSize(DesignerModel.DynamicGraphic item, IPictureElement Dynamic)
        {
            (Dynamic as ITreeControl).Size = item.Size;
        }

        #endregion set data

        #region change layer element functions

        /// <summary>
        /// Add items to a layer.
        /// Items connetcors will be updated/created
        /// </summary>
        /// <param name="PictureView">the picture view</param>
        /// <param name="Picture">the picture obj</param>
        /// <param name="Items">the items to add</param>
        /// <returns>the items passed plus new generated ones of a group</returns>
        public DesignerModel.PictureItem[] AddLayerItem(IPictureView PictureView, DesignerModel.Picture Picture, DesignerModel.PictureItem[] Items, int index = -1)
        {
            List<PictureItem> itemsData = new List<PictureItem>();
            Layer layerData = StaticLayer(PictureView);

            for (int i = 0; i < Items.Length; i++)
            {
                EntryBase entry = null;
                // Panels are tested before IsDynamic, so a panel never takes the static symbol
                // path.
                if (Items[i] is DesignerModel.Panel) // static but in control layer
                {
                    entry = CreateControlLayerEntry(Items[i] as DesignerModel.Panel);
                    layerData.Add(entry);
                }
                else if (!Items[i].IsDynamic)// static in static layer
                {
                    entry = CreateStaticLayerEntry(Items[i]);
                    // The default index of -1 appends. ExchangeReference passes the item's former
                    // picture index so the replacement keeps its place.
                    if (index == -1) //append
                        layerData.Add(entry);
                    else //insert to correct position
                        layerData.Insert(index, entry);
                }
                else if (!Items[i].IsControl) // dynamic in static layer
                {
                    entry = CreateDynamicLayerEntry(Items[i] as DynamicGraphic);
                    layerData.Add(entry);
                }
                else // dynamic control element static and control layer
                {
                    if (!Items[i].IsControl)
                        continue;
                    if (Items[i].IsGroup)
                    {
                        // The group helper sets entry by ref and adds its items to itemsData. A
                        // null result skips the item, and the continue bypasses the connector step
                        // below, so group items are connected by the helper.
                        if (_Group.AddItem(PictureView, Picture, Items[i], ref entry, itemsData) == null)
                            continue;
                        layerData.Add(entry);
                        continue;
                    }
                    else
                    {
                        entry = CreateControlLayerEntry(Items[i] as DynamicGraphic, PictureView, Picture);
                        layerData.Add(entry);
                    }
                }
                // Connect us with our new instance
                if (entry != null)
                {
                    // The same item-to-entry link that AddLayerItemToPicture sets when loading.
                    PictureItemConnector con = new PictureItemConnector(entry, Items[i]);
                    Items[i].Connector = con;
                    itemsData.Add(Items[i]);
                }
            }
            return itemsData.ToArray();
        }

        /// <summary>
        /// Delegates to a special collection persister and records the returned item in added when
        /// it is not null.
        /// </summary>
        private DesignerModel.PictureItem AddClosedCollectionItem(IPictureView PictureView, DesignerModel.Picture Picture, PictureItem Item, ISpecialCollectionPersist Persist, List<PictureItem> added)
        {
            PictureItem itemData = Persist.AddItem(PictureView, Picture, Item);
            if (itemData != null)
            {
                added.Add(itemData);
            }
            return itemData;
        }

        /// <summary>
        /// The group helper adds the items to the hit item; the method returns a new empty array.
        /// </summary>
        internal PictureItem[] AddElementToAO(DesignerModel.Picture ForUpdate, PictureItem currentHitAO, PictureItem[] Items)
        {
            List<PictureItem> itemsData = new List<PictureItem>();
            _Group.AddNewElementToAO(currentHitAO, Items);
            return itemsData.ToArray();
        }

        /// <summary> deletes all the instances and entries of the instances from the artwork.
        /// </summary>
        /// <param name="PictureView">the picture view to change</param>
        /// <param name="Picture">the picture to update</param>
        /// <param name="Items">the items to delete</param>
        /// <returns></returns>
        public DesignerModel.PictureItem[] DeleteLayerItem(IPictureView PictureView, DesignerModel.Picture Picture, DesignerModel.PictureItem[] Items)
        {
            List<PictureItem> deletedItems = new List<PictureItem>();
            Layer layerData = StaticLayer(PictureView);
            for (int i = 0; i < Items.Length; i++)
            {
                // items we did not create (copy and paste via provider excaption, e.g. static text*)
                if (Items[i].Connector == null || Items[i] is Panel) // panels are in static layer: connected but static
                {
                    continue;
                }

                PictureItemConnector con = Items[i].Connector as PictureItemConnector;
                InstEntry entry = con.Entry as InstEntry;
                string messages = string.Empty;
                // IsDeletingAllowed may fill messages. If it stays empty, the generic text with
                // the item name is shown instead, and the item is kept.
                if (!entry.IsDeletingAllowed(ref messages))
                {
                    GALVONIX.Controls.Dialogs.GALVONIXMessageBox.Show(GALVONIX.Ressources.Texte.PictureUI_InstanceReferenced,
                        (string.IsNullOrEmpty(messages) ? string.Format(GALVONIX.Ressources.Texte.PictureUI_DeleteInstance_ErrorDelete, Items[i].ItemName)
                        : messages), GALVONIX.Ressources.Texte.Dialog_Ok);
                    continue;
                }

                // Members of a group are deleted by the group helper using the element's type ID.
                // They are returned and unconnected only when the helper returns an item, and are
                // never removed from layer 0 here.
                if (Items[i].CollectionItemParent != null && Items[i].CollectionItemParent.IsGroup)
                {
                    PictureItem ditem = _Group.DeleteItem(PictureView, Picture, Items[i],
                        entry.ReferenceElement.Type.ID);
                    if (ditem != null)
                    {
                        deletedItems.Add(ditem);
                        Items[i].UnConnect();
                    }
                    continue;
                }

                // The static and dynamic branches do the same work. Containers are first removed
                // from every layout variant's container list, so no variant keeps an ID whose
                // instance is gone.
                if (!Items[i].IsDynamic) // static in static layer
                {
                    layerData.DeleteEntry(con.Entry);
                }
                else if (!Items[i].IsControl) // dynamic in static layer
                {
                    layerData.DeleteEntry(con.Entry);
                }
                else if (Items[i].IsControl)
                {
                    if (Items[i] is DynContainer)
                    {
                        RemoveContainerFromLayout(PictureView, entry);
                    }
                    layerData.DeleteEntry(con.Entry);
                }
                // The instance is deleted only after its entry has left the layer.
                _ItemPortal.Delete(entry.ReferenceElement.ID);
                Items[i].UnConnect();
                deletedItems.Add(Items[i]);
            }

            return deletedItems.ToArray();
        }

        /// <summary>
        /// Walks every variant of the view, not just the default one. It deletes the element ID
        /// from each container list and assigns the list back.
        /// </summary>
        private void RemoveContainerFromLayout(IPictureView PictureView, InstEntry ientry)
        {
            IPictureElement element = ientry.ReferenceElement;
            ReferenceList l = null;
            foreach (var variant in PictureView.GetVariants())
            {
                l = variant.LayoutDisplay.ContainerList.Value;
                l.DeleteElement(element.ID);
                variant.LayoutDisplay.ContainerList.Value = l;
            }
        }

        /// <summary>
        /// Delegates to a special collection persister; the item is recorded and unconnected only
        /// when that persister returns an item.
        /// </summary>
        private void DeleteClosedColectionItem(IPictureView PictureView, DesignerModel.Picture Picture, PictureItem Item, ISpecialCollectionPersist Persist, List<PictureItem> deleted)
        {
            PictureItem itemData = Persist.DeleteItem(PictureView, Picture, Item);
            if (itemData != null)
            {
                deleted.Add(itemData);
                Item.UnConnect();
            }
        }

        /// <summary>
        /// Works in two passes. The first deletes only layout-variant entries and their instances,
        /// and advances the index past everything else because DeleteEntry shifts later entries
        /// down. The second removes every remaining entry from the front, deleting instances not
        /// already marked deleted. Example: entries [Container, Variant, Bar] lose Variant in pass
        /// one, then Container and Bar in pass two.
        /// </summary>
        private void DeleteLayer(Layer LayerData)
        {
            int index = 0;
            while (LayerData.Count > 0 && index < LayerData.Count)
            {
                InstEntry enty = LayerData[index] as InstEntry;
                if (!enty.ReferencedElement.IsDeleted)
                {
                    //only manage those who are not already deleted
                    IPictureElement el = enty.ReferencedElement as IPictureElement;
                    if (el != null && el.EnumType == eTypes.LayoutVariant)
                    {
                        // the layout variants are deleted first
                        Guid ID = enty.ReferenceElement.ID;
                        // The ID is read before DeleteEntry and the index is not advanced, so the
                        // entry that slides into this slot is checked next.
                        LayerData.DeleteEntry(enty);
                        _ItemPortal.Delete(ID);
                    }
                    else
                    {
                        index++;
                    }
                }
                else
                {
                    index++;
                }
            }
            while (LayerData.Count > 0) // delete the remaining items
            {
                InstEntry enty = LayerData[0] as InstEntry;
                if (!enty.ReferencedElement.IsDeleted)
                {
                    Guid ID = enty.ReferenceElement.ID;
                    LayerData.DeleteEntry(enty);
                    _ItemPortal.Delete(ID);
                }
                else
                {
                    // An entry whose instance is already deleted is only removed from the layer;
                    // the portal is not called again.
                    LayerData.DeleteEntry(enty);
                }
            }
        }

        /// <summary> Deletes an entire Layer
        ///</summary>
        ///<param name="PictureView">the picture view where the layer is located</param>
        public void DeleteLayer(IPictureView PictureView)
        {
            // Acts only when the view has exactly one layer; views with none or several are left
            // unchanged.
            if (PictureView.InstanceElements.Count == 1)
            {
                DeleteLayer(StaticLayer(PictureView));
            }
        }

        /// <summary>
        /// Rebinds the item to a new instance by deleting it and re-adding the same item at its
        /// former picture index, which keeps its position in the static layer.
        /// </summary>
        public void ExchangeReference(IPictureView PictureView, DesignerModel.Picture Picture, DesignerModel.PictureItem Item, DesignerModel.StaticSymbol Symbol)
        {
            int index = Picture.GetItemIndex(Item);
            PictureItem[] Items = new PictureItem[] { Item };
            DeleteLayerItem(PictureView, Picture, Items);
            AddLayerItem(PictureView, Picture, Items, index);
        }

        /// <summary>
        /// Fetches an instance by ID through the instance portal.
        /// </summary>
        public IPictureElement GetInstanceBO(Guid InstanceID)
        {
            return _ItemPortal.Get(InstanceID);
        }
        /// <summary>
        /// Returns a clone named "clone" that is not connected to any item; DeleteTempCloneBO
        /// removes such temporary clones through the portal.
        /// </summary>
        internal IPictureElement GetCloneOfInstanceBO(Guid InstanceID)
        {
            IPictureElement newInstance = _ItemPortal.Get(InstanceID);
            return _ItemPortal.CloneInstance(newInstance, "clone");
        }

        internal void DeleteTempCloneBO(object item)
        {
            _ItemPortal.Delete(item as GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase);
        }

        /// <summary>
        /// For each layer entry whose instance ID is still wanted, builds and connects the designer
        /// item, then removes the ID. Each ID is therefore matched once, and itemids ends up
        /// holding only the IDs that were not found.
        /// </summary>
        private void addValidItems(Layer LayerData, List<Guid> itemids, List<DesignerModel.PictureItem> items)
        {
            for (int i = 0; i < LayerData.Count; i++)
            {
                InstEntry instEntry = LayerData[i] as InstEntry;
                if (itemids.Contains(instEntry.ReferenceElement.ID))
                {
                    PictureItem Item = GetElementCreator(instEntry)(instEntry);
                    items.Add(Item);
                    PictureItemConnector con = new PictureItemConnector(instEntry, Item);
                    Item.Connector = con;
                    // The builders give the item the element's ID, so removing by item ID removes
                    // the matched instance ID.
                    itemids.Remove(Item.ID); // to avoid double entries
                }
            }
        }

        /// <summary>
        /// Searches the static layer, then each layer index through PictureLayer, and stops once
        /// every ID is found. At i = 0 the static layer is visited again, but the IDs it matched
        /// were already removed. PictureLayer also registers each visited layer's name with the
        /// designer's layer list.
        /// </summary>
        public DesignerModel.PictureItem[] GetPictureItemFromBO(IPictureView PictureView, Guid[] ItemId)
        {
            List<Guid> itemids = new List<Guid>(ItemId);
            List<DesignerModel.PictureItem> items = new List<DesignerModel.PictureItem>();

            int count = PictureView.InstanceElements.Count;
            if (count > 0 && itemids.Count > 0) // we have a static layer
            {
                addValidItems(StaticLayer(PictureView), itemids, items);
            }
            for (int i = 0; i < count; i++)
            {
                if (itemids.Count == 0)
                {
                    break;
                }
                addValidItems(PictureLayer(i, PictureView), itemids, items);
            }

            // create missing group items
            if (itemids.Count > 0)
            {
                // IDs still not found in any layer are passed to the group helper, together with
                // the list being filled.
                _Group.CreateAndAddItems(itemids, items);
            }
            return items.ToArray();
        }

        /// <summary>
        /// Only collection items of the bar graph type are forwarded to the group helper; all other
        /// items are left unchanged.
        /// </summary>
        public void UpdateConnector(DynamicGraphic DynamicItem)
        {
            if (DynamicItem.IsCollection && (DynamicItem.DynType == DynamicGraphic.DynamicType.Dynamic_Graphic_BarGraph))
            {
                _Group.UpdateConnector(DynamicItem);
            }
        }

        /// <summary>
        /// Second half of a replace: copies properties from the clone stored by
        /// GetCloneOfToReplaceItem onto the new instance. It does nothing when no clone is stored
        /// or the new instance is missing. An exception during the copy is swallowed, and the
        /// finally block still deletes the clone and clears the field.
        /// </summary>
        internal void SetPropertiesOfReplaceItem(PictureItem newInstance)
        {
            Common.BusinessObjects.Base.PropertyOwnerBase newItem = _ItemPortal.Get(newInstance.ID) as Common.BusinessObjects.Base.PropertyOwnerBase;
            if (_OldCloneInstance == null || newItem == null)
                return;
            try
            {
                CopyInstanceProperties(_OldCloneInstance, newItem);
            }
            catch
            { }
            finally
            {
                #region clean up

                // Undo/redo is switched off while the temporary clone is deleted, and the state
                // returned by the first call is put back afterwards.
                var CurrentState = PictureManager.Instance.EnablePictureUndoRedo(false);
                _ItemPortal.Delete(_OldCloneInstance);
                _OldCloneInstance = null;
                PictureManager.Instance.EnablePictureUndoRedo(CurrentState);

                #endregion clean up
            }
        }

        /// <summary>
        /// First half of a replace: clones the old item's instance under its own name with picture
        /// undo/redo switched off. It must run before SetPropertiesOfReplaceItem, and a second call
        /// before that overwrites the stored clone.
        /// </summary>
        internal void GetCloneOfToReplaceItem(PictureItem old)
        {
            bool CurrentState = PictureManager.Instance.EnablePictureUndoRedo(false);
            IPictureElement oldInstance = _ItemPortal.Get(old.ID);
            _OldCloneInstance = _ItemPortal.CloneInstance(oldInstance, oldInstance.Name) as Common.BusinessObjects.Base.PropertyOwnerBase;
            PictureManager.Instance.EnablePictureUndoRedo(CurrentState);
        }

        /// <summary>
        /// Clone held between GetCloneOfToReplaceItem and SetPropertiesOfReplaceItem; null when no
        /// replace is pending.
        /// </summary>
        private Common.BusinessObjects.Base.PropertyOwnerBase _OldCloneInstance = null;

        /// <summary>
        /// Stores a temporary clone of a structure instance, named "tempAO_clone", so
        /// SetAOCloneProperties can later copy its element names and properties onto a new
        /// instance.
        /// </summary>
        internal void SaveAOInstClone(PictureItem aoInst)
        {
            bool CurrentState = PictureManager.Instance.EnablePictureUndoRedo(false);
            IPictureElement oldInstance = _ItemPortal.Get(aoInst.ID);
            _AOCloneInst = _ItemPortal.CloneInstance(oldInstance, "tempAO_clone") as IStructure;
            PictureManager.Instance.EnablePictureUndoRedo(CurrentState);
        }

        /// <summary>
        /// Does nothing without a stored clone. Otherwise it copies the clone's element layer onto
        /// the new instance's layer, then deletes the clone with undo/redo off and clears the
        /// field.
        /// </summary>
        internal void SetAOCloneProperties(DesignerModel.PictureItem newAOInstance)
        {
            if (_AOCloneInst == null)
                return;
            IStructure newItem = _ItemPortal.Get(newAOInstance.ID) as IStructure;
            CopyAOLayerElements(_AOCloneInst.Elements, newItem.Elements);

            bool CurrentState = PictureManager.Instance.EnablePictureUndoRedo(false);
            _ItemPortal.Delete(_AOCloneInst.ID);
            _AOCloneInst = null;
            PictureManager.Instance.EnablePictureUndoRedo(CurrentState);
        }

        /// <summary>
        /// Structure clone held between SaveAOInstClone and SetAOCloneProperties.
        /// </summary>
        private IStructure _AOCloneInst = null;

        /// <summary>
        /// Copies element by element by index, the name first and then the properties. The source
        /// layer must have at least as many entries as the target, and both must hold InstEntry
        /// entries at those positions.
        /// </summary>
        private void CopyAOLayerElements(Layer sourceLayer, Layer targetLayer)
        {
            for (int i = 0; i < targetLayer.Count; i++)
            {
                PropertyOwnerBase target = ((targetLayer[i] as InstEntry).ReferencedElement as PropertyOwnerBase);
                PropertyOwnerBase source = ((sourceLayer[i] as InstEntry).ReferencedElement as PropertyOwnerBase);
                target.Name = source.Name;
                CopyInstanceProperties(source, target);
            }
        }

        /// <summary>
        /// Static symbols are left untouched. Structures also copy their sub-elements through
        /// CopyStrctSubElementProperties, which calls back into this method for each matching pair.
        /// </summary>
        private void CopyInstanceProperties(PropertyOwnerBase source, PropertyOwnerBase target)
        {
            if (source is IStaticSymbol) // static symbolnames are fix
                return;
            target.UpdateItem(source);
            if (source is IStrctBase)
            {
                IStrctBase sourceElements = source as IStrctBase;
                IStrctBase targetElements = target as IStrctBase;
                CopyStrctSubElementProperties(sourceElements.Elements, targetElements.Elements);
            }
        }

        /// <summary>
        /// Pairs entries by position up to the shorter layer. Group entries on both sides recurse
        /// into their layers, and instance entries of the same element type copy their properties.
        /// Any other pairing is skipped: source [Bar, Group] against target [Bar, Text] copies the
        /// Bar only.
        /// </summary>
        private void CopyStrctSubElementProperties(Layer sourceLayer, Layer targetLayer)
        {
            for (int i = 0; i < sourceLayer.Count; i++)
            {
                if (targetLayer.Count > i)
                {
                    if ((sourceLayer[i].EntryType == eEntryType.GroupEntry) &&
                        (targetLayer[i].EntryType == eEntryType.GroupEntry))
                    {   // its a group on both sides
                        CopyStrctSubElementProperties(sourceLayer[i] as Layer, targetLayer[i] as Layer);
                    }
                    else if (sourceLayer[i].EntryType == targetLayer[i].EntryType)
                    {   // both InstEntries
                        IPictureElement source = (sourceLayer[i] as InstEntry).ReferenceElement;
                        IPictureElement target = (targetLayer[i] as InstEntry).ReferenceElement;
                        if (source.EnumType == target.EnumType)
                        {
                            // its the same type, we could copy all properties
                            CopyInstanceProperties((PropertyOwnerBase)source, (PropertyOwnerBase)target);
                        }
                    }
                }
            }
        }

        #endregion change layer element functions

        #region is referenced data

        /// <summary>
        /// Returns true at the first entry that refuses deletion and false for an empty layer.
        /// Every entry in the layer must be an InstEntry.
        /// </summary>
        private bool LayerHasReferencedItems(Layer layer)
        {
            for (int i = 0; i < layer.Count; i++)
            {
                InstEntry instEntry = layer[i] as InstEntry;
                string messages = string.Empty;
                if (!instEntry.IsDeletingAllowed(ref messages))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion is referenced data

        /// <summary>
        /// Checks only the static layer, so the view must hold at least one layer.
        /// </summary>
        internal bool LayerItemsAreReferenced(GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView PictureView)
        {
            StaticLayer(PictureView);
            if (LayerHasReferencedItems(StaticLayer(PictureView)))
            {
                return true;
            }
            return false;
        }
    }
}
