// Stand-in for the studio's row creators of the layer and layout-variant grids: one editable row per layer or variant.
using System;
using System.Collections.Generic;
using System.Linq;
using GALVONIX.Controls.Contract.Row;
using GALVONIX.Controls.Grid.ColumnDefinition;
using GALVONIX.Controls.Grid.TableDefinition;
using GALVONIX.DesignerModel.GALVONIXControls;
using static GALVONIX.DesignerModel.Layer;
namespace GALVONIX.PictureDesign.UILogicLayer.Layer
{
    public static class RowCreator
    {
        public static GridTableDefinition GenerateTableDefinition()
        {
            var table = new GridTableDefinition();
            table.Columns.Add(new GridColumnDefinition("Property", "", 80, true));
            table.Columns.Add(new GridColumnDefinition("Value", "", 120));
            return table;
        }
        public static List<IGTIRow> CreateRows(Information[] layers, Action changed)
        {
            var rows = new List<IGTIRow>();
            for (int i = 0; i < layers.Length; i++)
            {
                int index = i;
                var row = GridRows.Row(null, layers[i].LayerID.ToString(), "");
                foreach (string name in new[] { nameof(Information.Name), nameof(Information.Visible), nameof(Information.Locked) })
                {
                    var property = typeof(Information).GetProperty(name);
                    // The edited entry is written back into the caller's array, which the callback then hands on.
                    GridRows.ValueRow(row, name, () => property.GetValue(layers[index]), v =>
                    {
                        object entry = layers[index];
                        property.SetValue(entry, Convert.ChangeType(v, property.PropertyType));
                        layers[index] = (Information)entry;
                        changed();
                    });
                }
                rows.Add(row);
            }
            return rows;
        }
    }
}
namespace GALVONIX.PictureDesign.UILogicLayer.Option
{
    public static class RowCreator
    {
        public static GridTableDefinition GenerateTableDefinition() => GALVONIX.PictureDesign.UILogicLayer.Layer.RowCreator.GenerateTableDefinition();
        public static List<IGTIRow> CreateRows(DynLayoutVariant[] layouts, Action changed) =>
            layouts.Select(l => (IGTIRow)GridRows.ValueRow(null, l.ItemName, () => l.Visible, v =>
            {
                l.Visible = Convert.ToBoolean(v);
                changed();
            })).ToList();
    }
}
