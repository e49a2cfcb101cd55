// Stand-in for the studio's class change logic: lists the picture items whose class can be exchanged and which of them are marked for it.
using System.Collections.Generic;
using System.Linq;
using GALVONIX.Controls.Base.Row;
using GALVONIX.Controls.Grid;
using GALVONIX.Controls.Grid.ColumnDefinition;
using GALVONIX.Controls.Grid.TableDefinition;
using GALVONIX.DesignerModel;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
namespace GALVONIX.PictureDesign.UILogicLayer.MultiClassChange
{
    public class MultiClassChangeUILogicLayer
    {
        private GALVONIXTableGrid _Grid;
        private readonly List<PictureItem> _Items = new List<PictureItem>();
        private readonly HashSet<PictureItem> _Marked = new HashSet<PictureItem>();
        public void Init(GALVONIXTableGrid grid, PictureItem[] items)
        {
            _Grid = grid;
            var table = new GridTableDefinition();
            table.Columns.Add(new GridColumnDefinition("Name", "Name", 150, true));
            table.Columns.Add(new GridColumnDefinition("Change", "Change", 60));
            table.Columns.Add(new GridColumnDefinition("Class", "Class", 150, true));
            grid.SetTableDefinition(table);
            RefreshGridDisplay(items);
        }
        public bool IsOpen { get; private set; }
        public void Open() => IsOpen = true;
        public void Close() => IsOpen = false;
        public void UnInit()
        {
            _Grid?.Clear();
            _Grid = null;
        }
        public void RefreshGridDisplay(PictureItem[] items)
        {
            _Items.Clear();
            _Items.AddRange(items);
            _Marked.Clear();
            _Marked.UnionWith(items);
            if (_Grid == null)
                return;
            _Grid.Clear();
            _Grid.AddRow(_Items.Select(item =>
            {
                GALVONIXRow row = GridRows.ValueRow(null, item.ItemName, () => _Marked.Contains(item), v =>
                {
                    if (bool.Parse(v.ToString())) _Marked.Add(item); else _Marked.Remove(item);
                });
                row.Cells.Add(new DelegateCell(row, 2, () => (item.Connector as IPictureItemConnector)?.Entry?.ReferenceElement?.Type?.Name, null));
                return row;
            }));
        }
        public List<PictureItem> ChangePicElementsClass => _Items.Where(_Marked.Contains).ToList();
    }
}
