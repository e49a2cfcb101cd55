/*
 * Builds designer UI graphics from persisted picture-element business objects. LoadType fetches an
 * element by ID from the type portal, picks a creator from BOMap by the element's EnumType, and
 * renames the result if its name is already used in the manager. Most per-kind creators follow one
 * pattern. They build the UI object at the origin with the element's name and ID, copy the type
 * ID, clone-parent ID and template flag, apply kind-specific data through a setter, and link the
 * object to its business object with a connector. Helpers resolve the start symbol, clamp sizes to
 * at least 1, delete types by ID and sync the template flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GALVONIX.DesignerModel;
using GALVONIX.LogicLayer.Contract;
using PECSymbol = GALVONIX.PictureDesign.BusinessObjects.Symbol;
using DYNControls = GALVONIX.DesignerModel.DynControl;
using PictureElement = GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIXControls = GALVONIX.DesignerModel.GALVONIXControls;
using Group = GALVONIX.DesignerModel.Group;
using ButtonKey = GALVONIX.DesignerModel.ButtonKey;
using System.Collections.Concurrent;

namespace GALVONIX.DesignerControler.Persistance
{
    /// <summary> 
    /// This type persist controler is capable of translating Type business objects
    /// to UI visualization objects.
    /// </summary> 
    public partial class TypePersist : IBasePersist<DynamicGraphic, IBaseItemList<DynamicGraphic>>, ITypePersist
    {
        // base overloads
        #region CreateSymbol
        private DynamicGraphic CreateSymbolFromBO(PictureElement.IPictureElement DBType)
        {
            // The as-cast gives null when DBType is not a symbol element, and BOSym is
            // dereferenced two lines down, so only symbol elements may be passed here.
            PictureElement.ISymbol BOSym = DBType as PictureElement.ISymbol;
            DynamicSymbol UIType = null;

            // The start symbol of the element's symbol change is mapped to a StaticSymbol from the
            // manager's symbol set, looked up by name or by ID depending on its IsDefault flag
            // (see CheckDefaultSymbol). If RealObject is not a PECSymbol.ISymbol, firstsym is null
            // when CheckDefaultSymbol reads it.
            StaticSymbol Sym = CheckDefaultSymbol(BOSym.Symbolchange.StartSymbol.RealObject as PECSymbol.ISymbol, _Manager.Symbols);

            // create symbol
            UIType = DynamicSymbol.CreateNew(DBType.Name, DBType.ID, new Point(0, 0), Sym);

            // TypeID gets the same value as the ID passed to CreateNew, so the UI object and its
            // type share one identifier.
            UIType.TypeID = DBType.ID;
            // The clone-parent link is copied from AOCloneParentID into BOCloneParentID as it
            // stands.
            UIType.BOCloneParentID = DBType.AOCloneParentID;
            UIType.UseAsTemplate = DBType.UseAsTemplate;               // for the template feature

            // set symbol specific data
            setSymbolData(UIType, BOSym, _Manager.Symbols);

            // The connector is built only after setSymbolData has filled the UI object. It holds
            // the business object, the UI object and the manager together, and it is stored on the
            // UI object before the object is returned.
            TypeConnector Connector = new TypeConnector(DBType, UIType, _Manager);
            UIType.Connector = Connector;   // link up connector

            return UIType;
        }
        #endregion CreateSymbol

        #region CreateSlideIn
        /// <summary>
        /// Follows the same steps as CreateSymbolFromBO, but the static symbol comes from the
        /// slide-in's SlideSymbol start symbol and setSlideInData fills the rest.
        /// </summary>
        private DynamicGraphic CreateSlideInFromBO(PictureElement.IPictureElement DBType)
        {
            // As with symbols, BOType is null for elements that are not slide-ins, and it is
            // dereferenced on the next use.
            PictureElement.ISlideIn BOType = DBType as PictureElement.ISlideIn;
            DynamicSlideIn UIType = null;

            // get slide in symbol
            StaticSymbol Sym = CheckDefaultSymbol(BOType.SlideSymbol.StartSymbol.RealObject as PECSymbol.ISymbol, _Manager.Symbols);

            // create slide in
            UIType = DynamicSlideIn.CreateNew(DBType.Name, DBType.ID, new Point(0, 0), Sym);
            // Identity, clone parent and template flag are copied in the same order as for
            // symbols, before the slide-in specific data is set.
            UIType.TypeID = DBType.ID;
            UIType.BOCloneParentID = DBType.AOCloneParentID;
            UIType.UseAsTemplate = DBType.UseAsTemplate;               // for the template feature

            // set slide in specific data
            setSlideInData(UIType, BOType, _Manager.Symbols);

            // A plain TypeConnector is used here, as for symbols, not the StructTypeConnector used
            // by the generic struct path.
            TypeConnector Connector = new TypeConnector(DBType, UIType, _Manager);
            UIType.Connector = Connector;   // link up connector

            return UIType;
        }
        #endregion CreateSlideIn

        #region CreatePanel
        /// <summary>
        /// Unlike the other creators, this one copies only name, ID and size. TypeID, clone parent
        /// and template flag stay unset and no connector is attached.
        /// </summary>
        private DynamicGraphic CreatePanelFromBO(PictureElement.IPictureElement DBType)
        {
            // BOType.Size goes straight to Panel.CreateNew without passing through SizeCheck, so
            // zero or negative sizes are not raised to 1 here.
            PictureElement.IPanel BOType = (DBType as PictureElement.IPanel);
            Panel UIType = Panel.CreateNew(DBType.Name, DBType.ID, new Point(0, 0), BOType.Size);

            return UIType;

        }
        #endregion CreatePanel

        // contained Create
        private UIType CreateStructTypeFromBO<UIType, BOType>(PictureElement.IPictureElement DBType, DynamicGraphic.CreateDynamic<UIType> Creator, SetDynamicData<UIType, BOType> Setter)
             where UIType : DynamicGraphic
        {
            // The cast goes through object because BOType has no constraint tying it to
            // IPictureElement, and C# rejects a direct cast between unrelated generic types. It
            // throws InvalidCastException if DBType does not implement BOType.
            BOType BOItem = (BOType)(object)DBType;
            // Creator only receives name, ID and the origin point. Everything else, including
            // position, is left to the setter or to later layout.
            UIType UIItem = Creator(DBType.Name, DBType.ID, new Point(0, 0));
            UIItem.TypeID = DBType.ID;
            UIItem.BOCloneParentID = DBType.AOCloneParentID;
            UIItem.UseAsTemplate = DBType.UseAsTemplate;               // for the template feature

            // The setter runs before the connector exists, so it works only on the UI item and the
            // typed business object.
            Setter(UIItem, BOItem);
            // DBType is passed twice, once as IStrctBase (null if it does not implement that
            // interface) and once as the plain element, together with the UI item, the manager and
            // a false flag.
            StructTypeConnector Connector = new StructTypeConnector(DBType as PictureElement.IStrctBase, DBType, UIItem, _Manager, false);
            UIItem.Connector = Connector;   // link up connector

            return UIItem;
        }

        /// <summary>
        /// Loads one element by ID and returns its UI graphic, or null when BOMap has no creator
        /// for the element's EnumType or when the creator returns null.
        /// </summary>
        internal DynamicGraphic LoadType(Guid ID)
        {
            // DBType is used without a null check, so the ID has to exist in the type portal.
            PictureElement.IPictureElement DBType = _TypePortal.Get(ID);
            DynamicGraphic Type = null;

            CreateUIFromBO Creator;
            // TryGetValue leaves Creator null and Type stays null for kinds without an entry, so
            // unknown kinds fall through to return null without throwing.
            if (BOMap.TryGetValue(DBType.EnumType, out Creator))
            {
                Type = Creator(DBType);
            }

            // Only a created graphic is renamed. Callers must handle a null return.
            if (Type != null)
            {
                // For example, if the manager already holds an item named "Valve", the loaded
                // graphic is renamed to whatever CreateUniqueName returns for "Valve". Otherwise
                // it keeps its stored name.
                UpdateToUniqueName(Type, _Manager);
            }

            return Type;
        }

        #region Create Group
        /// <summary>
        /// Groups go through the struct path with IStructure as the business-object type, so they
        /// get a StructTypeConnector rather than a TypeConnector.
        /// </summary>
        private DynamicGraphic GroupCreate(PictureElement.IPictureElement DBType)
        {
            DynamicGraphic UIType = CreateStructTypeFromBO<Group.GroupSet, PictureElement.IStructure>(
                                        DBType,
                                        Group.GroupSet.CreateNew,
                                        setGroupData);
            (UIType as Group.GroupSet).SetTypePortal(_TypePortal);
            // SetTypePortal has already run on the result, whose as-cast to GroupSet succeeds
            // because CreateStructTypeFromBO returned a Group.GroupSet.
            return UIType;
        }
        #endregion Create Group

        #region Create ButtonKey
        /// <summary>
        /// Hands the ButtonKey factory and setButtonKeyData to CreateTypeFromBO, which produces the
        /// graphic.
        /// </summary>
        private DynamicGraphic ButtonKeyCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<ButtonKey.ButtonKey, PictureElement.IButtonKey>
                                        (DBType,
                                        ButtonKey.ButtonKey.CreateNew,
                                        setButtonKeyData);
        }

        #endregion Create ButtonKey

        #region Create SlideSwitch
        /// <summary>
        /// Slide switches follow the same generic path, with setSlideSwitchData supplying the
        /// switch-specific values.
        /// </summary>
        private DynamicGraphic SlideSwitchCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<GALVONIXControls.SlideSwitch, PictureElement.ISlideSwitch>
                                        (DBType,
                                        GALVONIXControls.SlideSwitch.CreateNew,
                                        setSlideSwitchData);
        }

        #endregion Create SlideSwitch

        #region Create Slider
        /// <summary>
        /// Sliders go through CreateControlFromBO instead. The TrackBarLoad field is passed by ref,
        /// so the callee can read and replace that field itself rather than a copy.
        /// </summary>
        private DynamicGraphic SliderCreate(PictureElement.IPictureElement DBType)
        {
            return CreateControlFromBO<DYNControls.DynamicSlider, PictureElement.ISlider>
                                        (DBType,
                                        DYNControls.DynamicSlider.CreateNew,
                                        setTrackBarData, ref TrackBarLoad);
        }
        #endregion Create Slider

        #region Create DataGrid
        /// <summary>
        /// Data grids use the generic CreateTypeFromBO path with setDataGridData.
        /// </summary>
        private DynamicGraphic DataGridCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DYNControls.DynamicDataGrid, PictureElement.IDataGrid>
                                        (DBType,
                                        DYNControls.DynamicDataGrid.CreateNew,
                                        setDataGridData);
        }
        #endregion Create DataGrid

        #region Create ReportViewer
        /// <summary>
        /// Returns the concrete DynamicReportViewer type rather than DynamicGraphic, which still
        /// converts implicitly wherever a DynamicGraphic is expected.
        /// </summary>
        private DYNControls.DynamicReportViewer ReportViewerCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DYNControls.DynamicReportViewer, PictureElement.IReportViewer>
                                        (DBType,
                                        DYNControls.DynamicReportViewer.CreateNew,
                                        setReportViewerData);
        }
        #endregion Create ReportViewer

        #region Create Chart

        /// <summary>
        /// Chart graphics are built through the generic path with setDynamicChartData.
        /// </summary>
        private DYNControls.DynamicChart ChartCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DYNControls.DynamicChart, PictureElement.IChart>
                                        (DBType,
                                        DYNControls.DynamicChart.CreateNew,
                                        setDynamicChartData);
        }
        #endregion Create Chart

        #region Create WebBrowser
        /// <summary>
        /// Web browser graphics are built through the generic path with setDynamicWebBrowserData.
        /// </summary>
        private DYNControls.DynamicWebBrowser WebBrowserCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DYNControls.DynamicWebBrowser, PictureElement.IWebBrowser>
                                        (DBType,
                                        DYNControls.DynamicWebBrowser.CreateNew,
                                        setDynamicWebBrowserData);
        }
        #endregion Create WebBrowser

        #region Create BarcodeCreate
        /// <summary>
        /// Barcode and QR code creators follow the same shape with their own factory and setter
        /// each.
        /// </summary>
        private DYNControls.DynamicBarcode BarcodeCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DYNControls.DynamicBarcode, PictureElement.IBarcode>
                                        (DBType,
                                        DYNControls.DynamicBarcode.CreateNew,
                                        setDynamicBarcodeData);
        }
        #endregion Create BarcodeCreate

        #region Create QRCodeCreate
        private DYNControls.DynamicQRCode QRCodeCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DYNControls.DynamicQRCode, PictureElement.IQRCode>
                                        (DBType,
                                        DYNControls.DynamicQRCode.CreateNew,
                                        setDynamicQRCodeData);
        }
        #endregion Create QRCodeCreate

        #region Create ComboBox
        /// <summary>
        /// Like the slider, the combo box goes through CreateControlFromBO and passes its
        /// ComboBoxLoad field by ref.
        /// </summary>
        private DynamicGraphic ComboBoxCreate(PictureElement.IPictureElement DBType)
        {
            return CreateControlFromBO<DYNControls.DynamicComboBox, PictureElement.IComboBox>
                                        (DBType,
                                        DYNControls.DynamicComboBox.CreateNew,
                                        setComboBoxData, ref ComboBoxLoad);
        }
        #endregion Create ComboBox

        #region Create RadioButton
        /// <summary>
        /// Radio buttons use CreateControlFromBO with the RadioButtonLoad field passed by ref.
        /// </summary>
        private DynamicGraphic RadioButtonCreate(PictureElement.IPictureElement DBType)
        {
            return CreateControlFromBO<DYNControls.DynamicRadioButton, PictureElement.IRadioButton>
                                        (DBType,
                                        DYNControls.DynamicRadioButton.CreateNew,
                                        setRadioButtonData, ref RadioButtonLoad);
        }
        #endregion Create RadioButton

        #region Create CheckBox
        /// <summary>
        /// Check boxes use CreateControlFromBO with the CheckBoxLoad field passed by ref.
        /// </summary>
        private DynamicGraphic CheckBoxCreate(PictureElement.IPictureElement DBType)
        {
            return CreateControlFromBO<DYNControls.DynamicCheckBox, PictureElement.ICheckBox>
                                        (DBType,
                                        DYNControls.DynamicCheckBox.CreateNew,
                                        setCheckBoxData, ref CheckBoxLoad);
        }
        #endregion Create CheckBox

        #region Create BarCreate
        /// <summary>
        /// Bars use the generic CreateTypeFromBO path with setBarData.
        /// </summary>
        private DynamicGraphic BarCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DynamicBar, PictureElement.IBar>
                                        (DBType,
                                        DynamicBar.CreateNew,
                                        setBarData);
        }
        #endregion Create Bar

        #region Create NumericDisplay
        /// <summary>
        /// Numeric and boolean tag displays both become a DynamicDigit. Only the business-object
        /// interface and the setter (setNumericData here, setBoolData below) differ.
        /// </summary>
        private DynamicGraphic TagNumericDisplayCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DynamicDigit, PictureElement.ITagNumericDisplay>
                                            (DBType,
                                            DynamicDigit.CreateNew,
                                            setNumericData);
        }
        #endregion Create NumericDisplay

        #region Create BoolDisplay
        /// <summary>
        /// Same UI type as the numeric display, filled by setBoolData from an ITagBoolDisplay.
        /// </summary>
        private DynamicGraphic TagBoolDisplayCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DynamicDigit, PictureElement.ITagBoolDisplay>
                                            (DBType,
                                            DynamicDigit.CreateNew,
                                            setBoolData);
        }
        #endregion Create BoolDisplay

        #region Create ConstStringDisplay
        /// <summary>
        /// Constant and tag string displays both become a DynamicText and share setTextData. Only
        /// the business-object type argument differs.
        /// </summary>
        private DynamicGraphic ConstStringDisplayCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DynamicText, PictureElement.IConstStringDisplay>
                                            (DBType,
                                            DynamicText.CreateNew,
                                            setTextData);
        }
        #endregion Create ConstStringDisplay

        #region Create TagStringDisplay
        /// <summary>
        /// Shares factory and setter with ConstStringDisplayCreate, typed for ITagStringDisplay.
        /// </summary>
        private DynamicGraphic TagStringDisplayCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DynamicText, PictureElement.ITagStringDisplay>
                                            (DBType,
                                            DynamicText.CreateNew,
                                            setTextData);
        }
        #endregion Create TagStringDisplay

        #region Create LabelDisplay
        /// <summary>
        /// Label displays become a DynamicLabel filled by setLabelData.
        /// </summary>
        private DynamicGraphic TagLabelDisplayCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DynamicLabel, PictureElement.ITagLabelDisplay>
                                            (DBType,
                                            DynamicLabel.CreateNew,
                                            setLabelData);
        }
        #endregion Create LabelDisplay

        #region Create ContainerCreate
        /// <summary>
        /// Containers, picture areas, layout variants, wizards and help controls each return their
        /// concrete GALVONIXControls type from the generic path.
        /// </summary>
        private GALVONIXControls.DynContainer ContainerCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<GALVONIXControls.DynContainer, PictureElement.IContainer>
                                        (DBType,
                                        GALVONIXControls.DynContainer.CreateNew,
                                        setDynamicContainerData);
        }
        #endregion Create ContainerCreate

        #region Create PictureAreaCreate
        /// <summary>
        /// Picture areas are built through the generic path with setDynamicPictureAreaData.
        /// </summary>
        private GALVONIXControls.DynPictureArea PictureAreaCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<GALVONIXControls.DynPictureArea, PictureElement.IPictureArea>
                                        (DBType,
                                        GALVONIXControls.DynPictureArea.CreateNew,
                                        setDynamicPictureAreaData);
        }
        #endregion Create PictureAreaCreate

        #region Create LayoutVariantCreate
        /// <summary>
        /// Layout variants are built through the generic path with setDynamicLayoutVariantData.
        /// </summary>
        private GALVONIXControls.DynLayoutVariant LayoutVariantCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<GALVONIXControls.DynLayoutVariant, PictureElement.ILayoutVariant>
                                           (DBType,
                                           GALVONIXControls.DynLayoutVariant.CreateNew,
                                           setDynamicLayoutVariantData);
        }
        #endregion Create LayoutVariantCreate

        #region Create WizardCreate
        /// <summary>
        /// Wizards are built through the generic path with setDynamicWizardData.
        /// </summary>
        private GALVONIXControls.DynWizard WizardCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<GALVONIXControls.DynWizard, PictureElement.IWizard>
                                          (DBType,
                                          GALVONIXControls.DynWizard.CreateNew,
                                          setDynamicWizardData);
        }
        #endregion Create WizardCreate

        #region Create HelpControlCreate
        /// <summary>
        /// Help controls are built through the generic path with setDynamicHelpControlData.
        /// </summary>
        private GALVONIXControls.DynHelpControl HelpControlCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<GALVONIXControls.DynHelpControl, PictureElement.IHelpControl>
                                          (DBType,
                                          GALVONIXControls.DynHelpControl.CreateNew,
                                          setDynamicHelpControlData);
        }
        #endregion Create HelpControlCreate

        #region Create PieChartCreate
        /// <summary>
        /// Pie charts are built through the generic path with setDynamicPieChartData.
        /// </summary>
        private DYNControls.DynamicPieChart PieChartCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DYNControls.DynamicPieChart, PictureElement.IPieChart>
                                        (DBType,
                                        DYNControls.DynamicPieChart.CreateNew,
                                        setDynamicPieChartData);
        }
        #endregion Create PieChartCreate

        #region Create ImageViewCreate
        /// <summary>
        /// Image views become a DynamicImage filled by setImageViewData.
        /// </summary>
        private DynamicImage ImageViewCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DynamicImage, PictureElement.IImageView>
                                        (DBType,
                                        DynamicImage.CreateNew,
                                        setImageViewData);
        }
        #endregion Create ImageViewCreate

        #region Create CustomControlCreate
        /// <summary>
        /// Custom controls are built through the generic path with setDynamicCustomControlData.
        /// </summary>
        private DYNControls.DynCustomControl CustomControlCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DYNControls.DynCustomControl, PictureElement.ICustomControl>
                                        (DBType,
                                        DYNControls.DynCustomControl.CreateNew,
                                        setDynamicCustomControlData);
        }
        #endregion Create CustomControlCreate

        #region Create TreeControlCreate
        /// <summary>
        /// Tree controls are built through the generic path with setDynamicTreeControlData.
        /// </summary>
        private DYNControls.DynamicTreeControl TreeControlCreate(PictureElement.IPictureElement DBType)
        {
            return CreateTypeFromBO<DYNControls.DynamicTreeControl, PictureElement.ITreeControl>
                                        (DBType,
                                        DYNControls.DynamicTreeControl.CreateNew,
                                        setDynamicTreeControlData);
        }
        #endregion Create TreeControlCreate

        #region helper funcions
        /// <summary>
        /// checks the name exists and makes it unique
        /// if neccesary
        /// </summary>
        /// <param name="UIType"></param>
        /// <param name="DynamicTypes"></param>
        private static void UpdateToUniqueName(DynamicGraphic UIType, DynamicTypeManager DynamicTypes)
        {
            // ItemName is always reassigned, but the value only changes when GetUniqueName finds a
            // clash.
            UIType.ItemName = GetUniqueName(DynamicTypes, UIType.ItemName);
        }

        /// <summary>
        /// check if the name exists and add copy until unique.
        /// </summary>
        /// <param name="DynamicTypes"></param>
        /// <param name="Name"></param>
        /// <returns></returns>
        private static string GetUniqueName(DynamicTypeManager DynamicTypes, string Name)
        {
            // Defaults to the given name, so a name not yet in the manager is returned unchanged.
            string UniqueName = Name;
            // The manager is asked to generate a new name only after it reports a clash.
            if (DynamicTypes.HasItemWithName(Name))
            {
                UniqueName = DynamicTypes.CreateUniqueName(Name);
            }

            // Either the original name or the manager-generated one comes back. This method adds
            // no suffix of its own.
            return UniqueName;
        }

        /// <summary>
        /// Deletes each listed type from the portal in list order. An empty list does nothing, and
        /// a duplicate ID is passed to Delete once per occurrence.
        /// </summary>
        private void RemoveDeletedTypes(List<Guid> IDs)
        {
            for (int i = 0; i < IDs.Count; i++)
            {
                _TypePortal.Delete(IDs[i]);
            }
        }

        /// <summary>
        /// Maps a business-object symbol to the designer's StaticSymbol.
        /// </summary>
        private static StaticSymbol CheckDefaultSymbol(PECSymbol.ISymbol firstsym, SymbolManager Symbols)
        {
            // Non-default symbols are looked up in the symbol manager by name, while default
            // symbols are fetched by ID with GetDefSymbol.
            if (!firstsym.IsDefault)
            {
                return (Symbols.GetItem(firstsym.Name));
            }
            else
            {
                return Symbols.GetDefSymbol(firstsym.ID);
            }
        }

        /// <summary>
        /// checks the sizes and uses 1 for each dimension that is not positive;
        /// </summary>
        /// <param name="BOSize"></param>
        private static Size SizeCheck(Size BOSize)
        {
            // Both dimensions start at 1 and are replaced only by positive values, each on its
            // own. For example, (0, 40) gives (1, 40) and (-5, -5) gives (1, 1).
            Size UISize = new Size(1, 1);

            if (BOSize.Width > 0)
            {
                UISize.Width = BOSize.Width;
            }
            if (BOSize.Height > 0)
            {
                UISize.Height = BOSize.Height;
            }

            return UISize;
        }
        #endregion helper funcions

        // free grip set fuctions
        #region setData
        internal static void setCommonData(DynamicGraphic _UIType, PictureElement.IPictureElement _BOType)
        {
            // The flag is written only when it differs from the business object, so an object
            // already in sync is left untouched.
            if (_UIType.UseAsTemplate != _BOType.UseAsTemplate)
            {
                _UIType.UseAsTemplate = _BOType.UseAsTemplate;
            }
        }
        #endregion setData

    }
}
