using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Drawing;

using GALVONIX.Common.BusinessObjects;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Common.BusinessObjects.Interfaces;

using GALVONIX.Controls.Dialogs;
using GALVONIX.Designer.Common;
using GALVONIX.DesignerControler.Properties;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.Group;
using GALVONIX.GraphicEngine;
using GALVONIX.LogicLayer.Contract;
using GALVONIX.PictureDesign.BusinessObjects;
using ISymbol = GALVONIX.PictureDesign.BusinessObjects.Symbol.ISymbol;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.Ressources;
using GALVONIX.TextItem.BusinessObjects;
using GALVONIX.Picture.LogicLayer;
namespace GALVONIX.DesignerControler.Persistance
{
    /// <summary>
    /// Describe the picture part of this visutest
    /// </summary>
    public partial class TypePersist : IBasePersist<DynamicGraphic, IBaseItemList<DynamicGraphic>>, ITypePersist
    {
        #region BO Type -> UI Type

        /// <summary>
        /// Delegate used for visual description of BO type
        /// </summary>
        public delegate DynamicGraphic CreateUIFromBO(IPictureElement DBType);

        private enum AlignMode
        {
            Left,
            Middle,
            Right,
        }

        #region create static symbol

        /// <summary>
        /// create the static symbol from visualsymbol persisted data.
        /// </summary>
        private PictureItem CreateStaticSymbol(IPictureElement Key, ref ItemGeometryData Data)
        {
            // The key is cast straight to IStaticSymbol and its symbol to ISymbol, so any other
            // element type throws InvalidCastException here rather than returning null.
            ISymbol baseSym = (ISymbol)((IStaticSymbol)Key).Symbol.RealObject;
            // The stored binary data alone decides whether a text item or a symbol item is built;
            // the element type of Key does not.
            VisuSymbolEx fromData = VisuSymbolEx.CreateFromBinaryData(baseSym.Data);
            PictureItem item = null;
            if (fromData.IsTextItem)
            {
                item = StaticText.CreateNew(Key.Name, Key.ID, Data.Origin);
            }
            else
            {
                item = StaticSymbol.CreateNew(Key.Name, Key.ID, Data.Origin);
            }
            // The clone parent ID is copied before the item is filled so that CreateItem sees the
            // finished item.
            item.BOCloneParentID = baseSym.AOCloneParentID;
            // The graphic decoded from the stored data becomes the item's drawing; CreateItem then
            // applies the geometry in Data.
            item.Graphic = fromData;
            CreateItem(ref item, Data);
            return item;
        }

        #endregion

        #region UI Type -> BO Type

        private enum Order
        {
            Descending,
            Ascending
        }

        /// <summary>
        /// Delegate used for visual description of BO type
        /// </summary>
        private delegate IPictureElement CreateBOFromUI(DynamicGraphic Type, IPictureElement DBType);

        private enum DynamicMode
        {
            Constant,
            Range,
            Direct,
            List,
        };

        #endregion

        // BO -> UI factory map
        /// <summary>
        /// map of BO 2 UI implementation
        /// </summary>
        public class BOFactoryMap : Dictionary<eTypes, CreateUIFromBO> { }

        /// <summary>
        /// map of UI 2 BO implementation
        /// </summary>
        private class UIFactoryMap : Dictionary<DynamicGraphic.DynamicType, CreateBOFromUI> { }

        #region Set Data Manipulation

        private delegate void SetUIDataManager<BOType, UIType>(UIType UITypeInst, BOType BOTypeInst, DynamicTypeManager Manager);

        private delegate void SetBODataManager<BOType, UIType>(BOType BOTypeInst, UIType UITypeInst, DynamicTypeManager Manager);

        /// <summary>
        /// LibCreator, create the requested object.
        /// </summary>
        private delegate CtrlType LibCreator<CtrlType>(string CtrlName);

        private delegate IPictureElement LogicTypeCreate(string Name, Guid ID);

        private delegate void SetUIData<BOType, UIType>(UIType UITypeInst, BOType BOTypeInst);
        private delegate void SetBOData<BOType, UIType>(BOType BOTypeInst, UIType UITypeInst);

        // *** UI Type -- BO Type

        // Temporary data transfert function
        /// <summary>
        /// Delegate used for visual description of BO type
        /// </summary>
        private delegate void setBOTypeData<CtrlType, BOType>(BOType BO, CtrlType Ctrl);

        // Request genericity of delegate. Unfortunaly its not allow to declare delegate as ComponentModel<ControlType, BO>
        private delegate void SetDynamicData<UIType, BOType>(UIType UIInst, BOType BOInst) where UIType : DynamicGraphic;

        #endregion

        #endregion

        /// <summary>
        /// Save layer structure entries items.
        /// </summary>
        internal void SaveLayerItems(IStructure DBGroup, GroupSet UIGroup)
        {
            // Collects the stored entries in the order the UI group shows its sub items, so the
            // stored order follows the on-screen order.
            List<Base> lst = new List<Base>();
            ReadOnlyCollection<PictureItem> subItems = UIGroup.SubItems;
            for (int i = 0; i < subItems.Count; i++)
            {
                EntryBase entry = DBGroup.Elements.GetEntry(subItems[i].ID);
                // Sub items with no stored entry in this group are skipped, so the reorder list
                // can be shorter than the UI list.
                if (entry != null)
                {
                    lst.Add((Base)entry);
                }
            }
            // An empty list is never passed on; a group with no matching entries keeps its stored
            // order.
            if (lst.Count > 0)
            {
                DBGroup.Elements.ReOrderEntries(lst);
            }
        }

        /// <summary>
        /// this is the ligthgraylike color used for the silver resource
        /// </summary>
        private static Color ColorSilver = Color.FromArgb(204, 204, 204);
    }
}
