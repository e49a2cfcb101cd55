// Stand-in for the studio's grid control: shows rows of cells (with their child rows) in a grid view, edits values through the cells' editors.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Controls.Base.Cell;
using GALVONIX.Controls.Contract.Cell;
using GALVONIX.Controls.Contract.Row;
using GALVONIX.Controls.Grid.TableDefinition;
using Infragistics.Win.UltraWinGrid;
namespace GALVONIX.Controls.Grid
{
    public enum eChildTableDisplay
    {
        All, Bottom
    }
    public enum eSelectionMode
    {
        Single, SingleSelection
    }
    public class GALVONIXGridView : UltraGrid
    {
        public GALVONIXGridView()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            BackgroundColor = SystemColors.Window;
        }
    }
    public class GALVONIXGrid : UserControl
    {
        public delegate void GALVONIXGridEvent(object sender, object args);
        private bool _AlternatingRows;
        private eSelectionMode _SelectionMode;
        private bool _Showing;
        public GALVONIXGrid()
        {
            GridView.Dock = DockStyle.Fill;
            Controls.Add(GridView);
            GridView.MouseDown += (s, e) => OnMouseDown?.Invoke(this, e);
            GridView.CellValueChanged += GridView_CellValueChanged;
            GridView.CellDoubleClick += GridView_CellDoubleClick;
        }
        public event GALVONIXGridEvent AfterCellUpdate;
        public new event GALVONIXGridEvent OnMouseDown;
        public GALVONIXGridView GridView { get; } = new GALVONIXGridView();
        public bool AlternatingRows
        {
            get => _AlternatingRows;
            set
            {
                _AlternatingRows = value;
                GridView.AlternatingRowsDefaultCellStyle.BackColor = value ? Color.AliceBlue : Color.Empty;
            }
        }
        public eChildTableDisplay ChildTableAlignment { get; set; }
        public bool DeletingAllowed { get => GridView.AllowUserToDeleteRows; set => GridView.AllowUserToDeleteRows = value; }
        public bool EnableFixedColumns { get; set; }
        public ContextMenuStrip GridContextMenu { get => GridView.ContextMenuStrip; set => GridView.ContextMenuStrip = value; }
        public bool IsReadOnly { get => GridView.ReadOnly; set => GridView.ReadOnly = value; }
        public string PrintDocumentTitle { get; set; }
        public eSelectionMode SelectionMode
        {
            get => _SelectionMode;
            set
            {
                _SelectionMode = value;
                GridView.MultiSelect = false;
            }
        }
        public bool ShowRowSelectors { get => GridView.RowHeadersVisible; set => GridView.RowHeadersVisible = value; }
        public bool ShowUserFilterLine { get; set; }
        public bool ShowUserGroupByBox { get; set; }
        public List<IGTIRow> Rows { get; } = new List<IGTIRow>();
        public void SetTableDefinition(GridTableDefinition definition)
        {
            GridView.Columns.Clear();
            foreach (var column in definition.Columns)
                GridView.Columns.Add(new DataGridViewTextBoxColumn { Name = column.Key, HeaderText = column.Caption, Width = column.Width, ReadOnly = column.ReadOnly, SortMode = DataGridViewColumnSortMode.NotSortable });
        }
        public void SizeToFitScreen() => GridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        public void Clear()
        {
            Rows.Clear();
            GridView.Rows.Clear();
        }
        public void AddRow(IEnumerable<IGTIRow> rows)
        {
            foreach (IGTIRow row in rows)
            {
                Rows.Add(row);
                AddDisplayRow(row, 0);
            }
        }
        private void AddDisplayRow(IGTIRow row, int depth)
        {
            while (GridView.Columns.Count < Math.Max(1, row.CellCount))
                GridView.Columns.Add("Col" + GridView.Columns.Count, "");
            DataGridViewRow display = GridView.Rows[GridView.Rows.Add()];
            display.Tag = row;
            display.Cells[0].Style.Padding = new Padding(depth * 12, 0, 0, 0);
            for (int i = 0; i < row.CellCount; i++)
                ShowCell(display, row.GetCell(i), i);
            foreach (IGTIRow child in row.GetChildRows())
                AddDisplayRow(child, depth + 1);
        }
        private void ShowCell(DataGridViewRow display, IGTICell cell, int column)
        {
            if (cell == null || column >= display.Cells.Count)
                return;
            DataGridViewCell target = display.Cells[column];
            object value = cell.Value;
            _Showing = true;
            target.Value = value is Color || value == null ? "" : cell.Editor.Format(value);
            _Showing = false;
            target.Style.BackColor = value is Color color ? color : Color.Empty;
            target.ReadOnly = cell.Editor.IsReadonly;
        }
        // A shown cell is shown anew when it or a cell depending on it changed.
        public void Refresh(List<IGTICell> cells)
        {
            foreach (DataGridViewRow display in GridView.Rows)
                if (display.Tag is IGTIRow row)
                    for (int i = 0; i < row.CellCount; i++)
                        if (cells.Contains(row.GetCell(i)) || row.GetCell(i) is GALVONIXCell shown && shown.DependentCells.Any(cells.Contains))
                            ShowCell(display, row.GetCell(i), i);
        }
        private void CellChanged(IGTICell cell)
        {
            var cells = new List<IGTICell> { cell };
            if (cell is GALVONIXCell owner)
                cells.AddRange(owner.DependentCells);
            Refresh(cells);
            AfterCellUpdate?.Invoke(this, cell);
        }
        private IGTICell CellAt(int row, int column) => row >= 0 && column >= 0 && GridView.Rows[row].Tag is IGTIRow r ? r.GetCell(column) : null;
        // An edited text is committed when the user leaves the cell: the cell parses it and takes it as its value,
        // then the row shows the value the cell holds (the old one when the value was refused).
        private void GridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            IGTICell cell = _Showing ? null : CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null || cell.Editor.IsReadonly)
                return;
            try
            {
                cell.Value = cell.Editor.Parse(Convert.ToString(GridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
            }
            catch (FormatException)
            {
            }
            BeginInvoke((Action)(() => CellChanged(cell)));
        }
        private void GridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (CellAt(e.RowIndex, e.ColumnIndex) is IGTICell cell && cell.Editor is GALVONIXCellButtonEditor button && button.CellButtonEnabled && !GridView.ReadOnly)
            {
                button.Clicked(cell);
                CellChanged(cell);
            }
        }
        public bool IsInEditMode() => GridView.IsCurrentCellInEditMode;
        public void OpenFindForm() => OpenSearch(false);
        public void OpenReplaceForm() => OpenSearch(true);
        private void OpenSearch(bool replace)
        {
            using (var form = new Form { Text = replace ? "Replace" : "Find", FormBorderStyle = FormBorderStyle.FixedToolWindow, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(260, replace ? 75 : 50) })
            {
                var find = new TextBox { Dock = DockStyle.Top };
                var with = new TextBox { Dock = DockStyle.Top, Visible = replace };
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Controls.AddRange(new Control[] { ok, with, find });
                form.AcceptButton = ok;
                if (form.ShowDialog(this) == DialogResult.OK && find.Text.Length > 0)
                    Search(find.Text, replace ? with.Text : null);
            }
        }
        private void Search(string text, string replacement)
        {
            foreach (DataGridViewRow display in GridView.Rows)
                foreach (DataGridViewCell target in display.Cells)
                {
                    string shown = Convert.ToString(target.Value);
                    if (shown.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) < 0)
                        continue;
                    GridView.CurrentCell = target;
                    if (replacement == null)
                        return;
                    if (!target.ReadOnly && !GridView.ReadOnly && CellAt(display.Index, target.ColumnIndex) is IGTICell cell)
                    {
                        cell.Value = cell.Editor.Parse(shown.Replace(text, replacement));
                        CellChanged(cell);
                    }
                }
        }
        public void SaveSettings(string settingsPath, string fileName)
        {
            if (!Directory.Exists(settingsPath ?? ""))
                return;
            File.WriteAllLines(Path.Combine(settingsPath, fileName), GridView.Columns.Cast<DataGridViewColumn>().Select(c => c.Name + "=" + c.Width));
        }
        public void LoadSettings(string settingsPath, string fileName)
        {
            string file = Path.Combine(settingsPath ?? "", fileName);
            if (!File.Exists(file))
                return;
            foreach (string[] pair in File.ReadAllLines(file).Select(l => l.Split('=')))
                if (pair.Length == 2 && GridView.Columns.Contains(pair[0]) && int.TryParse(pair[1], out int width))
                    GridView.Columns[pair[0]].Width = width;
        }
    }
    public class GALVONIXTableGrid : GALVONIXGrid
    {
    }
}
