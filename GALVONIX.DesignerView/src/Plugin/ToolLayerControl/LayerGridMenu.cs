using System.Linq;
using System.Windows.Forms;
using GALVONIX.Controls.Contract.Row;
using GALVONIX.DesignerControler;
using GALVONIX.Resources;
using static GALVONIX.DesignerModel.Layer;

namespace GALVONIX.DesignerView.Plugin.ToolLayerControl
{
    /// <summary>
    /// The layer window's context menu: a new layer through the layer manager, and the layer of the
    /// current row dropped through the layer adapter (which asks what becomes of its items).
    /// </summary>
    internal static class LayerGridMenu
    {
        public static void Attach(DesignerLayerControl control)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(Res.Text("LayerNew"), null, (s, e) => AddLayer()).Name = "LayerNew";
            menu.Items.Add(Res.Text("DlgDeleteLayer"), null, (s, e) => DeleteLayer(control)).Name = "LayerDelete";
            control.galvonixLayerGrid.GridContextMenu = menu;
        }

        private static void AddLayer()
        {
            int id = LayerManager.GetLayerData().Select(l => l.LayerID).DefaultIfEmpty(-1).Max() + 1;
            LayerManager.CreateLayer(id, Res.Text("LayerNew") + " " + id);
        }

        private static void DeleteLayer(DesignerLayerControl control)
        {
            IGTIRow row = control.galvonixLayerGrid.GridView.CurrentRow?.Tag as IGTIRow;
            while (row?.ParentRow != null)
                row = row.ParentRow;
            int index = row == null ? -1 : control.galvonixLayerGrid.Rows.IndexOf(row);
            if (index < 0)
                return;
            Information[] layers = control.Layers;
            new LayerAttributeAdapter().Layers = layers.Where((l, i) => i != index).ToArray();
        }
    }
}
