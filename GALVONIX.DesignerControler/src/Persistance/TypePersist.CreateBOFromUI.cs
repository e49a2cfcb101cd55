/*
 * Turns designer graphics into persisted picture-element business objects, and builds designer
 * graphics back from those objects. Most create methods cast the incoming graphic to its concrete
 * kind and hand it to CreateBOType with a BO interface, an eTypes tag and a pair of setters. The
 * digit and text graphics pick one of two BO kinds from a flag. Symbol, slide-in and panel
 * graphics call _TypePortal directly, either creating a new type or cloning CloneBO. The shared
 * members count references to a type, collect project type IDs minus each kind's default, and
 * rebuild UI graphics from BOs, attaching a TypeConnector to each.
 */
using GALVONIX.Common.BusinessObjects;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.DynControl;
using GALVONIX.DesignerModel.GALVONIXControls;
using GALVONIX.LogicLayer.Contract;
using GALVONIX.PictureDesign.BusinessObjects;
using InstancePortal = GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using System;
using System.Collections.Generic;
using System.Drawing;
using ISymbol = GALVONIX.PictureDesign.BusinessObjects.Interfaces.ISymbol;

namespace GALVONIX.DesignerControler.Persistance 
{
    /// <summary>
    /// class: TypePersist
    /// </summary>
    public partial class TypePersist : IBasePersist<DynamicGraphic, IBaseItemList<DynamicGraphic>>, ITypePersist
    {        
        /// <summary>
        /// The passed-in DBType is overwritten before it is read, so its incoming value plays no
        /// part. The explicit cast throws InvalidCastException if the graphic is not a
        /// DynamicBarcode; the sibling create methods behave the same way for their own kinds.
        /// </summary>
        private IPictureElement DynamicBarcodeCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            // The same setter fills both setter slots, as in most of these create methods.
            DBType = CreateBOType<IBarcode, GALVONIX.DesignerModel.DynControl.DynamicBarcode>(eTypes.Barcode,      
                (GALVONIX.DesignerModel.DynControl.DynamicBarcode)DynamicType, setDynamicBarcodeData, setDynamicBarcodeData);
            return DBType;
        }

