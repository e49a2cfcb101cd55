// Stand-in for the studio's picture model: a group of picture items handled as one structure type.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
namespace GALVONIX.DesignerModel.Group
{
    public class GroupSet : DynamicFlatStruct
    {
        private TypePortal _TypePortal;
        private InstancePortal _InstPortal;
        protected GroupSet(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.Group)
        {
            SetD(1, new PictureItem[0]);
        }
        public static GroupSet CreateNew(string Name, Guid ID, Point Origin) => new GroupSet(Name, ID, Origin);
        public static new ItemAction GetItemAction() => ItemAction.Movement | ItemAction.Rotate | ItemAction.Scaling | ItemAction.EditProps;
        public override ItemAction CanDo => GetItemAction();
        public override bool IsGroup => true;
        // A group is kept in the control layer, where the group persistence connects its elements.
        public override bool IsControl => true;
        // A copy holds copies of the elements, which belong to it.
        public override PictureItem Clone()
        {
            GroupSet c = (GroupSet)base.Clone();
            c.Elements = c._SubItems.ToArray();
            return c;
        }
        public void SetTypePortal(TypePortal Portal) => _TypePortal = Portal;
        public void SetInstPortal(InstancePortal Portal) => _InstPortal = Portal;
        public PictureItem[] Elements
        {
            get => D<PictureItem[]>(1) ?? new PictureItem[0];
            set
            {
                SetD(1, value ?? new PictureItem[0]);
                RefreshItem();
            }
        }
        public List<PictureItem> Items => new List<PictureItem>(_SubItems);
        public override void RefreshItem()
        {
            _SubItems = new List<PictureItem>(Elements);
            _SubItems.ForEach(i => i.CollectionItemParent = this);
            Rectangle r = Rectangle.Empty;
            foreach (PictureItem item in _SubItems)
                r = r.IsEmpty ? item.Bounds : Rectangle.Union(r, item.Bounds);
            if (!r.IsEmpty)
                SetValue(AttrID.Item_Size, r.Size);
            base.RefreshItem();
        }
        public PictureItem GetItem(Guid ID) => Picture.FindItem(_SubItems, ID);
        private bool Reordered(List<PictureItem> list)
        {
            Elements = list.ToArray();
            return true;
        }
        public void DoReorder(PictureItem[] List)
        {
            List<PictureItem> list = new List<PictureItem>(_SubItems);
            ItemOrder.Reorder(list, List, null);
            Reordered(list);
        }
        private bool Move(PictureItem[] List, int Step)
        {
            List<PictureItem> list = new List<PictureItem>(_SubItems);
            return ItemOrder.Move(list, List, Step, this) && Reordered(list);
        }
        public bool ItemListOneUp(PictureItem[] List) => Move(List, 1);
        public bool ItemListOneDown(PictureItem[] List) => Move(List, -1);
        public bool ItemListToTop(PictureItem[] List) => Move(List, int.MaxValue);
        public bool ItemListToBottom(PictureItem[] List) => Move(List, int.MinValue);
        public bool ReoderFromInstLayout(GroupSet LayoutSource)
        {
            List<Guid> order = LayoutSource.Elements.Select(e => e.TypeID != Guid.Empty ? e.TypeID : e.ID).ToList();
            List<PictureItem> list = _SubItems.OrderBy(e => order.IndexOf(e.ID) < 0 ? int.MaxValue : order.IndexOf(e.ID)).ToList();
            return !list.SequenceEqual(_SubItems) && Reordered(list);
        }
        public void StaticElementsUpdate(StaticSymbol Change)
        {
            foreach (PictureItem item in _SubItems)
            {
                if (item is StaticSymbol s && (s.TypeID == Change.ID || s.ItemName == Change.ItemName))
                    s.Graphic = (GraphicEngine.VisuSymbolEx)Change.Graphic?.Clone();
                else
                    (item as DynamicGraphic)?.StaticSymbolUpdate(Change);
            }
            RefreshItem();
        }
    }
}
