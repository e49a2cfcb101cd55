// Stand-in for the control library's list view items, sub-items, columns and event data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace Infragistics.Win.UltraWinListView
{
    public enum UltraListViewStyle { Details, List, Icons, SmallIcons, Thumbnails, Tiles }
    public enum Sorting { None, Ascending, Descending }
    public enum SelectionType { Default, Single, Extended }
    public enum CheckBoxStyle { None, CheckBox }
    public enum UltraListViewAction { FirstItem, SelectAll }
    public class UltraListViewColumnBase
    {
        internal readonly ColumnHeader Header = new ColumnHeader();
        internal Sorting SortState;
        internal UltraListView Owner;
        public string Key { get; set; }
        public string Text { get => Header.Text; set => Header.Text = value; }
        internal bool FitsContent;
        // A width of -1 makes the column as wide as its longest text, also once rows are added.
        public int Width
        {
            get => Header.Width;
            set
            {
                Header.Width = value;
                FitsContent = value == -1;
            }
        }
        /// <summary>
        /// VisiblePositionInDetailsView is only stored: columns stay in the order they were added,
        /// where the library's list view moves a column to this position in the details view.
        /// </summary>
        public int VisiblePositionInDetailsView { get; set; }
        public Type DataType { get; set; }
        public IComparer SortComparer { get; set; }
        public Sorting Sorting
        {
            get => SortState;
            set
            {
                SortState = value;
                Owner?.OnSortingChanged(this);
            }
        }
    }
    public class UltraListViewMainColumn : UltraListViewColumnBase
    {
    }
    public class UltraListViewSubItemColumn : UltraListViewColumnBase
    {
        public UltraListViewSubItemColumn()
        {
        }
        public UltraListViewSubItemColumn(string key)
        {
            Key = key;
            Text = key;
        }
    }
    public class UltraListViewSubItemColumnsCollection : Collection<UltraListViewSubItemColumn>
    {
        private readonly UltraListView _Owner;
        internal UltraListViewSubItemColumnsCollection(UltraListView owner)
        {
            _Owner = owner;
        }
        public UltraListViewSubItemColumn Add(string key)
        {
            UltraListViewSubItemColumn column = new UltraListViewSubItemColumn(key);
            Add(column);
            return column;
        }
        public void AddRange(UltraListViewSubItemColumn[] columns)
        {
            foreach (UltraListViewSubItemColumn column in columns)
                Add(column);
        }
        protected override void InsertItem(int index, UltraListViewSubItemColumn item)
        {
            item.Owner = _Owner;
            base.InsertItem(index, item);
            _Owner.RebuildColumns();
        }
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _Owner.RebuildColumns();
        }
        protected override void ClearItems()
        {
            base.ClearItems();
            _Owner.RebuildColumns();
        }
    }
    public class UltraListViewSubItem
    {
        private readonly UltraListViewItem _Item;
        private object _Value;
        internal UltraListViewSubItem(UltraListViewItem item)
        {
            _Item = item;
            Appearance.Changed += (s, e) => _Item.Owner?.Invalidate();
        }
        public object Value { get => _Value; set { _Value = value; _Item.Refresh(); } }
        public Appearance Appearance { get; } = new Appearance();
        public object Tag { get; set; }
    }
    public class UltraListViewSubItemsCollection
    {
        private readonly UltraListViewItem _Item;
        private readonly Dictionary<string, UltraListViewSubItem> _SubItems = new Dictionary<string, UltraListViewSubItem>();
        internal UltraListViewSubItemsCollection(UltraListViewItem item)
        {
            _Item = item;
        }
        public int Count => _Item.Owner?.SubItemColumns.Count ?? _SubItems.Count;
        public UltraListViewSubItem this[string key]
        {
            get
            {
                if (!_SubItems.TryGetValue(key ?? string.Empty, out UltraListViewSubItem sub))
                    _SubItems[key ?? string.Empty] = sub = new UltraListViewSubItem(_Item);
                return sub;
            }
        }
        public UltraListViewSubItem this[int index] => this[_Item.Owner != null ? _Item.Owner.SubItemColumns[index].Key : _SubItems.Keys.ElementAt(index)];
        internal object ValueOf(string key) => _SubItems.TryGetValue(key ?? string.Empty, out UltraListViewSubItem sub) ? sub.Value : null;
    }
    public class UltraListViewItem
    {
        internal readonly ListViewItem Lvi;
        internal UltraListView Owner;
        private object _Value;
        private bool _Visible = true;
        private CheckState _CheckState;
        public UltraListViewItem()
        {
            Lvi = new ListViewItem { Tag = this };
            SubItems = new UltraListViewSubItemsCollection(this);
            Appearance.Changed += (s, e) => Refresh();
        }
        public string Key { get; set; }
        public object Value { get => _Value; set { _Value = value; Refresh(); } }
        public string Text => _Value?.ToString() ?? string.Empty;
        public object Tag { get; set; }
        public Appearance Appearance { get; } = new Appearance();
        public UltraListViewSubItemsCollection SubItems { get; }
        public bool Visible
        {
            get => _Visible;
            set
            {
                if (_Visible == value)
                    return;
                _Visible = value;
                Owner?.Sync(this);
            }
        }
        public CheckState CheckState
        {
            get => _CheckState;
            set
            {
                if (_CheckState == value)
                    return;
                _CheckState = value;
                Refresh();
                Owner?.OnItemCheckStateChanged(this);
            }
        }
        public void Activate()
        {
            if (Lvi.ListView != null)
                Lvi.Focused = true;
        }
        public void BringIntoView()
        {
            // Mono's list view throws while it is sized below the row it scrolls to; the row stays where it is.
            try
            {
                if (Lvi.ListView != null)
                    Lvi.EnsureVisible();
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }
        // Copies the item's values into the row the list view shows.
        internal void Refresh()
        {
            Lvi.Text = Text;
            if (Owner == null)
                return;
            bool syncing = Owner.Syncing;
            Owner.Syncing = true;
            Lvi.Checked = _CheckState != CheckState.Unchecked;
            Lvi.ImageKey = Owner.ImageKey(Appearance.Image as Image);
            UltraListViewSubItemColumnsCollection columns = Owner.SubItemColumns;
            while (Lvi.SubItems.Count > columns.Count + 1)
                Lvi.SubItems.RemoveAt(Lvi.SubItems.Count - 1);
            for (int i = 0; i < columns.Count; i++)
            {
                string text = SubItems.ValueOf(columns[i].Key)?.ToString() ?? string.Empty;
                if (i + 1 < Lvi.SubItems.Count)
                    Lvi.SubItems[i + 1].Text = text;
                else
                    Lvi.SubItems.Add(text);
            }
            Owner.Syncing = syncing;
        }
    }
    public class UltraListViewItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly UltraListView _Owner;
        private readonly List<UltraListViewItem> _Items = new List<UltraListViewItem>();
        internal UltraListViewItemsCollection(UltraListView owner)
        {
            _Owner = owner;
        }
        public int Count => _Items.Count;
        public UltraListViewItem this[int index] => _Items[index];
        public UltraListViewItem this[string key] => _Items.FirstOrDefault(i => i.Key == key);
        public UltraListViewItem Add(string key) => Add(new UltraListViewItem { Key = key });
        public UltraListViewItem Add(UltraListViewItem item)
        {
            _Items.Add(item);
            item.Owner = _Owner;
            item.Refresh();
            _Owner.Sync(item);
            return item;
        }
        public void Remove(UltraListViewItem item)
        {
            if (!_Items.Remove(item))
                return;
            item.Owner = null;
            _Owner.Sync(item);
        }
        public void Clear()
        {
            foreach (UltraListViewItem item in _Items)
                item.Owner = null;
            _Items.Clear();
            _Owner.ClearRows();
        }
        internal int ShownBefore(UltraListViewItem item) => _Items.TakeWhile(i => i != item).Count(i => i.Lvi.ListView == _Owner);
        public IEnumerator<UltraListViewItem> GetEnumerator() => _Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public class UltraListViewSelectedItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly UltraListView _Owner;
        internal UltraListViewSelectedItemsCollection(UltraListView owner)
        {
            _Owner = owner;
        }
        private List<UltraListViewItem> Current => _Owner.SelectedRows();
        public int Count => Current.Count;
        public UltraListViewItem this[int index] => Current[index];
        public void Add(UltraListViewItem item)
        {
            if (item != null && item.Lvi.ListView == _Owner)
                item.Lvi.Selected = true;
        }
        public void Clear()
        {
            foreach (UltraListViewItem item in Current)
                item.Lvi.Selected = false;
        }
        public IEnumerator<UltraListViewItem> GetEnumerator() => Current.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public class UltraListViewItemUIElement : UIElement
    {
        public UltraListViewItemUIElement(UltraListViewItem item, Rectangle rect) : base(rect, item)
        {
            Item = item;
        }
        public UltraListViewItem Item { get; }
    }
    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);
    public delegate void ItemCheckStateChangedEventHandler(object sender, ItemCheckStateChangedEventArgs e);
    public delegate void ItemDoubleClickEventHandler(object sender, ItemDoubleClickEventArgs e);
    public delegate void ToolTipDisplayingEventHandler(object sender, ToolTipDisplayingEventArgs e);
    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(UltraListViewSelectedItemsCollection selectedItems)
        {
            SelectedItems = selectedItems;
        }
        public UltraListViewSelectedItemsCollection SelectedItems { get; }
    }
    public class ItemCheckStateChangedEventArgs : EventArgs
    {
        public ItemCheckStateChangedEventArgs(UltraListViewItem item)
        {
            Item = item;
        }
        public UltraListViewItem Item { get; }
    }
    public class ItemDoubleClickEventArgs : EventArgs
    {
        public ItemDoubleClickEventArgs(UltraListViewItem item)
        {
            Item = item;
        }
        public UltraListViewItem Item { get; }
    }
    public class ToolTipDisplayingEventArgs : CancelEventArgs
    {
        public ToolTipDisplayingEventArgs(UltraListViewItem item)
        {
            Item = item;
        }
        public UltraListViewItem Item { get; }
    }
}