        private IPictureElement DynamicQRCodeCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IQRCode, GALVONIX.DesignerModel.DynControl.DynamicQRCode>(eTypes.QRCode,      
                (GALVONIX.DesignerModel.DynControl.DynamicQRCode)DynamicType, setDynamicQRCodeData, setDynamicQRCodeData);
            return DBType;
        }

        private IPictureElement DynamicPieChartCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IPieChart, GALVONIX.DesignerModel.DynControl.DynamicPieChart>(eTypes.PieChart,      
                (GALVONIX.DesignerModel.DynControl.DynamicPieChart)DynamicType, setDynamicPieChartData, setDynamicPieChartData);
            return DBType;
        }
        private IPictureElement DynamicImageViewCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IImageView, DynamicImage>(eTypes.ImageView,      
                (DynamicImage)DynamicType, setImageViewData, setImageViewData);
            return DBType;
        }

        private IPictureElement DynamicComboBoxCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IComboBox, GALVONIX.DesignerModel.DynControl.DynamicComboBox>(eTypes.ComboBox,      
                (GALVONIX.DesignerModel.DynControl.DynamicComboBox)DynamicType, setComboBoxData, setComboBoxData);
            
            // A null CloneBO means the combo box is newly created rather than cloned, and only
            // then is its input marked dynamic. A cloned combo box's Input.IsDynamic is not
            // touched here.
            if (DynamicType.CloneBO == null)
            {
                ((IComboBox)DBType).Input.IsDynamic = true;
            }

            return DBType;
        }

        private IPictureElement DynamicRadioButtonCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IRadioButton, GALVONIX.DesignerModel.DynControl.DynamicRadioButton>(eTypes.RadioButton,      
                (GALVONIX.DesignerModel.DynControl.DynamicRadioButton)DynamicType, setRadioButtonData, setRadioButtonData);
            return DBType;
        }
        private IPictureElement DynamicCheckBoxCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<ICheckBox, GALVONIX.DesignerModel.DynControl.DynamicCheckBox>(eTypes.CheckBox,      
                (GALVONIX.DesignerModel.DynControl.DynamicCheckBox)DynamicType, setCheckBoxData, setCheckBoxData);
            
            // As with the combo box, only non-cloned check boxes get Input.IsDynamic set to true.
            if (DynamicType.CloneBO == null)             
            {
                ((ICheckBox)DBType).Input.IsDynamic = true;
            }
            return DBType;
        }

        private IPictureElement DynamicBarCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<IBar, DynamicBar>(eTypes.Bar,              
                (DynamicBar)DynamicType, setBarData, setBarData);
            return DBType;
        }

        private IPictureElement DynamicDigitCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            // The as-cast gives null for a graphic of another kind, so reading Numeric then throws
            // NullReferenceException.
            DynamicDigit DtDigital = DynamicType as DynamicDigit;
            
                // If Numeric is true, the BO is a TagNumericDisplay filled by setNumericData. If
                // it is false, the BO is a TagBoolDisplay filled by setBoolData.
                if (DtDigital.Numeric)
                {
                    DBType = CreateBOType<ITagNumericDisplay, DynamicDigit>(eTypes.TagNumericDisplay,
                        DtDigital, setNumericData, setNumericData);
                }
                else
                {
                    DBType = CreateBOType<ITagBoolDisplay, DynamicDigit>(eTypes.TagBoolDisplay,
                        DtDigital, setBoolData, setBoolData);
                }
           
            return DBType;
        }

        private IPictureElement DynamicTextCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DynamicText DtText =  DynamicType as DynamicText;

            // A constant text becomes a ConstStringDisplay and any other text becomes a
            // TagStringDisplay. Both use setTextData.
            if (DtText.Constant)
            {
                DBType = CreateBOType<IConstStringDisplay, DynamicText>(eTypes.ConstStringDisplay,
                    DtText, setTextData, setTextData);
            }
            else
            {
                DBType = CreateBOType<ITagStringDisplay, DynamicText>(eTypes.TagStringDisplay,
                    DtText, setTextData, setTextData);
            }

            return DBType;
        }


        private IPictureElement DynamicLabelCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DynamicLabel DtLabel =  DynamicType as DynamicLabel;

            DBType = CreateBOType<ITagLabelDisplay, DynamicLabel>(eTypes.TagLabelDisplay,
                    DtLabel, setLabelData, setLabelData);

            return DBType;
        }

        private IPictureElement DynamicSymbolCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            // Symbols bypass CreateBOType. The portal creates a fresh type when there is no
            // CloneBO and clones CloneBO otherwise.
            if (DynamicType.CloneBO == null)
            {
                DBType = _TypePortal.CreateType(eTypes.Symbol, DynamicType.ItemName, DynamicType.ID);
            }
            else
            {
                // The first argument is true when BOCloneParentID is Guid.Empty. The slide-in and
                // panel clones use an overload that takes no such flag.
                DBType = _TypePortal.CloneType(DynamicType.BOCloneParentID == Guid.Empty, DynamicType.CloneBO, DynamicType.ItemName, DynamicType.ID);
            }

            ISymbol pSymbol = DBType as ISymbol;
            DynamicSymbol pDtSymbol = DynamicType as DynamicSymbol;        

            // setSymbolData fills the BO from the graphic using the symbol portal. After that,
            // TypeID is written back so the graphic refers to the BO it was saved into.
            setSymbolData(pSymbol, pDtSymbol, GetSymbolPortal());
            pDtSymbol.TypeID = pSymbol.ID;

            return DBType;
        }

        private IPictureElement DynamicSlideInCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            if (DynamicType.CloneBO == null)
            {
                DBType = _TypePortal.CreateType(eTypes.SlideIn, DynamicType.ItemName, DynamicType.ID);
            }
            else
            {
                DBType = _TypePortal.CloneType(DynamicType.CloneBO, DynamicType.ItemName, DynamicType.ID);
            }

            ISlideIn pSlideIn = DBType as ISlideIn;
            DynamicSlideIn pDtSlideIn = DynamicType as DynamicSlideIn;

            // setSlideInData fills the BO in the same way as for symbols. The graphic's TypeID is
            // then set to the new or cloned BO's ID.
            setSlideInData(pSlideIn, pDtSlideIn, GetSymbolPortal());
            pDtSlideIn.TypeID = pSlideIn.ID;

            return DBType;
        }

        /// <summary>
        /// Panels are only created or cloned here. No data setter is applied, and the graphic's
        /// TypeID is not updated.
        /// </summary>
        private IPictureElement PanelCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            if (DynamicType.CloneBO == null)
            {
                DBType = _TypePortal.CreateType(eTypes.Panel, DynamicType.ItemName, DynamicType.ID);
            }
            else
            {
                DBType = _TypePortal.CloneType(DynamicType.CloneBO, DynamicType.ItemName, DynamicType.ID);
            }

            return DBType;
        }

        //GALVONIX Control
        #region GALVONIX Control

        private IPictureElement DynamicContainerCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            // Unlike most create methods, containers pass two distinct setters, setDynamicItemData
            // and setDynamicContainerData.
            DBType = CreateBOType<IContainer, DynContainer>(eTypes.Container,
                (DynContainer)DynamicType, setDynamicItemData, setDynamicContainerData);
            return DBType;
        }

        private IPictureElement DynamicPictureAreaCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            // Picture areas likewise pair setDynamicItemData with their own
            // setDynamicPictureAreaData.
            DBType = CreateBOType<IPictureArea, DynPictureArea>(eTypes.PictureArea,
                (DynPictureArea)DynamicType, setDynamicItemData, setDynamicPictureAreaData);
            return DBType;
        }

        private IPictureElement DynamicLayoutVariantCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<ILayoutVariant, DynLayoutVariant>(eTypes.LayoutVariant,
                (DynLayoutVariant)DynamicType, setDynamicLayoutVariantData, setDynamicLayoutVariantData);
            return DBType;
        }

        private IPictureElement DynamicCustomControlCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<ICustomControl, DynCustomControl>(eTypes.CustomControl,
                (DynCustomControl)DynamicType, setDynamicCustomControlData, setDynamicCustomControlData);
            return DBType;
        }

        private IPictureElement DynamicTreeControlCreate(DynamicGraphic DynamicType, IPictureElement DBType)
        {
            DBType = CreateBOType<ITreeControl, DynamicTreeControl>(eTypes.TreeControl,
                (DynamicTreeControl)DynamicType, setDynamicTreeControlData, setDynamicTreeControlData);
            return DBType;
        }
        #endregion

        #region Shared Members

        /// <summary>
        /// Checks whether the graphic is referenced by anything else in the project
        /// </summary>
        public bool IsReferenced(DynamicGraphic ForCheck)
        {
            // The result is true for one or more references or instances, as counted by
            // GetReferenceCount.
            return GetReferenceCount(ForCheck.ID) > 0;
        }

        /// <summary>
        /// Gets the number of references to the defined type id
        /// </summary>
        public int GetReferenceCount(Guid typeID)
        {
            // An ID unknown to the type portal yields null, and the count is then 0.
            IPictureElement type = _TypePortal.Get(typeID);
            if (type != null)
            {
                // References found by the element's reference portal are combined with the IDs of
                // every instance of this type. For example, 2 references and 3 instances give 5.
                // AddRange does not remove duplicates, so an ID present in both lists is counted
                // twice.
                List<Guid> references = type.ReferencePortal.GetAllReferencesOf(type);
                InstancePortal instanceByType = PortalLib.GetPortal<InstancePortal>(_TypePortal);
                references.AddRange(instanceByType.GetIDs(type.ID)); //Get all instances of that type
                return references.Count;
            }

            return 0;
        }

        /// <summary>
        /// Collects the IDs of all types of the kinds listed below, leaving out the default type of
        /// each kind. Kinds absent from the array contribute nothing.
        /// </summary>
        internal List<Guid> ProjectTypeIds()
        {
            List<Guid> list = new List<Guid>();
            eTypes[] enums = 
            {
                eTypes.Symbol , eTypes.SlideIn , eTypes.ConstStringDisplay , eTypes.Bar , 
                eTypes.TagBoolDisplay , eTypes.TagNumericDisplay , eTypes.TagStringDisplay , 
                eTypes.TagLabelDisplay , eTypes.CheckBox , eTypes.RadioButton , eTypes.ComboBox , 
                eTypes.Filter , eTypes.Event , eTypes.BackgroundEvent , eTypes.Agate , eTypes.Button , 
                eTypes.Swivel , eTypes.Slider , eTypes.Switch , eTypes.Container , eTypes.LayoutVariant , eTypes.PictureArea ,
                eTypes.Table , eTypes.Trend , eTypes.PieChart, eTypes.QRCode, eTypes.ImageView, eTypes.CustomControl,
                eTypes.TreeControl
            };
            
            foreach (eTypes types in enums)
            {
                // IDs are appended kind by kind in array order.
                List<Guid> ids = this._TypePortal.GetIDs(types);
                list.AddRange(ids);

                // Any exception from GetDefaultType, including a NullReferenceException when it
                // returns null, is swallowed, so that kind keeps all its IDs. List.Remove drops
                // only the first matching ID and does nothing if the ID is absent.
                try
                {
                    IPictureElement pictureElement = _TypePortal.GetDefaultType(types);
                    list.Remove(pictureElement.ID);
                }
                catch (Exception)
                {
                }
            }

            return list;
        }

        /// <summary>
        /// Removes from ids each ID in aids whose element has IsDefault set. The cast throws if an
        /// element is not a T, and a null from Get makes the IsDefault read throw.
        /// </summary>
        private void RemoveDefaultSet<T>(List<Guid> ids, List<Guid> aids) where T : IPictureElement
        {
            foreach (Guid id in aids)
            {
                if (((T)_TypePortal.Get(id)).IsDefault)
                {
                    ids.Remove(id);
                }
            }
        }        

        /// <summary>
        /// CreateTypeFromBO
        /// </summary>
        private UIType CreateTypeFromBO<UIType, BOType>(IPictureElement DBType, DynamicGraphic.CreateDynamic<UIType> Creator, SetDynamicData<UIType, BOType> Setter) where UIType : DynamicGraphic
        {
            // The BO is cast before any UI object is built, so a BO of the wrong type fails
            // without creating a graphic.
            BOType BOComponenttype = (BOType)DBType;
            // The graphic is created at the origin with the BO's name and ID. Its real position is
            // not set here.
            UIType DynComponenttype = Creator(DBType.Name, DBType.ID, new Point(0, 0));
            DynComponenttype.TypeID = DBType.ID;
            // The BO's AOCloneParentID and template flag are carried onto the graphic before the
            // setter runs, so the setter can see them.
            DynComponenttype.BOCloneParentID = DBType.AOCloneParentID;
            DynComponenttype.UseAsTemplate = DBType.UseAsTemplate;
           
            Setter(DynComponenttype, BOComponenttype);

            // The connector ties this BO to the new graphic through _Manager and is stored as the
            // graphic's Connector.
            TypeConnector pConn = new TypeConnector(DBType, DynComponenttype, _Manager);                      
            DynComponenttype.Connector = pConn;

            return DynComponenttype;
        }

        /// <summary>
        /// CreateControlFromBO
        /// </summary>
        private DynamicGraphic CreateControlFromBO<UIType, BOType>(IPictureElement DBType, DynamicGraphic.CreateDynamicEx<UIType> Creator, SetDynamicData<UIType, BOType> Setter, ref bool Load) where UIType : DynamicBaseButton
        {
            BOType BOComponenttype = (BOType)DBType;
            // Button-like controls need a base text object, built from ButtonName, which the
            // creator receives along with name, ID and position.
            StaticText BaseText = DynamicBaseButton.CreateBaseText(ButtonName);
            UIType DynComponenttype = Creator(DBType.Name, DBType.ID, new Point(0, 0), BaseText);
            DynComponenttype.TypeID = DBType.ID;
            DynComponenttype.BOCloneParentID = DBType.AOCloneParentID;
            DynComponenttype.UseAsTemplate = DBType.UseAsTemplate;

            Setter(DynComponenttype, BOComponenttype);

            TypeConnector pConn = new TypeConnector(DBType, DynComponenttype, _Manager);      
            DynComponenttype.Connector = pConn;

            // Load is set only after the whole build has finished, so an exception in the cast,
            // creator or setter leaves the caller's flag unchanged.
            Load = true;

            return DynComponenttype;
        }
        #endregion
    }
}
