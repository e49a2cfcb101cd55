/*
 * Copies the layout of an instance onto its dynamic type definition. The constructor first aligns
 * a group type's element order with the source. It then records one LayoutData per sub item of the
 * source in depth-first pre-order and registers itself as the notify target. DoExecute walks the
 * type tree in the same order and uses each element index to write a group element's position and,
 * for sized controls, its size through a structure creator obtained for that call. During the walk
 * each collection's connector is disabled while its children are written. Afterwards every
 * collected connector gets the list of changed origins and refreshes its visual item. Undo, redo
 * and the notify hooks return true without doing any work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.DesignerControler.TypeCommand;
using GALVONIX.DesignerModel.Group;
using GALVONIX.DesignerControler.Persistance;
using GALVONIX.Picture.LogicLayer;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.TypeCommand
{
    internal class SetTypeLayoutCommand : DesignerCommand, ICommandNotify
    {
        private DynamicFlatStruct _Type;
        /// <summary>
        /// Flat, depth-first list: each collection's entry is followed directly by the entries for
        /// all its descendants.
        /// </summary>
        private List<LayoutData> _LayoutData = new List<LayoutData>();
        /// <summary>
        /// Structure creator, set only for the length of DoExecute; SetGroupBOLogicLayout needs it.
        /// </summary>
        private IStructureCreator grc;
        /// <summary>
        /// Connectors in the order their collections were entered, outer before inner.
        /// </summary>
        private List<IItemConnector> _ToUpdate = new List<IItemConnector>();
        private List<Guid> _ConnectedIDs = new List<Guid>();

        public SetTypeLayoutCommand(DynamicFlatStruct Type, DynamicFlatStruct LayoutSource, NotifyCommand NotifyCmd)
        {
            if (LayoutSource.IsGroup)
            {
                // Reordering happens before the layout is read, so element indexes used later line
                // up with the source's order; the type manager is told only when
                // ReoderFromInstLayout reports a change.
                CheckElementOrder((GroupSet)Type,(GroupSet)LayoutSource);
            }
            // Top-level sub items are recorded against the source's own origin, and deeper ones
            // against their parent collection's origin.
            GetLayoutData(LayoutSource, LayoutSource.CValue<Point>((int)eVisualItemAttribute.eOrigin));
            _Type = Type;
            NotifyCmd.NotifyCommandTarget = this;
        }

        private void CheckElementOrder(GroupSet Type, GroupSet LayoutSource)
        {
            if (Type.ReoderFromInstLayout(LayoutSource))
                DynamicTypeManager.Instance.ReoderAOTypeElements(Type);
        }

        private void GetLayoutData(DynamicFlatStruct LayoutSource, Point Origin)
        {
            ReadOnlyCollection<PictureItem> AllSubItems = LayoutSource.SubItems;

            for (int i = 0; i < AllSubItems.Count; i++)
            {
                LayoutData d = new LayoutData(AllSubItems[i], Origin);
                _LayoutData.Add(d);
                // Recursing right after adding the collection keeps its children contiguous behind
                // it.
                if (AllSubItems[i].IsCollection)
                    GetLayoutData((DynamicFlatStruct)AllSubItems[i], AllSubItems[i].CValue<Point>((int)eVisualItemAttribute.eOrigin));
            }
        }

        /// <summary>
        /// Walks the type in the same depth-first order that GetLayoutData used, so idx advances in
        /// step with _LayoutData. Inside a group the element index i addresses the type's element.
        /// </summary>
        private void SetLayoutData(DynamicFlatStruct Type, ref int idx)
        {
            ReadOnlyCollection<PictureItem> AllSubItems = Type.SubItems;
            // The connector stays disabled while all children of this collection are written, and
            // it is recorded for the final refresh.
            IItemConnector Connector = GetConnector(Type);
            if (Connector != null)
            {
                Connector.Disable();
                _ToUpdate.Add(Connector);
                _ConnectedIDs.Add(Connector.BOID);
            }
            // Worked trace for sub items A, G (holding B and C) and D, with _LayoutData A,G,B,C,D:
            // A uses 0, G uses 1 and its children use 2 and 3; CountLayoutItems(G) is 2, so idx
            // becomes 3 and the loop step makes it 4 for D.
            for (int i = 0; i < AllSubItems.Count; i++, idx++)
            {
                SetItemData(AllSubItems[i], i, idx, Type);
                // Skipping by the count keeps idx aligned even for empty items, which SetItemData
                // ignores but GetLayoutData recorded.
                idx += CountLayoutItems(AllSubItems[i]);
            }

            if (Connector != null)
                Connector.Enable();
        }

        /// <summary>
        /// Counts the entries that GetLayoutData records below an item.
        /// </summary>
        private static int CountLayoutItems(PictureItem item)
        {
            int count = 0;
            // Non-collections add nothing; each child of a collection counts itself plus its own
            // descendants, so a group with two plain children returns 2.
            if (item.IsCollection)
                foreach (PictureItem sub in ((DynamicFlatStruct)item).SubItems)
                    count += 1 + CountLayoutItems(sub);
            return count;
        }

        private void SetItemData(PictureItem item, int index, int idx, DynamicFlatStruct Type)
        {
            // Empty items get neither layout nor recursion, yet they still occupy their slot in
            // _LayoutData.
            if (!item.IsEmpty)
            {
                LayoutData d = null;
                d = this._LayoutData[idx];

                if (item.IsCollection)
                {
                    // A collection's children come straight after it in _LayoutData. The shift by
                    // one points the recursion at the first child and is undone afterwards.
                    // The caller advances its own idx past the children.
                    idx++;
                    SetLayoutData((DynamicFlatStruct)item, ref idx);
                    idx--;
                }

                // Only elements of a group get business-object layout; items directly under a
                // non-group type are only recursed into.
                if (Type.IsGroup)
                    SetGroupBOLogicLayout(d, Type.ID, item, index);
            }
        }

        private static IItemConnector GetConnector(DynamicFlatStruct Type)
        {
            IItemConnector Connector = null;
            if (Type.IsCollection)
            {
                // An instance without its own connector falls back to the connector of the
                // registered type with the same ID.
                Connector = Type.Connector;
                if (Connector == null)
                    Connector = ((DynamicFlatStruct)DynamicTypeManager.Instance.GetItem(Type.ID)).Connector;
            }
            return Connector;
        }

        private void SetGroupBOLogicLayout(LayoutData data, Guid ParentID, PictureItem Item, int Index)
        {
            // Position is always written; size follows only for dynamic graphics of the listed
            // kinds.
            grc.SetElementTypePos(ParentID, Index, data.GetData());

            if (Item.IsDynamic && (Item is DynamicGraphic))
            {
                switch ((Item as DynamicGraphic).DynType)
                {
                    case DynamicGraphic.DynamicType.Bar:
                        (grc.GetElementFromType(ParentID, Index) as IBar).Size = data.Size;
                        break;
                    // Text elements get the size only when they are multi-line; constant and
                    // tag-bound text use different interfaces, and a null lookup skips the size.
                    case DynamicGraphic.DynamicType.Text:
                        IConstStringDisplay CSD;
                        if ((Item as DynamicText).Constant)
                        {
                            CSD = grc.GetElementFromType(ParentID, Index) as IConstStringDisplay;
                            if ((CSD != null) && (((TagDisplayObjectConst)CSD.Object).MultiLine.Value))
                                CSD.Size = data.Size;
                        }
                        else
                        {
                            ITagStringDisplay TSD;
                            TSD = grc.GetElementFromType(ParentID, Index) as ITagStringDisplay;
                            if ((TSD != null) && (((TagDisplayObjectString)TSD.Object).MultiLine.Value))
                                TSD.Size = data.Size;
                        }
                        break;
                    case DynamicGraphic.DynamicType.Button:
                        (grc.GetElementFromType(ParentID, Index) as IButtonKey).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.Slider:
                        (grc.GetElementFromType(ParentID, Index) as IWinControl).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.CheckBox:
                        (grc.GetElementFromType(ParentID, Index) as IWinControl).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.ComboBox:
                        (grc.GetElementFromType(ParentID, Index) as IWinControl).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.DataGrid:
                        (grc.GetElementFromType(ParentID, Index) as IDataGrid).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.Chart:
                        (grc.GetElementFromType(ParentID, Index) as IChart).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.Barcode:
                        (grc.GetElementFromType(ParentID, Index) as IBarcode).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.QRCode:
                        (grc.GetElementFromType(ParentID, Index) as IQRCode).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.WebBrowser:
                        (grc.GetElementFromType(ParentID, Index) as IWebBrowser).Size = data.Size;
                        break;
                    // Group and Picture elements share the container interface.
                    case DynamicGraphic.DynamicType.Group:
                    case DynamicGraphic.DynamicType.Picture:
                        (grc.GetElementFromType(ParentID, Index) as IContainerBase).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.ReportViewer:
                        (grc.GetElementFromType(ParentID, Index) as IReportViewer).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.Wizard:
                        (grc.GetElementFromType(ParentID, Index) as IWizard).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.Help:
                        (grc.GetElementFromType(ParentID, Index) as IHelpControl).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.PieChart:
                        (grc.GetElementFromType(ParentID, Index) as IPieChart).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.Custom:
                        (grc.GetElementFromType(ParentID, Index) as ICustomControl).Size = data.Size;
                        break;
                    case DynamicGraphic.DynamicType.Tree:
                        (grc.GetElementFromType(ParentID, Index) as ITreeControl).Size = data.Size;
                        break;
                }
            }
        }

        protected override bool DoExecute()
        {
            grc = TypePersist.GetStrctCreatorByPortal(DynamicTypeManager.Instance);
            int idx = 0;
            SetLayoutData(_Type, ref idx);
            // _Type is released after the walk; the connector list and grc carry what is still
            // needed.
            _Type = null;
            UpdateConnected();
            grc = null;
            return true;
        }

        private void UpdateConnected()
        {
            ChangedPropertyInfo layout = new ChangedPropertyInfo();

            // Walks backwards so inner collections, recorded after their parents, are refreshed
            // before their parents.
            for (int i = _ToUpdate.Count - 1; i >= 0; i--)
            {
                SetChangedInfo(layout, _ToUpdate[i]);
                _ToUpdate[i].UpdateVisuItem();
                // One info object is reused; clearing it after each refresh means a connector sees
                // only its own entries during UpdateVisuItem.
                layout.Clear();
            }
            _ToUpdate.Clear();
        }

        private void SetChangedInfo(ChangedPropertyInfo layout, IItemConnector Binder)
        {
            // Every connector gathered here must be a StructTypeConnector, or the cast throws.
            StructTypeConnector connector = (StructTypeConnector)Binder;
            ReadOnlyCollection<PictureItem> list = ((DynamicFlatStruct)Binder.ConnectedTo).SubItems;
            for (int i = 0; i < list.Count; i++)
            {
                // One origin entry per sub item, keyed by the item's ID and its position index.
                layout.Add((int)eVisualItemAttribute.eOrigin, list[i].ID, i);
            }
            connector.ChangedInfo = layout;
        }

        protected override bool RedoExecute()
        {
            return true;
        }

        protected override bool UndoExecute()
        {
            return true;
        }

        public bool NotifyUndo()
        {
            return true;
        }

        public bool NotifyRedo()
        {
            return true;
        }
    }
}//namespace GALVONIX.DesignerControler.TypeCommand
