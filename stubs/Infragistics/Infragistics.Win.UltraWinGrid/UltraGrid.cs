// Stand-in for the control library's grid: a data grid view with a display layout of band, columns, rows and hit-testing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace Infragistics.Win.UltraWinGrid
{
    public enum RowSelectorHeaderStyle { Default, ExtendFirstColumn }
    public enum RowSelectorNumberStyle { None, RowIndex }
    public enum AutoFitStyle { None, ResizeAllColumns }
    public enum SortIndicator { None, Ascending, Descending }
    public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }
    public enum Activation { AllowEdit, Disabled }
    public class UltraGridColumnHeader
    {
        private readonly DataGridViewColumn _Column;
        internal UltraGridColumnHeader(DataGridViewColumn column)
        {
            _Column = column;
        }
        public string Caption { get => _Column.HeaderText; set => _Column.HeaderText = value; }
        public int VisiblePosition { get => _Column.DisplayIndex; set => _Column.DisplayIndex = Math.Min(value, _Column.DataGridView.Columns.Count - 1); }
    }
    public class UltraGridColumn
    {
        internal readonly DataGridViewColumn Column;
        internal UltraGridColumn(DataGridViewColumn column)
        {
            Column = column;
            Header = new UltraGridColumnHeader(column);
        }
        public string Key => Column.Name;
        public UltraGridColumnHeader Header { get; }
        public Type DataType => Column.ValueType ?? typeof(object);
        public bool IsReadOnly => Column.ReadOnly;
        public bool Hidden { get => !Column.Visible; set => Column.Visible = !value; }
        /// <summary>
        /// AllowRowFiltering is only stored in this stub and no filter UI appears, unlike the
        /// library's grid.
        /// </summary>
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public Activation CellActivation { get => Column.ReadOnly ? Activation.Disabled : Activation.AllowEdit; set => Column.ReadOnly = value == Activation.Disabled; }
        public SortIndicator SortIndicator
        {
            get => Column.HeaderCell.SortGlyphDirection == SortOrder.Ascending ? SortIndicator.Ascending : Column.HeaderCell.SortGlyphDirection == SortOrder.Descending ? SortIndicator.Descending : SortIndicator.None;
            set
            {
                DataGridView grid = Column.DataGridView;
                // When the grid is bound to a list that cannot sort, only the glyph is set and the
                // rows keep their order, whereas the library's grid sorts its rows itself.
                if (value != SortIndicator.None && (grid.DataSource == null || grid.DataSource is System.ComponentModel.IBindingList list && list.SupportsSorting))
                    grid.Sort(Column, value == SortIndicator.Ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
                Column.HeaderCell.SortGlyphDirection = value == SortIndicator.Ascending ? SortOrder.Ascending : value == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
            }
        }
        public void PerformAutoResize(PerformAutoSizeType type) => Column.DataGridView.AutoResizeColumn(Column.Index, type == PerformAutoSizeType.VisibleRows ? DataGridViewAutoSizeColumnMode.DisplayedCells : DataGridViewAutoSizeColumnMode.AllCells);
    }
    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGrid _Grid;
        internal ColumnsCollection(UltraGrid grid)
        {
            _Grid = grid;
        }
        public int Count => _Grid.Columns.Count;
        public UltraGridColumn this[int index] => _Grid.Wrap(_Grid.Columns[index]);
        public UltraGridColumn this[string key] => _Grid.Columns.Contains(key) ? _Grid.Wrap(_Grid.Columns[key]) : null;
        public IEnumerator<UltraGridColumn> GetEnumerator() => _Grid.Columns.Cast<DataGridViewColumn>().Select(_Grid.Wrap).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public class UltraGridBand
    {
        internal UltraGridBand(UltraGrid grid)
        {
            Columns = new ColumnsCollection(grid);
        }
        public ColumnsCollection Columns { get; }
    }
    public class UltraGridOverride
    {
        private readonly UltraGrid _Grid;
        internal UltraGridOverride(UltraGrid grid)
        {
            _Grid = grid;
        }
        /// <summary>
        /// RowSelectorHeaderStyle is only stored and changes nothing on screen, unlike the
        /// library's grid, where it shapes the header area above the row selectors.
        /// </summary>
        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
        public RowSelectorNumberStyle RowSelectorNumberStyle { get; set; }
        public DefaultableBoolean RowSelectors { get => _Grid.RowHeadersVisible ? DefaultableBoolean.True : DefaultableBoolean.False; set => _Grid.RowHeadersVisible = value != DefaultableBoolean.False; }
    }
    public class UltraGridRow
    {
        private readonly DataGridViewRow _Row;
        internal UltraGridRow(DataGridViewRow row)
        {
            _Row = row;
        }
        public bool Activated
        {
            get => _Row.DataGridView?.CurrentRow == _Row;
            set
            {
                DataGridViewCell cell = _Row.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (value && cell != null)
                    _Row.DataGridView.CurrentCell = cell;
            }
        }
    }
    public class UltraGridCell
    {
        private readonly DataGridViewCell _Cell;
        internal UltraGridCell(DataGridViewCell cell, UltraGridColumn column)
        {
            _Cell = cell;
            Column = column;
        }
        public UltraGridColumn Column { get; }
        public bool CanEnterEditMode => !_Cell.ReadOnly && !_Cell.DataGridView.ReadOnly;
    }
    public class UltraGridLayout
    {
        private readonly UltraGrid _Grid;
        internal UltraGridLayout(UltraGrid grid)
        {
            _Grid = grid;
            // The layout here always has a single band over every column of the grid, unlike the
            // library's grid, which gives each level of hierarchical data a band of its own.
            Bands = new[] { new UltraGridBand(grid) };
            Override = new UltraGridOverride(grid);
        }
        public UltraGridBand[] Bands { get; }
        public UltraGridOverride Override { get; }
        public AutoFitStyle AutoFitStyle
        {
            get => _Grid.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill ? AutoFitStyle.ResizeAllColumns : AutoFitStyle.None;
            set => _Grid.AutoSizeColumnsMode = value == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
        }
        public List<UltraGridRow> Rows => _Grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => new UltraGridRow(r)).ToList();
        public UIElement UIElement => new GridElement(_Grid);
        private class GridElement : UIElement
        {
            private readonly UltraGrid _Grid;
            public GridElement(UltraGrid grid) : base(grid.ClientRectangle, grid)
            {
                _Grid = grid;
            }
            // A point on a cell gives the cell's element, whose context is the cell.
            public override UIElement ElementFromPoint(Point point)
            {
                DataGridView.HitTestInfo hit = _Grid.HitTest(point.X, point.Y);
                if (hit.Type != DataGridViewHitTestType.Cell)
                    return base.ElementFromPoint(point);
                DataGridViewCell cell = _Grid[hit.ColumnIndex, hit.RowIndex];
                return new UIElement(_Grid.GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false), new UltraGridCell(cell, _Grid.Wrap(cell.OwningColumn)));
            }
        }
    }
    public class UltraGrid : DataGridView
    {
        private readonly Dictionary<DataGridViewColumn, UltraGridColumn> _Columns = new Dictionary<DataGridViewColumn, UltraGridColumn>();
        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout(this);
        }
        public UltraGridLayout DisplayLayout { get; }
        internal UltraGridColumn Wrap(DataGridViewColumn column)
        {
            if (!_Columns.TryGetValue(column, out UltraGridColumn wrapped))
                _Columns[column] = wrapped = new UltraGridColumn(column);
            return wrapped;
        }
        protected override void OnColumnRemoved(DataGridViewColumnEventArgs e)
        {
            _Columns.Remove(e.Column);
            base.OnColumnRemoved(e);
        }
        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
            if (RowHeadersVisible && DisplayLayout.Override.RowSelectorNumberStyle == RowSelectorNumberStyle.RowIndex)
                TextRenderer.DrawText(e.Graphics, e.RowIndex.ToString(), Font, new Rectangle(e.RowBounds.Left, e.RowBounds.Top, RowHeadersWidth, e.RowBounds.Height), ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }
    }
}
