// Stand-in for the studio's attribute grid: a tree of items (pictures, picture elements, their entries) beside a grid with the selected items' attributes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Common.BusinessObjects.Property;
using GALVONIX.Controls.Base.Row;
using GALVONIX.Controls.Contract.Row;
using GALVONIX.Controls.Grid;
using GALVONIX.Controls.Grid.ColumnDefinition;
using GALVONIX.Controls.Grid.TableDefinition;
using GALVONIX.Controls.Tree;
using GALVONIX.Dialogs.PictureInterfaces.Instance;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.PictureDesign.UILogicLayer.TreeGridItems;
namespace GALVONIX.PictureDesign.UILogicLayer.TreeGridItems
{
    public abstract class BaseItem : GALVONIX.PictureDesign.UILogicLayer.Controls.ITreeGridItem
    {
        protected GALVONIXNode _TreeNode;
        protected IGTIRow _DetailGridRow;
        protected List<GALVONIX.PictureDesign.UILogicLayer.Controls.ITreeGridItem> _ChildElements = new List<GALVONIX.PictureDesign.UILogicLayer.Controls.ITreeGridItem>();
        public object Tag { get; set; }
        public GALVONIXNode TreeNode => _TreeNode;
        public IGTIRow DetailGridRow => _DetailGridRow;
        public virtual IList<GALVONIX.PictureDesign.UILogicLayer.Controls.ITreeGridItem> GetChildElementList() => _ChildElements;
    }
}
namespace GALVONIX.PictureDesign.UILogicLayer.Controls
{
    public interface ITreeGridItem
    {
        object Tag { get; set; }
        GALVONIXNode TreeNode { get; }
        IGTIRow DetailGridRow { get; }
        IList<ITreeGridItem> GetChildElementList();
    }
    public class TreeAttributeGridArgs : EventArgs
    {
        public TreeAttributeGridArgs(List<ITreeGridItem> items)
        {
            Items = items;
        }
        public List<ITreeGridItem> Items { get; }
    }
    public delegate void TreeAttributeGridEventHandler(object sender, TreeAttributeGridArgs args);
    internal class AttributeOwnerItem : BaseItem
    {
        public AttributeOwnerItem(IAttributeOwner owner, EntryBase entry)
        {
            Owner = owner;
            Entry = entry;
            Tag = owner;
            _TreeNode = new GALVONIXNode(owner?.Name ?? "");
            GALVONIXRow root = GridRows.Row(null, owner?.Name ?? "", owner?.GetType().Name ?? "");
            if (owner != null)
            {
                GridRows.PropertyRow(root, owner, typeof(IAttributeOwner).GetProperty(nameof(IAttributeOwner.Name)), () => _TreeNode.Text = owner.Name);
                foreach (AttributeBase attribute in owner.Attributes ?? new List<AttributeBase>())
                {
                    GALVONIXRow group = GridRows.Row(root, attribute.Name ?? attribute.GetType().Name, "");
                    foreach (var p in attribute.GetType().GetProperties().Where(p => p.DeclaringType != typeof(AttributeBase) && p.GetIndexParameters().Length == 0))
                    {
                        if (GridRows.IsSimple(p.PropertyType))
                            GridRows.PropertyRow(group, attribute, p);
                        else if (p.GetValue(attribute) is ColorProperty color)
                            GridRows.ValueRow(group, p.Name, () => color.ColorValue.Color, v => color.Value = new GALVONIX.ProjectData.BusinessObjects.Colors.ExtendedColor((Color)v, Guid.Empty).GetReferenceObject(), new ColorCellEditor());
                        else if (p.GetValue(attribute) is PropertyBase value && value.GetType().GetProperty("Value") is var v && v != null && GridRows.IsSimple(v.PropertyType))
                            GridRows.PropertyRow(group, value, v, null, p.Name);
                    }
                }
            }
            if (entry != null)
            {
                GALVONIXRow group = GridRows.Row(root, nameof(Entry), "");
                foreach (string name in new[] { nameof(EntryBase.X), nameof(EntryBase.Y), nameof(EntryBase.Rotation), nameof(EntryBase.Visible) })
                    GridRows.PropertyRow(group, entry, typeof(EntryBase).GetProperty(name));
            }
            _DetailGridRow = root;
            if (owner is IStructure structure)
                foreach (EntryBase element in structure.Elements)
                    _ChildElements.Add(new AttributeOwnerItem(element.ReferenceElement, element));
        }
        public IAttributeOwner Owner { get; }
        public EntryBase Entry { get; }
    }
    // Opens the studio's colour dialog on a colour cell and gives the cell the chosen colour.
    internal class ColorCellEditor : GALVONIX.Controls.Base.Cell.GALVONIXCellButtonEditor
    {
        public static IProjectData ProjectData;
        public override void Clicked(GALVONIX.Controls.Contract.Cell.IGTICell cellsource)
        {
            if (ProjectData?.DialogReg.GetDialogByDbKey("ColorSelectDialog") is GALVONIX.Controls.Dialogs.Interfaces.IColorSelectDialog dialog)
            {
                dialog.SelectedColorValue = cellsource.Value is Color color ? color : Color.Empty;
                if (dialog.ShowDialog() == DialogResult.OK)
                    cellsource.Value = dialog.SelectedColorValue;
            }
        }
    }
    // A cell of several selected items: shows their value where all agree, sets the value on all of them.
    internal class CommonCell : GALVONIX.Controls.Base.Cell.GALVONIXCell
    {
        private readonly List<GALVONIX.Controls.Contract.Cell.IGTICell> _Cells;
        public CommonCell(IGTIRow row, int idx, List<GALVONIX.Controls.Contract.Cell.IGTICell> cells) : base(row, idx)
        {
            _Cells = cells;
            _Editor = cells[0].Editor;
            _DependentCells.AddRange(cells);
        }
        public override object Value
        {
            get => _Cells.All(c => Equals(c.Value, _Cells[0].Value)) ? _Cells[0].Value : null;
            set => _Cells.ForEach(c => c.Value = value);
        }
    }
    public class TreeAttributeGrid : UserControl
    {
        private readonly List<ITreeGridItem> _Items = new List<ITreeGridItem>();
        private readonly Dictionary<IGTIRow, ITreeGridItem> _OverviewRows = new Dictionary<IGTIRow, ITreeGridItem>();
        private readonly TreeView _Tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit } };
        private readonly ToolStrip _MenuBar = new ToolStrip { Visible = false };
        private readonly ToolStripLabel _MenuLabel = new ToolStripLabel();
        private List<ITreeGridItem> _Selected = new List<ITreeGridItem>();
        private AttributeDisplayType _DisplayType;
        private bool _ShowMenuBar;
        private bool _Selecting;
        private List<IPropertyOwner> _Shown = new List<IPropertyOwner>();
        public TreeAttributeGrid()
        {
            var detail = new GridTableDefinition();
            detail.Columns.Add(new GridColumnDefinition("Name", "Name", 150, true));
            detail.Columns.Add(new GridColumnDefinition(GALVONIX.Ressources.Texte.Picture_AttriConv_Col_Detail_Value_Name, GALVONIX.Ressources.Texte.Picture_AttriConv_Col_Detail_Value_Name, 150));
            GridView.SetTableDefinition(detail);
            GridView.SizeToFitScreen();
            var overview = new GridTableDefinition();
            overview.Columns.Add(new GridColumnDefinition("Name", "Name", 150, true));
            OverViewGrid.SetTableDefinition(overview);
            OverViewGrid.SizeToFitScreen();
            LeftMainSplitter.Panel1.Controls.Add(_Tree);
            LeftMainSplitter.Panel1.Controls.Add(OverViewGrid);
            MainSplitter.Panel1.Controls.Add(LeftMainSplitter);
            MainSplitter.Panel2.Controls.Add(GridView);
            _MenuBar.Items.Add(_MenuLabel);
            Controls.Add(MainSplitter);
            Controls.Add(_MenuBar);
            _Tree.AfterSelect += (s, e) =>
            {
                if (!_Selecting && e.Action != TreeViewAction.Unknown && e.Node?.Tag is ITreeGridItem item)
                    SelectItems(new List<ITreeGridItem> { item });
            };
            OverViewGrid.GridView.SelectionChanged += (s, e) =>
            {
                if (!_Selecting && OverViewGrid.GridView.Focused && OverViewGrid.GridView.CurrentRow?.Tag is IGTIRow row && _OverviewRows.TryGetValue(row, out ITreeGridItem item))
                    SelectItems(new List<ITreeGridItem> { item });
            };
            KeyEventHandler escape = (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    SwitchFocus?.Invoke(this, EventArgs.Empty);
            };
            _Tree.KeyDown += escape;
            GridView.GridView.KeyDown += escape;
            CurrentDisplayType = AttributeDisplayType.TreeView;
        }
        public event TreeAttributeGridEventHandler AfterSelectedItems;
        public event EventHandler SwitchFocus;
        public SplitContainer MainSplitter { get; } = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Vertical };
        public SplitContainer LeftMainSplitter { get; } = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, Panel2Collapsed = true };
        public GALVONIXGrid GridView { get; } = new GALVONIXGrid { Dock = DockStyle.Fill };
        public GALVONIXGrid OverViewGrid { get; } = new GALVONIXGrid { Dock = DockStyle.Fill };
        public IProjectData ProjectData { get; private set; }
        public bool IsOpen { get; private set; }
        public bool ExpandAddedRows { get; set; }
        public bool ShowMenuBar
        {
            get => _ShowMenuBar;
            set => _MenuBar.Visible = _ShowMenuBar = value;
        }
        public AttributeDisplayType CurrentDisplayType
        {
            get => _DisplayType;
            set
            {
                _DisplayType = value;
                _Tree.Visible = value == AttributeDisplayType.TreeView;
                OverViewGrid.Visible = value != AttributeDisplayType.TreeView;
            }
        }
        public void Init(IProjectData projectData) => ProjectData = ColorCellEditor.ProjectData = projectData;
        public void UnInit()
        {
            Clear();
            ProjectData = null;
        }
        public void Open() => IsOpen = true;
        public void Close() => IsOpen = false;
        public void BeginUpdate() => _Tree.BeginUpdate();
        public void EndUpdate() => _Tree.EndUpdate();
        public void Clear()
        {
            _Items.Clear();
            _Selected.Clear();
            _OverviewRows.Clear();
            _Tree.Nodes.Clear();
            _Tree.ImageList.Images.Clear();
            OverViewGrid.Clear();
            GridView.Clear();
        }
        public List<ITreeGridItem> AddNode(List<ITreeGridItem> items)
        {
            foreach (ITreeGridItem item in items.Where(i => i != null))
            {
                _Items.Add(item);
                GALVONIXNode node = BuildNode(item);
                _Tree.Nodes.Add(node);
                ApplyIcons(node);
                if (ExpandAddedRows)
                    node.ExpandAll();
            }
            RefreshOverview();
            return items;
        }
        public List<ITreeGridItem> AddNode(List<IAttributeOwner> owners) => AddNode(owners.Select(o => (ITreeGridItem)new AttributeOwnerItem(o, null)).ToList());
        public List<ITreeGridItem> AddNode(List<EntryBase> entries) => AddNode(entries.Select(e => (ITreeGridItem)new AttributeOwnerItem(e.ReferenceElement, e)).ToList());
        private GALVONIXNode BuildNode(ITreeGridItem item)
        {
            GALVONIXNode node = item.TreeNode ?? new GALVONIXNode(Convert.ToString(item.Tag));
            node.Tag = item;
            node.Nodes.Clear();
            foreach (ITreeGridItem child in item.GetChildElementList().Where(c => c != null))
                node.Nodes.Add(BuildNode(child));
            return node;
        }
        private static void ApplyIcons(TreeNode node)
        {
            (node as GALVONIXNode)?.ApplyIcon();
            foreach (TreeNode child in node.Nodes)
                ApplyIcons(child);
        }
        public void RemoveNode(List<ITreeGridItem> items)
        {
            foreach (ITreeGridItem item in items.Where(i => i != null))
            {
                _Items.Remove(item);
                _Selected.Remove(item);
                (item.TreeNode ?? _Tree.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Tag == item))?.Remove();
            }
            RefreshOverview();
            ShowDetails();
        }
        public void RemoveNode(List<IAttributeOwner> owners) => RemoveNode(owners.Select(FindOwner).ToList());
        public void RemoveNode(List<EntryBase> entries) => RemoveNode(entries.Select(FindEntry).ToList());
        private void RefreshOverview()
        {
            _Selecting = true;
            OverViewGrid.Clear();
            _OverviewRows.Clear();
            foreach (ITreeGridItem item in _Items)
                _OverviewRows[GridRows.Row(null, item.TreeNode?.Text ?? Convert.ToString(item.Tag))] = item;
            OverViewGrid.AddRow(_OverviewRows.Keys);
            _Selecting = false;
        }
        public void SelectItems(List<ITreeGridItem> items)
        {
            _Selected = items.Where(i => i != null).ToList();
            _Selecting = true;
            _Tree.SelectedNode = _Selected.FirstOrDefault()?.TreeNode;
            foreach (DataGridViewRow row in OverViewGrid.GridView.Rows)
                row.Selected = row.Tag is IGTIRow r && _OverviewRows.TryGetValue(r, out ITreeGridItem item) && _Selected.Contains(item);
            _Selecting = false;
            ShowDetails();
            AfterSelectedItems?.Invoke(this, new TreeAttributeGridArgs(new List<ITreeGridItem>(_Selected)));
        }
        public void SelectItems(List<IAttributeOwner> owners) => SelectItems(owners.Select(FindOwner).ToList());
        // Several selected items show the rows they have in common (same caption at the same place), as one set;
        // a change of a shown element or entry (a move, a size change) shows the new values.
        private void ShowDetails()
        {
            _Shown.ForEach(o => o.AfterPropertyChanged -= Shown_AfterPropertyChanged);
            _Shown = _Selected.OfType<AttributeOwnerItem>().SelectMany(i => new object[] { i.Owner, i.Entry }).OfType<IPropertyOwner>().Distinct().ToList();
            _Shown.ForEach(o => o.AfterPropertyChanged += Shown_AfterPropertyChanged);
            GridView.Clear();
            List<IGTIRow> rows = _Selected.Select(i => i.DetailGridRow).Where(r => r != null).ToList();
            GridView.AddRow(rows.Count > 1 ? new IGTIRow[] { CommonRow(null, rows) } : rows);
        }
        private void Shown_AfterPropertyChanged(IPropertyOwner sender, PropertyChangedEventArgs args) =>
            GridView.Refresh(GridView.GridView.Rows.Cast<DataGridViewRow>().Select(r => r.Tag).OfType<IGTIRow>().SelectMany(r => Enumerable.Range(0, r.CellCount).Select(r.GetCell)).ToList());
        private static string Caption(IGTIRow row) => Convert.ToString(row.GetCell(0)?.Value);
        private static GALVONIXRow CommonRow(GALVONIXRow parent, List<IGTIRow> rows)
        {
            var common = new GALVONIXRow(parent);
            for (int i = 0; i < rows.Min(r => r.CellCount); i++)
                common.Cells.Add(new CommonCell(common, i, rows.Select(r => r.GetCell(i)).ToList()));
            foreach (IGTIRow child in rows[0].GetChildRows())
            {
                List<IGTIRow> same = rows.Select(r => r.GetChildRows().FirstOrDefault(c => Caption(c) == Caption(child))).ToList();
                if (same.All(c => c != null))
                    common.ChildRows.Add(CommonRow(common, same));
            }
            return common;
        }
        public void UpdateAttributeGrid() => ShowDetails();
        private IEnumerable<ITreeGridItem> Descendants(ITreeGridItem item) => item == null ? Enumerable.Empty<ITreeGridItem>() : item.GetChildElementList().Where(c => c != null).SelectMany(c => new[] { c }.Concat(Descendants(c)));
        private ITreeGridItem FindOwner(IAttributeOwner owner) => _Items.OfType<AttributeOwnerItem>().FirstOrDefault(i => i.Owner == owner);
        private ITreeGridItem FindEntry(EntryBase entry) => _Items.OfType<AttributeOwnerItem>().FirstOrDefault(i => i.Entry == entry);
        private static void SetIcon(ITreeGridItem item, Image image)
        {
            if (item?.TreeNode != null)
                item.TreeNode.Icon = image;
        }
        public void SetAttributeOwnerImage(IAttributeOwner owner, Image image) => SetIcon(FindOwner(owner), image);
        public void SetAttributeOwnerImage(EntryBase entry, Image image) => SetIcon(FindEntry(entry), image);
        public void UpdateAttributeOwnerImage(IAttributeOwner owner, Image image) => SetIcon(FindOwner(owner), image);
        public void SetAttributeChildImage(IAttributeOwner parent, IAttributeOwner child, Image image) => SetIcon(Descendants(FindOwner(parent)).OfType<AttributeOwnerItem>().FirstOrDefault(i => i.Owner == child), image);
        public void SetAttributeChildImage(EntryBase parent, EntryBase child, Image image) => SetIcon(Descendants(FindEntry(parent)).OfType<AttributeOwnerItem>().FirstOrDefault(i => i.Entry == child), image);
        public void SetAttributeChildImage(IAttributeOwner parent, Guid childID, Image image) => SetIcon(Descendants(FindOwner(parent)).OfType<AttributeOwnerItem>().FirstOrDefault(i => i.Owner?.ID == childID || i.Entry?.ID == childID), image);
        public void SetUltraToolbarForType(IAttributeOwner type) => _MenuLabel.Text = type?.Name;
        public void SetUltraToolbarForInst(List<IAttributeOwner> instances) => _MenuLabel.Text = string.Join(", ", instances.Select(i => i.Name));
        public void DisableGrid(bool disable) => GridView.IsReadOnly = disable;
        public void ExpandAll() => _Tree.ExpandAll();
        public void SetOverviewPanel(Control panel)
        {
            LeftMainSplitter.Panel2.Controls.Clear();
            if (panel != null)
            {
                panel.Dock = DockStyle.Fill;
                LeftMainSplitter.Panel2.Controls.Add(panel);
            }
            LeftMainSplitter.Panel2Collapsed = panel == null;
        }
    }
}
