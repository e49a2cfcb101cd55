// Stand-in for the studio's picture model: a picture, its header data and its ordered list of items.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using GALVONIX.DesignerModel.ItemEvents;
namespace GALVONIX.DesignerModel
{
    public static class ItemAttributsID
    {
        public const int AttrName = AttrID.Name;
        public const int AttrPos = AttrID.Grafic_Position;
        public const int AttrSize = AttrID.Item_Size;
        public const int AttrType = 7;
        public const int AttrNumber = 8;
        public const int AttrBackgound = 9;
        public const int AttrPicture = 10;
        public const int AttrItems = 12;
    }
    public interface IPicture
    {
        Color BackColor { get; set; }
        Size Size { get; set; }
    }
    public class Picture : VisuItem, IPicture
    {
        public enum Attributes
        {
            Name = AttrID.Name,
            Picture_Size = ItemAttributsID.AttrSize,
            Picture_BackColor = ItemAttributsID.AttrBackgound,
            Picture_BackImage = ItemAttributsID.AttrPicture,
            Picture_GenericItems = ItemAttributsID.AttrItems,
            PictureID = 14,
            Picture_IStorage = 15,
            Picture_Reference = 16,
            Description = 17
        }
        private readonly List<PictureItem> _Items = new List<PictureItem>();
        public Picture()
        {
            SetValue(ItemAttributsID.AttrPicture, new ImageData());
        }
        protected Picture(string name, Guid id, int number, Point origin, Size size, Color backColor, PictureTypes type) : base(name, id)
        {
            SetValue(ItemAttributsID.AttrNumber, number);
            SetValue(ItemAttributsID.AttrPos, origin);
            SetValue(ItemAttributsID.AttrSize, size);
            SetValue(ItemAttributsID.AttrBackgound, backColor);
            SetValue(ItemAttributsID.AttrType, type);
            SetValue(ItemAttributsID.AttrPicture, new ImageData());
        }
        public static Picture CreateNew(string Name, Guid ID, int Number, Point Origin, Size Size, Color BackColor, PictureTypes Type)
        {
            return (Type & PictureTypes.SystemPicture) != 0 ? new SystemPicture(Name, ID, Number, Origin, Size, BackColor, Type) : new Picture(Name, ID, Number, Origin, Size, BackColor, Type);
        }
        public int Number
        {
            get => CValue<int>(ItemAttributsID.AttrNumber);
            set => SetAttribute(ItemAttributsID.AttrNumber, value);
        }
        public Point Origin
        {
            get => CValue<Point>(ItemAttributsID.AttrPos);
            set => SetAttribute(ItemAttributsID.AttrPos, value);
        }
        public Size Size
        {
            get => CValue<Size>(ItemAttributsID.AttrSize);
            set => SetAttribute(ItemAttributsID.AttrSize, value);
        }
        public PictureTypes PictureType
        {
            get => CValue<PictureTypes>(ItemAttributsID.AttrType);
            set => SetAttribute(ItemAttributsID.AttrType, value);
        }
        public Color BackColor
        {
            get => CValue<Color>(ItemAttributsID.AttrBackgound);
            set => SetAttribute(ItemAttributsID.AttrBackgound, value);
        }
        public ImageData BackImage
        {
            get => CValue<ImageData>(ItemAttributsID.AttrPicture);
            set => SetAttribute(ItemAttributsID.AttrPicture, value);
        }
        public CultureInfo Localize { get; set; }
        public object CloneBO { get; set; }
        public bool IsTemplatePicture => (PictureType & PictureTypes.TemplatePicture) != 0;
        public bool IsSystemPicture => (PictureType & PictureTypes.SystemPicture) != 0;
        public PictureItem[] Items => _Items.ToArray();
        public Picture Clone(string Name, Guid ID, int Number)
        {
            Picture c = CreateNew(Name, ID, Number, Origin, Size, BackColor, PictureType);
            c.SetValue(ItemAttributsID.AttrPicture, BackImage);
            c._Items.AddRange(_Items.Select(i => i.Clone()));
            return c;
        }
        public PictureItem GetItem(Guid ID) => FindItem(_Items, ID);
        public PictureItem GetItem(string Name) => _Items.Find(x => x.ItemName == Name);
        internal static PictureItem FindItem(IEnumerable<PictureItem> items, Guid ID)
        {
            foreach (PictureItem item in items)
            {
                if (item.ID == ID)
                    return item;
                PictureItem sub = FindItem(item.SubItems, ID);
                if (sub != null)
                    return sub;
            }
            return null;
        }
        public PictureItem GetCollectionItem(PictureItem Instance) => FindItem(_Items, Instance.ID);
        public bool ValidPictureItem(PictureItem Item, Point Position) => Item != null && new Rectangle(Point.Empty, Size).Contains(Position);
        public GALVONIXControls.DynLayoutVariant[] GetLayouts() => _Items.OfType<GALVONIXControls.DynLayoutVariant>().ToArray();
        public int GetItemIndex(PictureItem Item) => _Items.IndexOf(Item);
        public int IndexOf(PictureItem Item) => _Items.IndexOf(Item);
        public string GetUniqueItemName(string Name)
        {
            int i = 1;
            while (_Items.Any(x => x.ItemName == Name + i))
                i++;
            return Name + i;
        }
        public bool AddItem(PictureItem Item) => InsertItem(Item, _Items.Count);
        public bool InsertItem(PictureItem Item, int Index)
        {
            if (Item == null || _Items.Contains(Item) || !Events.BeforeSetChanged(this, ItemAttributsID.AttrItems, SetAction.Inserted, Item))
                return false;
            // An item that comes in under a name the picture already uses (a pasted copy) gets a name of its own.
            if (_Items.Any(x => x.ItemName == Item.ItemName))
                Item.ItemName = GetUniqueItemName(Item.ItemName.TrimEnd("0123456789".ToCharArray()));
            _Items.Insert(Math.Max(0, Math.Min(Index, _Items.Count)), Item);
            Events.AfterSetChanged(this, ItemAttributsID.AttrItems, SetAction.Inserted, Item);
            OnPropertyChanged("PictureItem");
            return true;
        }
        public bool AddRange(PictureItem[] Items)
        {
            bool ok = true;
            foreach (PictureItem item in Items)
                ok &= AddItem(item);
            return ok;
        }
        public bool InsertRange(PictureItem[] Items, int[] Positions)
        {
            bool ok = true;
            for (int i = 0; i < Items.Length; i++)
                ok &= InsertItem(Items[i], i < Positions.Length && Positions[i] >= 0 ? Positions[i] : _Items.Count);
            return ok;
        }
        public bool RemoveItem(PictureItem Item)
        {
            if (!_Items.Contains(Item) || !Events.BeforeSetChanged(this, ItemAttributsID.AttrItems, SetAction.Removed, Item))
                return false;
            _Items.Remove(Item);
            Events.AfterSetChanged(this, ItemAttributsID.AttrItems, SetAction.Removed, Item);
            OnPropertyChanged("PictureItem");
            return true;
        }
        public bool RemoveRange(PictureItem[] Items)
        {
            bool ok = true;
            foreach (PictureItem item in Items)
                ok &= RemoveItem(item);
            return ok;
        }
        public bool RenameItem(PictureItem Item, string NewName)
        {
            if (Item == null || _Items.Any(x => x != Item && x.ItemName == NewName))
                return false;
            return Item.SetAttribute(AttrID.Name, NewName);
        }
        public void ItemUpdate(PictureItem Item) => Events.AfterSetChanged(this, ItemAttributsID.AttrItems, SetAction.Changed, Item);
        public void DoReorder(PictureItem[] List) => ItemOrder.Reorder(_Items, List, () => Events.AfterSetChanged(this, ItemAttributsID.AttrItems, SetAction.Changed, null));
        public bool ItemListOneUp(PictureItem[] List) => ItemOrder.Move(_Items, List, 1, this);
        public bool ItemListOneDown(PictureItem[] List) => ItemOrder.Move(_Items, List, -1, this);
        public bool ItemListToTop(PictureItem[] List) => ItemOrder.Move(_Items, List, int.MaxValue, this);
        public bool ItemListToBottom(PictureItem[] List) => ItemOrder.Move(_Items, List, int.MinValue, this);
        public void Draw(Graphics g)
        {
            using (Brush b = new SolidBrush(BackColor))
                g.FillRectangle(b, new Rectangle(Point.Empty, Size));
            foreach (PictureItem item in _Items)
                item.Draw(g);
        }
    }
    public static class PictureFactory
    {
        public static Picture CreateNew(string Name, Guid ID, int Number, Point Origin, Size Size, Color BackColor, PictureTypes Type) => Picture.CreateNew(Name, ID, Number, Origin, Size, BackColor, Type);
    }
    public class SystemPicture : Picture
    {
        internal SystemPicture(string name, Guid id, int number, Point origin, Size size, Color backColor, PictureTypes type) : base(name, id, number, origin, size, backColor, type)
        {
        }
    }
    internal static class ItemOrder
    {
        public static void Reorder(List<PictureItem> items, PictureItem[] order, Action changed)
        {
            List<PictureItem> given = order.Where(x => x != null && items.Contains(x)).ToList();
            List<PictureItem> rest = items.Where(x => !given.Contains(x)).ToList();
            items.Clear();
            items.AddRange(given);
            items.AddRange(rest);
            changed?.Invoke();
        }
        public static bool Move(List<PictureItem> items, PictureItem[] move, int step, VisuItem owner)
        {
            List<PictureItem> sel = move.Where(items.Contains).ToList();
            if (sel.Count == 0)
                return false;
            if (step == int.MaxValue || step == int.MinValue)
            {
                items.RemoveAll(sel.Contains);
                if (step == int.MaxValue)
                    items.AddRange(sel);
                else
                    items.InsertRange(0, sel);
            }
            else
            {
                IEnumerable<int> idx = sel.Select(x => items.IndexOf(x)).OrderBy(i => step > 0 ? -i : i);
                foreach (int i in idx)
                {
                    int j = i + step;
                    if (j < 0 || j >= items.Count || sel.Contains(items[j]))
                        continue;
                    PictureItem t = items[i];
                    items[i] = items[j];
                    items[j] = t;
                }
            }
            owner.Events.AfterSetChanged(owner, ItemAttributsID.AttrItems, SetAction.Changed, null);
            return true;
        }
    }
}
