// Stand-in for the control library's list view: keyed items shown in a list view with views, sorting, check boxes and events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ListSorting = Infragistics.Win.UltraWinListView.Sorting;
namespace Infragistics.Win.UltraWinListView
{
    public class UltraListViewItemSettings
    {
        private readonly UltraListView _Owner;
        internal UltraListViewItemSettings(UltraListView owner)
        {
            _Owner = owner;
        }
        public DefaultableBoolean AllowEdit { get => _Owner.LabelEdit ? DefaultableBoolean.True : DefaultableBoolean.False; set => _Owner.LabelEdit = value == DefaultableBoolean.True; }
        public bool HideSelection { get => _Owner.HideSelection; set => _Owner.HideSelection = value; }
        /// <summary>
        /// HotTracking is only stored in this stub and no row is highlighted under the mouse,
        /// unlike the library's list view.
        /// </summary>
        public bool HotTracking { get; set; }
        public SelectionType SelectionType { get => _Owner.MultiSelect ? SelectionType.Extended : SelectionType.Single; set => _Owner.MultiSelect = value != SelectionType.Single; }
        /// <summary>
        /// SelectedAppearance is only stored; selected rows are drawn in the system's highlight
        /// colours whatever it holds.
        /// </summary>
        public Appearance SelectedAppearance { get; } = new Appearance();
    }
    public class UltraListViewDetailsSettings
    {
        private readonly UltraListView _Owner;
        internal UltraListViewDetailsSettings(UltraListView owner)
        {
            _Owner = owner;
        }
        /// <summary>
        /// ColumnHeaderAppearance is only stored; headers are always drawn in the default way.
        /// </summary>
        public Appearance ColumnHeaderAppearance { get; set; } = new Appearance();
        public CheckBoxStyle CheckBoxStyle { get => _Owner.CheckBoxes ? CheckBoxStyle.CheckBox : CheckBoxStyle.None; set => _Owner.CheckBoxes = value == CheckBoxStyle.CheckBox; }
    }
    public class UltraListViewEventManager
    {
        /// <summary>
        /// AllEventsEnabled here holds back only the selection, check state and double-click
        /// events; ViewChanged, MouseEnterElement, MouseLeaveElement and ToolTipDisplaying still
        /// fire while it is false, unlike the library, where it turns off every event.
        /// </summary>
        public bool AllEventsEnabled { get; set; } = true;
    }
    public class UltraListView : ListView, ISupportInitialize
    {
        private readonly Dictionary<Image, string> _ImageKeys = new Dictionary<Image, string>();
        private readonly ToolTip _Tip = new ToolTip();
        private UltraListViewStyle _View = UltraListViewStyle.Icons;
        private Appearance _Appearance;
        private UltraListViewItemUIElement _Hover;
        internal bool Syncing;
        public UltraListView()
        {
            Items = new UltraListViewItemsCollection(this);
            SelectedItems = new UltraListViewSelectedItemsCollection(this);
            SubItemColumns = new UltraListViewSubItemColumnsCollection(this);
            MainColumn = new UltraListViewMainColumn { Owner = this, Width = 120 };
            ItemSettings = new UltraListViewItemSettings(this);
            ViewSettingsDetails = new UltraListViewDetailsSettings(this);
            SmallImageList = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
            LargeImageList = new ImageList { ImageSize = new Size(32, 32), ColorDepth = ColorDepth.Depth32Bit };
            FullRowSelect = true;
            OwnerDraw = true;
            RebuildColumns();
            ApplyView();
        }
        public new UltraListViewItemsCollection Items { get; }
        public new UltraListViewSelectedItemsCollection SelectedItems { get; }
        public UltraListViewMainColumn MainColumn { get; }
        public UltraListViewSubItemColumnsCollection SubItemColumns { get; }
        public UltraListViewItemSettings ItemSettings { get; }
        public UltraListViewDetailsSettings ViewSettingsDetails { get; }
        public UltraListViewEventManager EventManager { get; } = new UltraListViewEventManager();
        public Appearance Appearance { get => _Appearance ?? (Appearance = new Appearance()); set => _Appearance = value.Attach(this); }
        /// <summary>
        /// UseFlatMode is only stored and changes no drawing in this stub.
        /// </summary>
        public DefaultableBoolean UseFlatMode { get; set; }
        public new UIElementBorderStyle BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? UIElementBorderStyle.None : UIElementBorderStyle.Default;
            set => base.BorderStyle = value == UIElementBorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
        }
        public new UltraListViewStyle View
        {
            get => _View;
            set
            {
                if (_View == value)
                    return;
                _View = value;
                ApplyView();
                ViewChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler ViewChanged;
        public new event ItemSelectionChangedEventHandler ItemSelectionChanged;
        public event ItemCheckStateChangedEventHandler ItemCheckStateChanged;
        public event ItemDoubleClickEventHandler ItemDoubleClick;
        public event ToolTipDisplayingEventHandler ToolTipDisplaying;
        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;
        private IEnumerable<UltraListViewColumnBase> AllColumns => new UltraListViewColumnBase[] { MainColumn }.Concat(SubItemColumns);
        public UltraListViewItem ItemFromPoint(Point point) => GetItemAt(point.X, point.Y)?.Tag as UltraListViewItem;
        public void PerformAction(UltraListViewAction action)
        {
            List<UltraListViewItem> shown = base.Items.Cast<ListViewItem>().Select(i => (UltraListViewItem)i.Tag).ToList();
            if (action == UltraListViewAction.SelectAll && MultiSelect)
                shown.ForEach(SelectedItems.Add);
            else if (action == UltraListViewAction.FirstItem && shown.Count > 0)
            {
                SelectedItems.Clear();
                SelectedItems.Add(shown[0]);
                shown[0].Activate();
            }
        }
        /// <summary>
        /// Only the view and each column's key, width and sorting are written, in a format of this
        /// stub's own, so LoadFromXml reads back what this method wrote but not a layout file saved
        /// by the library's control.
        /// </summary>
        public void SaveAsXml(string fileName)
        {
            new XElement("listview", new XAttribute("view", (int)_View), AllColumns.Select(c => new XElement("column",
                new XAttribute("key", c.Key ?? string.Empty), new XAttribute("width", c.Width), new XAttribute("sorting", (int)c.Sorting)))).Save(fileName);
        }
        public void LoadFromXml(string fileName)
        {
            XElement root = XElement.Load(fileName);
            View = (UltraListViewStyle)(int)root.Attribute("view");
            foreach (XElement x in root.Elements("column"))
            {
                UltraListViewColumnBase column = AllColumns.FirstOrDefault(c => (c.Key ?? string.Empty) == (string)x.Attribute("key"));
                if (column == null)
                    continue;
                column.Width = (int)x.Attribute("width");
                column.Sorting = (ListSorting)(int)x.Attribute("sorting");
            }
        }
        public void BeginInit()
        {
        }
        public void EndInit() => ApplyView();
        // Shows the item's row when it belongs to this list and is visible, removes it otherwise.
        internal void Sync(UltraListViewItem item)
        {
            bool shown = item.Lvi.ListView == this, show = item.Owner == this && item.Visible;
            if (shown == show)
                return;
            Syncing = true;
            if (show && ListViewItemSorter != null)
            {
                base.Items.Add(item.Lvi);
                Sort();
            }
            else if (show)
                base.Items.Insert(Items.ShownBefore(item), item.Lvi);
            else
                base.Items.Remove(item.Lvi);
            foreach (UltraListViewColumnBase column in AllColumns.Where(c => c.FitsContent && show))
                AutoResizeColumn(column.Header.Index, ColumnHeaderAutoResizeStyle.ColumnContent);
            Syncing = false;
        }
        internal void ClearRows()
        {
            Syncing = true;
            base.Items.Clear();
            _ImageKeys.Clear();
            SmallImageList.Images.Clear();
            LargeImageList.Images.Clear();
            Syncing = false;
        }
        internal List<UltraListViewItem> SelectedRows() => base.SelectedItems.Cast<ListViewItem>().Select(i => (UltraListViewItem)i.Tag).ToList();
        internal string ImageKey(Image image)
        {
            if (image == null)
                return string.Empty;
            if (!_ImageKeys.TryGetValue(image, out string key))
            {
                _ImageKeys[image] = key = "i" + _ImageKeys.Count;
                SmallImageList.Images.Add(key, image);
                LargeImageList.Images.Add(key, image);
            }
            return key;
        }
        internal void RebuildColumns()
        {
            Columns.Clear();
            Columns.Add(MainColumn.Header);
            foreach (UltraListViewSubItemColumn column in SubItemColumns)
                Columns.Add(column.Header);
            foreach (UltraListViewItem item in Items)
                item.Refresh();
        }
        // One column sorts at a time; the rows are sorted by its comparer or by its values.
        internal void OnSortingChanged(UltraListViewColumnBase column)
        {
            foreach (UltraListViewColumnBase other in AllColumns.Where(c => c != column && column.Sorting != ListSorting.None))
                other.SortState = ListSorting.None;
            UltraListViewColumnBase sorted = AllColumns.FirstOrDefault(c => c.Sorting != ListSorting.None);
            ListViewItemSorter = sorted == null ? null : new RowComparer(sorted);
        }
        internal void OnItemCheckStateChanged(UltraListViewItem item)
        {
            if (EventManager.AllEventsEnabled)
                ItemCheckStateChanged?.Invoke(this, new ItemCheckStateChangedEventArgs(item));
        }
        private void ApplyView()
        {
            switch (_View)
            {
                case UltraListViewStyle.Details: base.View = System.Windows.Forms.View.Details; break;
                case UltraListViewStyle.List: base.View = System.Windows.Forms.View.List; break;
                case UltraListViewStyle.SmallIcons: base.View = System.Windows.Forms.View.SmallIcon; break;
                case UltraListViewStyle.Tiles: base.View = System.Windows.Forms.View.Tile; break;
                // Thumbnails falls here and shows as large icons with 64-pixel images instead of
                // the library's thumbnail view.
                default: base.View = System.Windows.Forms.View.LargeIcon; break;
            }
            int size = _View == UltraListViewStyle.Thumbnails ? 64 : 32;
            if (LargeImageList.ImageSize.Width == size)
                return;
            LargeImageList.Images.Clear();
            LargeImageList.ImageSize = new Size(size, size);
            foreach (KeyValuePair<Image, string> image in _ImageKeys)
                LargeImageList.Images.Add(image.Value, image.Key);
        }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!Syncing && EventManager.AllEventsEnabled)
                ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(SelectedItems));
        }
        protected override void OnItemCheck(ItemCheckEventArgs e)
        {
            if (!Syncing && (base.Items[e.Index].Tag as UltraListViewItem)?.CheckState == CheckState.Indeterminate)
                e.NewValue = e.CurrentValue;
            base.OnItemCheck(e);
        }
        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            base.OnItemChecked(e);
            UltraListViewItem item = e.Item.Tag as UltraListViewItem;
            if (!Syncing && item != null && item.CheckState != CheckState.Indeterminate)
                BeginInvoke((Action)(() => item.CheckState = e.Item.Checked ? CheckState.Checked : CheckState.Unchecked));
        }
        protected override void OnAfterLabelEdit(LabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            if (e.Label != null && !e.CancelEdit)
                ((UltraListViewItem)base.Items[e.Item].Tag).Value = e.Label;
        }
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
            UltraListViewColumnBase column = AllColumns.ElementAt(e.Column);
            column.Sorting = column.Sorting == ListSorting.Ascending ? ListSorting.Descending : ListSorting.Ascending;
        }
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            UltraListViewItem item = ItemFromPoint(e.Location);
            if (item != null && EventManager.AllEventsEnabled)
                ItemDoubleClick?.Invoke(this, new ItemDoubleClickEventArgs(item));
        }
        // The library's list selects the row under a plain left press before it raises MouseDown.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            UltraListViewItem item = ItemFromPoint(e.Location);
            if (item != null && !item.Lvi.Selected && e.Button == MouseButtons.Left && ModifierKeys == Keys.None)
            {
                SelectedItems.Clear();
                SelectedItems.Add(item);
            }
            base.OnMouseDown(e);
        }
        // Reports the item under the mouse as an element entered or left, and offers its tooltip.
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            UltraListViewItem item = ItemFromPoint(e.Location);
            if (item == _Hover?.Item)
                return;
            LeaveHover();
            if (item == null)
                return;
            _Hover = new UltraListViewItemUIElement(item, item.Lvi.Bounds);
            MouseEnterElement?.Invoke(this, new UIElementEventArgs(_Hover));
            ToolTipDisplayingEventArgs args = new ToolTipDisplayingEventArgs(item);
            ToolTipDisplaying?.Invoke(this, args);
            _Tip.SetToolTip(this, args.Cancel ? null : item.Text);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            LeaveHover();
        }
        private void LeaveHover()
        {
            if (_Hover != null)
                MouseLeaveElement?.Invoke(this, new UIElementEventArgs(_Hover));
            _Hover = null;
        }
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e) => e.DrawDefault = true;
        protected override void OnDrawItem(DrawListViewItemEventArgs e) => e.DrawDefault = base.View != System.Windows.Forms.View.Details;
        // Sub-items of the details view may show an image instead of their text.
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            UltraListViewItem item = e.Item.Tag as UltraListViewItem;
            Image image = e.ColumnIndex > 0 && item != null && e.ColumnIndex <= SubItemColumns.Count ? item.SubItems[SubItemColumns[e.ColumnIndex - 1].Key].Appearance.Image as Image : null;
            if (image == null)
            {
                e.DrawDefault = true;
                return;
            }
            e.DrawBackground();
            if (e.Item.Selected)
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            int s = Math.Min(16, e.Bounds.Height);
            e.Graphics.DrawImage(image, e.Bounds.X + (e.Bounds.Width - s) / 2, e.Bounds.Y + (e.Bounds.Height - s) / 2, s, s);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _Tip.Dispose();
            base.Dispose(disposing);
        }
        private class RowComparer : IComparer
        {
            private readonly UltraListViewColumnBase _Column;
            public RowComparer(UltraListViewColumnBase column)
            {
                _Column = column;
            }
            public int Compare(object x, object y)
            {
                UltraListViewItem a = (UltraListViewItem)((ListViewItem)x).Tag, b = (UltraListViewItem)((ListViewItem)y).Tag;
                int r = _Column.SortComparer?.Compare(a, b) ?? Comparer.Default.Compare(ValueOf(a), ValueOf(b));
                return _Column.Sorting == ListSorting.Descending ? -r : r;
            }
            private object ValueOf(UltraListViewItem item) => _Column is UltraListViewMainColumn ? item.Text : item.SubItems.ValueOf(_Column.Key);
        }
    }
}
