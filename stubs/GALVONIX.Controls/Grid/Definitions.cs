// Stand-in for the studio's grid layout description: the columns of a table.
using System.Collections.Generic;
namespace GALVONIX.Controls.Grid.ColumnDefinition
{
    public class GridColumnDefinition
    {
        public GridColumnDefinition(string key, string caption, int width = 100, bool readOnly = false)
        {
            Key = key;
            Caption = caption;
            Width = width;
            ReadOnly = readOnly;
        }
        public string Key { get; }
        public string Caption { get; }
        public int Width { get; }
        public bool ReadOnly { get; }
    }
}
namespace GALVONIX.Controls.Grid.TableDefinition
{
    public class GridTableDefinition
    {
        public List<GALVONIX.Controls.Grid.ColumnDefinition.GridColumnDefinition> Columns { get; } = new List<GALVONIX.Controls.Grid.ColumnDefinition.GridColumnDefinition>();
    }
}
