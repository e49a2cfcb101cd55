/*
 * Copies values in both directions between persisted business objects (charts, barcodes, grids,
 * containers, picture areas, wizards, help controls and more) and their designer UI items, and
 * builds group contents from stored structures. Most element kinds have an overload pair: the
 * business-object-first overload writes the UI item's size and name into the stored object, and
 * the UI-first overload reads stored values into the UI item's Data list of AttributeValue by
 * fixed index. Each UI-first overload edits that list and then assigns it back through the Data
 * setter. The group methods use an IStructureCreator built from the manager's type portal to turn
 * structure elements into PictureItems with geometry, and to write a group's items back into the
 * structure type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALVONIX.Controls.Dialogs;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.Group;
using GALVONIX.Picture.LogicLayer;
using GALVONIX.DynamicEngine;
using GALVONIX.Designer.Common;
using GALVONIX.Designer.Common.Library;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using System.Drawing;
using Svg;
using GALVONIX.TextItem.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Container;
using PictureList = GALVONIX.PictureDesign.BusinessObjects.Attribute.Container.PictureList;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.SystemControls.BusinessObjects.HelpControl;
using GALVONIX.DesignerModel.GALVONIXControls;
using GALVONIX.DesignerModel.DynControl;

namespace GALVONIX.DesignerControler.Persistance
{
    public partial class TypePersist : IBasePersist<DynamicGraphic, IBaseItemList<DynamicGraphic>>, GALVONIX.LogicLayer.Contract.ITypePersist
    {
        #region Transport 2 UI Methods
        #region Control UI Elements

        #region DynamicChart
        /// <summary>
        /// Only size and name go back into the stored chart; opacity and the other attributes stay
        /// as they are in the business object.
        /// </summary>
        public static void setDynamicChartData(IChart DBItem, DynamicChart UIItem)
        {
            DBItem.Size = UIItem.ItemSize;
            DBItem.Name = UIItem.ItemName;
        }

        /// <summary>
        /// Copies the stored opacity, then puts the stored size into slot 0 of Data after passing
        /// it through SizeCheck together with the chart's MinSize.
        /// </summary>
        public static void setDynamicChartData(DynamicChart dynChart, IChart DBItem)
        {
            dynChart.Opacity = DBItem.Opacity;
            List<AttributeValue> data = dynChart.Data;
            // Slot 0 holds the size in every Data list in this file that carries one; the layout
            // variant and group lists use slot 1 instead.
            data[0].Value = SizeCheck(DBItem.Size, dynChart.MinSize);
            dynChart.Data = data;
        }
        #endregion
        #region Dynamic Barcode
        public static void setDynamicBarcodeData(IBarcode DBItem, DynamicBarcode UIItem)
        {
            DBItem.Size = UIItem.ItemSize;
            DBItem.Name = UIItem.ItemName;
        }
        /// <summary>
        /// Unlike the chart overload, this one copies no opacity and puts the stored size into slot
        /// 0 unchanged, without SizeCheck.
        /// </summary>
        public static void setDynamicBarcodeData(DynamicBarcode dynBarcode, IBarcode DBItem)
        {
            List<AttributeValue> data = dynBarcode.Data;
            data[0].Value = DBItem.Size;
            dynBarcode.Data = data;
        }
        #endregion
        #region Dynamic QRCode
        public static void setDynamicQRCodeData(IQRCode DBItem, DynamicQRCode UIItem)
        {
            DBItem.Size = UIItem.ItemSize;
            DBItem.Name = UIItem.ItemName;
        }
        /// <summary>
        /// This overload also changes the business object: DBItem.Size is replaced by CheckNewSize
        /// applied to the stored size and the UI item's current ItemSize.
        /// </summary>
        public static void setDynamicQRCodeData(DynamicQRCode dynBarcode, IQRCode DBItem)
        {
            List<AttributeValue> data = dynBarcode.Data;
            DBItem.Size = CheckNewSize(DBItem.Size, dynBarcode.ItemSize);
            // Comes after the assignment above, so slot 0 receives the adjusted size and the
            // business object and the UI item end up holding the same value.
            data[0].Value = DBItem.Size;
            dynBarcode.Data = data;
        }
        #endregion

        #region Dynamic DataGrid
        public static void setDataGridData(IDataGrid DBItem, DynamicDataGrid UIItem)
        {
            DBItem.Size = UIItem.ItemSize;
            DBItem.Name = UIItem.ItemName;
        }

        public static void setDataGridData(DynamicDataGrid dataGrid, IDataGrid DBItem)
        {
            dataGrid.Opacity = DBItem.Opacity;
            List<AttributeValue> data = dataGrid.Data;
            // Same pattern as the chart overload: stored opacity, then the stored size checked
            // against the grid's MinSize into slot 0.
            data[0].Value = SizeCheck(DBItem.Size, dataGrid.MinSize);
            dataGrid.Data = data;
        }
        #endregion
        #region Dynamic ReportViewer
        public static void setReportViewerData(IReportViewer DBItem, DynamicReportViewer UIItem)
        {
            DBItem.Size = UIItem.ItemSize;
            DBItem.Name = UIItem.ItemName;
        }

        public static void setReportViewerData(DynamicReportViewer reportViewer, IReportViewer DBItem)
        {
            reportViewer.Opacity = DBItem.Opacity;
            List<AttributeValue> data = reportViewer.Data;
            // The viewer's MinSize is passed to SizeCheck along with the stored size.
            data[0].Value = SizeCheck(DBItem.Size, reportViewer.MinSize);
            reportViewer.Data = data;
        }
        #endregion
        #region Dynamic WebBrowser
        public static void setDynamicWebBrowserData(IWebBrowser DBItem, DynamicWebBrowser UIItem)
        {
            DBItem.Size = UIItem.ItemSize;
            DBItem.Name = UIItem.ItemName;
        }

        public static void setDynamicWebBrowserData(DynamicWebBrowser webbrowser, IWebBrowser DBItem)
        {
            webbrowser.Opacity = DBItem.Opacity;
            List<AttributeValue> data = webbrowser.Data;
            // Follows the same opacity and size steps as the grid and report viewer overloads.
            data[0].Value = SizeCheck(DBItem.Size, webbrowser.MinSize);
            webbrowser.Data = data;
        }
        #endregion
        #endregion

        #region Symbol UI Elements

        #region Picture Area
        public static void setDynamicItemData(IContainerBase DBItem, DynPictureArea UIItem)
        {
            // Only size and name are written back; the display-object attributes that the UI-first
            // container and picture-area overloads read are not written here.
            DBItem.Size = UIItem.ItemSize;
            DBItem.Name = UIItem.ItemName;
        }

        /// <summary>
        /// Frame Color
        /// BackgroundColor
        /// FrameWidth
        /// LayoutInFrame
        /// FloatingSpace
        /// ContainerScale
        /// ContainerType
        /// ContainerPictureList
        /// NavLayer
        /// ContainerItemIndex
        /// </summary>
        /// <param name="container"></param>
        /// <param name="DBItem"></param>
        public static void setDynamicContainerData(DynContainer container, IContainer DBItem)
        {
            // Container slots: 0 size, 1 back color, 2 frame color, 3 frame width, 4 layout, 5
            // floating space, 6 scale, 9 container type, 10 nav layer. Slots 7 and 8 are not
            // touched. SizeCheck is called here without a MinSize.
            List<AttributeValue> data = container.Data;
            data[0].Value = SizeCheck(DBItem.Size);
            // Back color, frame color, frame width, container type and layout are read without
            // null checks, so those attribute objects must exist on the display object.
            data[1].Value = DBItem.ContainerDisplayObject.BackColor.ColorValue.Color;
            data[2].Value = DBItem.ContainerDisplayObject.FrameColor.ColorValue.Color;
            data[3].Value = DBItem.ContainerDisplayObject.FrameWidth.Value;
            data[9].Value = DBItem.ContainerDisplayObject.ContainerType.Value;
            data[4].Value = DBItem.ContainerDisplayObject.ContainerLayout.Value;
            // Optional attributes fall back when their attribute object is null: nav layer to 0,
            // floating space to Size(0,0), and scale to false.
            data[10].Value = DBItem.ContainerDisplayObject.NavLayer != null ? DBItem.ContainerDisplayObject.NavLayer.Value : 0;
            data[5].Value = DBItem.ContainerDisplayObject.FloatingSpace != null ? DBItem.ContainerDisplayObject.FloatingSpace.Value : new Size(0, 0);
            data[6].Value = DBItem.ContainerDisplayObject.ContainerScale != null ? DBItem.ContainerDisplayObject.ContainerScale.Value : false;
            container.Data = data;
        }
        /// <summary>
        /// Frame Color
        /// BackgroundColor
        /// FrameWidth
        /// LayoutInFrame
        /// FloatingSpace
        /// ContainerScale
        /// ContainerType
        /// PictureList
        /// NavLayer    --- not available in PictureArea
        /// ContainerItemIndex    --- not available in PictureArea
        /// </summary>
        /// <param name="pictArea"></param>
        /// <param name="DBItem"></param>
        public static void setDynamicPictureAreaData(DynPictureArea pictArea, IPictureArea DBItem)
        {
            // Picture-area slots 0 to 6 mean the same as in the container list; slot 7 gets the
            // Guid list from CreatePictureList.
            List<AttributeValue> data = pictArea.Data;
            data[0].Value = SizeCheck(DBItem.Size);
            data[1].Value = DBItem.PictureAreaDisplayObject.BackColor.ColorValue.Color;
            data[2].Value = DBItem.PictureAreaDisplayObject.FrameColor.ColorValue.Color;
            data[3].Value = DBItem.PictureAreaDisplayObject.FrameWidth.Value;
            data[4].Value = DBItem.PictureAreaDisplayObject.ContainerLayout.Value;
            data[5].Value = DBItem.PictureAreaDisplayObject.FloatingSpace != null ? DBItem.PictureAreaDisplayObject.FloatingSpace.Value : new Size(0, 0);
            data[6].Value = DBItem.PictureAreaDisplayObject.ContainerScale != null ? DBItem.PictureAreaDisplayObject.ContainerScale.Value : false;
            data[7].Value = CreatePictureList(DBItem.PictureAreaDisplayObject.PictureViewList);

            // The picture source is set before Data is assigned. It is the library's picture
            // manager when the element comes from the open library's database connection, and the
            // global PictureManager otherwise.
            pictArea.SetPictureAccess(IsLibItem(DBItem) ? (IPictureAccess)LibraryManager.Instance.PictureManager : (IPictureAccess)PictureManager.Instance); 
            pictArea.Data = data;
        }

        private static bool IsLibItem(IPictureElement dbItem)
        {
            // The test is true only when a library is open and the element's portal persists
            // through the very same connection object as the library data. The casts to object
            // force reference comparison rather than any overloaded ==. The portal cast throws if
            // the portal is not a PortalBaseInstType.
            if (Designer.Common.Library.LibraryManager.Instance.LibIsOpen
                && (object)((GALVONIX.Common.BusinessObjects.Portal.PortalBaseInstType)dbItem.Portal).PersistPortal.DBConnection
                == (object)Designer.Common.Library.LibraryManager.Instance.LibData.DbConnection)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Turns the attribute's reference list into the IDs of the real objects, in list order. A
        /// null attribute or a null or empty list gives an empty list, never null; for example, a
        /// list of three references gives three Guids.
        /// </summary>
        private static List<System.Guid> CreatePictureList(PictureList pictureList)
        {
            List<System.Guid> retVal = new List<Guid>();
            if (pictureList == null)
                return retVal;
            GALVONIX.Common.BusinessObjects.ReferenceList.ReferenceList newList = pictureList.Value;
            if (newList != null)
            {
                if (newList.Count > 0)
                {
                    for (int i = 0; i < newList.Count; i++)
                    {
                        retVal.Add(newList.GetElementAt(i).RealObject.ID);
                    }
                }
            }
            return retVal;
        }
        #endregion
        #region Layout Variant
        /// <summary>
        /// Layout variants carry no size, so only the name is written back.
        /// </summary>
        public static void setDynamicLayoutVariantData(ILayoutVariant DBItem, DynLayoutVariant UIItem)
        {
            DBItem.Name = UIItem.ItemName;
        }

        public static void setDynamicLayoutVariantData(DynLayoutVariant variant, ILayoutVariant DBItem)
        {
            // Slot 1 gets the target IDs of the variant's container list in order, and slot 0 is
            // left unchanged. A null container list gives an empty Guid list.
            List<AttributeValue> data = variant.Data;
           List<Guid> containerList =  new List<Guid>();
            var Pictlist = DBItem.LayoutDisplay.ContainerList.Value;
            if (Pictlist != null)
            {
                foreach (var elem in Pictlist.ListElements)
                {
                    containerList.Add(elem.Target.ID);
                }
            }
            data[1].Value = containerList;
            variant.Data = data;
        }
        #endregion
        #region Dynamic Wizard
        public static void setDynamicWizardData(IWizard DBItem, DynWizard UIWizard)
        {
            DBItem.Size = UIWizard.ItemSize;
            DBItem.Name = UIWizard.ItemName;
        }

        public static void setDynamicWizardData(DynWizard wizard, IWizard DBItem)
        {
            wizard.Opacity = DBItem.Opacity;
            List<AttributeValue> data = wizard.Data;
            // Like the pie chart, the wizard's size is checked without a MinSize, unlike the
            // controls that pass one.
            data[0].Value = SizeCheck(DBItem.Size);
            wizard.Data = data;
        }
        #endregion
        #region Dynamic HelpControl
        public static void setDynamicHelpControlData(IHelpControl DBItem, DynHelpControl UIHelpControl)
        {
            DBItem.Size = UIHelpControl.ItemSize;
            DBItem.Name = UIHelpControl.ItemName;
        }

        public static void setDynamicHelpControlData(DynHelpControl HelpControl, IHelpControl DBItem)
        {
            HelpControl.Opacity = DBItem.Opacity;
            List<AttributeValue> data = HelpControl.Data;
            data[0].Value = SizeCheck(DBItem.Size);
            // The layout sits behind a reference whose RealObject is cast to HelpControlLayout.
            // The cast throws if it is another type. Slots 1 to 11 then mirror its fields in a
            // fixed order.
            HelpControlLayout helpControlLayout = (HelpControlLayout)DBItem.HelpControlDisplayOjbect.HelpControlLayout.Value.RealObject;
            data[1].Value = helpControlLayout.NumberOfColumns;
            data[2].Value = helpControlLayout.PictureActive;
            data[3].Value = helpControlLayout.CauseActive;
            data[4].Value = helpControlLayout.ImpactActive;
            data[5].Value = helpControlLayout.PictureFillSide;
            data[6].Value = helpControlLayout.PictureOrientation;
            data[7].Value = helpControlLayout.HorizontalSplitterOrientation;
            data[8].Value = helpControlLayout.VerticalSplitterPos;
            data[9].Value = helpControlLayout.HorizontalSplitter1Pos;
            data[10].Value = helpControlLayout.HorizontalSplitter2Pos;
            data[11].Value = helpControlLayout.HorizontalSplitter3Pos;
            HelpControl.Data = data;
        }
        #endregion
        #region PieChart
        public static void setDynamicPieChartData(IPieChart DBItem, DynamicPieChart UIPieChart)
        {
            DBItem.Size = UIPieChart.ItemSize;
            DBItem.Name = UIPieChart.ItemName;
        }

        public static void setDynamicPieChartData(DynamicPieChart pieChart, IPieChart DBItem)
        {
            pieChart.Opacity = DBItem.Opacity;
            List<AttributeValue> data = pieChart.Data;
            data[0].Value = SizeCheck(DBItem.Size);
            pieChart.Data = data;
        }
        #endregion
        #region DynCustomControl
        public static void setDynamicCustomControlData(ICustomControl DBItem, DynCustomControl UIItem)
        {
            DBItem.Size = UIItem.ItemSize;
            DBItem.Name = UIItem.ItemName;
        }
        public static void setDynamicCustomControlData(DynCustomControl UIItem, ICustomControl DBItem)
        {
            UIItem.Opacity = DBItem.Opacity;
            var data = UIItem.Data;
            data[0].Value = SizeCheck(DBItem.Size, UIItem.MinSize);
            // The class name goes into slot 2 only when the attribute exists and holds a non-empty
            // string; otherwise slot 2 keeps whatever the UI item already had. Slot 1 is not
            // touched.
            if (DBItem.ControlDisplayObject.ClassName != null && !string.IsNullOrEmpty(DBItem.ControlDisplayObject.ClassName.Value))
            {
                data[2].Value = DBItem.ControlDisplayObject.ClassName.Value;
            }
            UIItem.Data = data;
        }
        #endregion
        #region Dynamic Tree Control
        public static void setDynamicTreeControlData(ITreeControl DBItem, DynamicTreeControl UIItem)
        {
            DBItem.Size = UIItem.ItemSize;
            DBItem.Name = UIItem.ItemName;
        }

        public static void setDynamicTreeControlData(DynamicTreeControl UIItem, ITreeControl DBItem)
        {
            UIItem.Opacity = DBItem.Opacity;
            List<AttributeValue> data = UIItem.Data;
            // The tree control follows the grid pattern: opacity, then the size checked against
            // MinSize.
            data[0].Value = SizeCheck(DBItem.Size, UIItem.MinSize);
            UIItem.Data = data;
        }
        #endregion
        #endregion

        #endregion


        #region Business Object 2 UI Methods

        internal static IStructureCreator GetStrctCreatorByPortal(DynamicTypeManager Manager)
        {
            // Each call builds a fresh StructureCreator on the type portal of the manager's
            // persist instance, so every group load or save works through its own creator.
            return new StructureCreator(Manager.Persist._TypePortal);
        }
        #region Groups
        private void setGroupData(GroupSet UIGroup, IStructure DBGroup)
        {
            // Instance shortcut that supplies this instance's own manager to the static overload.
            setGroupData(UIGroup, DBGroup, _Manager);
        }

        public static void setGroupData(GroupSet UIGroup, IStructure DBGroup, DynamicTypeManager Manager)
        {
            // Fills slot 1 of the group's Data with one PictureItem per structure element. Indexes
            // whose element cannot be resolved are skipped, so the array can be shorter than
            // Elements.Count. For example, four elements with the third unresolvable give an array
            // of three, and the fourth item moves to position 2.
            List<AttributeValue> data = UIGroup.Data;
            List<PictureItem> strctElements = new List<PictureItem>();

            IStructureCreator structCreator = GetStrctCreatorByPortal(Manager);                      

            #region Get Group Images
            for (int i = 0; i < DBGroup.Elements.Count; i++)
            {
                // The static method reaches the instance helpers through Manager.Persist, so the
                // manager's persist object does the item creation.
                PictureItem item = Manager.Persist.DoGetStructureItem(structCreator, Manager, DBGroup, i);
                if (item != null)
                    strctElements.Add(item);
            }
            #endregion
            data[1].Value = strctElements.ToArray();
            UIGroup.Data = data;
        }
        private PictureItem DoGetStructureItem(IStructureCreator structCreator, DynamicTypeManager Manager, IStructure DBGroup, int index)
        {
            // Resolves the element at the index in two steps: the element itself, then its label,
            // location, rotation and scale into an ItemGeometryData. IsType decides both times
            // whether the structure type or the instance is queried. The result is null when no
            // element exists at that index.
            PictureItem retVal = null;
            // Holds the picture element (Symbol or picture area).
            IPictureElement Key = null;
            if (DBGroup.IsType)
            {
                Key = structCreator.GetElementFromType(DBGroup.ID, index);
            }
            else
            {
                Key = structCreator.GetElementFromInstance(DBGroup.ID, index);
            }

            if (Key != null)
            {
                ItemGeometryData Data = new ItemGeometryData();
                if (DBGroup.IsType)
                {
                    //Returns the label (type id), location, rotation and scale of a particular element 
                    //from a particular structure type.
                    structCreator.GetElementTypeData(DBGroup.ID, index, ref Data);
                }
                else
                {
                    //Returns the label (instance id), location, rotation and scale of a particular element 
                    //from a particular structure instance.
                    structCreator.GetElementInstanceData(DBGroup.ID, index, ref Data);
                }
                
                //If Key is symbol
                if (Key.EnumType == eTypes.STYPE_SYMBOL)
                {
                    // Symbols get their own creation path; every other element kind, such as a
                    // picture area, goes through CreatePictureItem.
                    retVal = Manager.Persist.CreateStaticSymbol(Key, ref Data);
                }
                else
                {
                    retVal = Manager.Persist.CreatePictureItem(Key, ref Data);
                }
            }
            return retVal;
        }

        public static void setGroupData(IStructure DBGroup, GroupSet UIGroup, DynamicTypeManager Manager)
        {
            // Walks the array stored in slot 1 and uses each array position as the structure
            // element index for add or remove.
            PictureItem[] strctElements = UIGroup.Data[1].CValue<PictureItem[]>();

            IStructureCreator structCreator = GetStrctCreatorByPortal(Manager);

            for (int i = 0; i < strctElements.Length; i++)
            {
                Manager.Persist.AddRemoveTypeElement(structCreator, strctElements[i], Manager, DBGroup, i);
            }
        }
        private void AddRemoveTypeElement(IStructureCreator structCreator, PictureItem strctElement, DynamicTypeManager Manager, IStructure DBGroup, int index)
        {
            // An empty item marks a slot to clear: the type element at this index is removed, and
            // nothing is added for it.
            if (strctElement.IsEmpty)
            {
                structCreator.RemoveElementFromType(DBGroup.ID, index);
                return;
            }

            // When the type has no element at this index yet, the UIMap entry for the graphic's
            // DynType creates the business object from the UI graphic. Without a matching entry
            // nothing is created, and the geometry is still added below. The cast throws if the
            // item is not a DynamicGraphic.
            IPictureElement picElement = structCreator.GetElementFromType(DBGroup.ID, index);
            if (picElement == null)
            {
                DynamicGraphic graphic = (DynamicGraphic)strctElement;
                CreateBOFromUI method;
                if (Manager.Persist.UIMap.TryGetValue(graphic.DynType, out method))
                {
                    picElement = method(graphic, picElement);
                }
            }
            // Geometry is packed as origin, scaling pair and rotation, the same fields CreateItem
            // unpacks when a group is loaded.
            ItemGeometryData data = new ItemGeometryData(strctElement.Origin, new PointF(strctElement.ScalingX, strctElement.ScalingY), strctElement.Rotation);
            structCreator.AddTypeElement(DBGroup.ID, strctElement.ID, data);
        }
        #endregion

        #region BO 2 UI Mappings

        /// <summary>
        /// Creates a Picture Item from a Type element.
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Data"></param>
        /// <returns></returns>
        private PictureItem CreatePictureItem(IPictureElement Key, ref ItemGeometryData Data)
        {
            // The factory is looked up by the element's EnumType, so a kind missing from BOMap
            // throws KeyNotFoundException. The result must be a DynamicGraphic for the TypeID
            // assignment to succeed.
            PictureItem retVal = BOMap[Key.EnumType](Key);
            CreateItem(ref retVal, Data);
            ((DynamicGraphic)retVal).TypeID = Key.ID;
            return retVal;
        }

        /// <summary>
        /// Fills a PictureItem with all necessary elements (Position, Rotation, Scale, Bounding box, Connection and Handles)
        /// </summary>
        /// <param name="item"></param>
        /// <param name="Data"></param>
        private void CreateItem(ref PictureItem item, ItemGeometryData Data)
        {
            // The item is disconnected before its geometry is set. Every item created here goes on
            // the static layer index from Layer.Instance, whatever layer it had before.
            item.UnConnect();
            item.Origin = Data.Origin;
            item.Rotation = Data.Rotation;
            item.ScalingX = Data.Scaling.X;
            item.ScalingY = Data.Scaling.Y;
            item.Layer = Layer.Instance.StaticLayerIndex;
        }

        #endregion

        #endregion
    }
}
