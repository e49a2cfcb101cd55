/*
 * Shows the project's layers in an editable grid and keeps the grid and LayerManager in sync. The
 * grid is rebuilt from LayerManager data on construction, on entry and whenever the layer manager
 * reports a change through its after-set event. Grid edits are written back through
 * LayerAttributeAdapter. The adapter compares the new layer list with the stored one and, when
 * layers disappear, asks the user whether to cancel, delete the layers with their items, or keep
 * the items. _isUpdating keeps a write-back from immediately rebuilding the grid it came from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.GALVONIXControls;
using GALVONIX.Controls.Grid;
using GALVONIX.Resources;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.Controls.Contract.Row;
using GALVONIX.PictureDesign.UILogicLayer.Layer;
using GALVONIX.Controls.Grid.ColumnDefinition;
using GALVONIX.Controls.Grid.TableDefinition;
using GALVONIX.DesignerModel.ItemEvents;
using static GALVONIX.DesignerModel.Layer;

namespace GALVONIX.DesignerView.Plugin.ToolLayerControl
{
    public class DesignerLayerControl : UserControl
    {
        private DesignerPageBase _ParentPage;
        private GALVONIXGrid _galvonixLayerGrid;
        /// <summary>
        /// Set only while LayerChangedByGrid writes layers back. Any LayerChanged callback raised
        /// during that write finds it true, and SetData returns early.
        /// </summary>
        private Boolean _isUpdating = false;
        private LayerAttributeAdapter _LayerAdapter;
        

        private Information[] _layers;
        public GALVONIXGrid galvonixLayerGrid
        {
            get { return _galvonixLayerGrid; }
        }

        


        public DesignerLayerControl()
        {
            InitializeComponent();

            _galvonixLayerGrid.SetTableDefinition(RowCreator.GenerateTableDefinition());

            _galvonixLayerGrid.SizeToFitScreen();

            // Subscribes to the shared layer events. Dispose removes the same handler, so the
            // instance is not kept alive by the subscription.
            GALVONIX.DesignerControler.LayerManager.LayerInst.Events.AddAfterSetChangeHandler(LayerChanged);
        }

        public DesignerLayerControl(DesignerPageBase page)
            : this()
        {
            this.Name = GALVONIX.DesignerView.Properties.Resources.Control_Layer;
            _ParentPage = page;
            _LayerAdapter = new LayerAttributeAdapter();
            SetData();
        }

        /// <summary>
        /// Reloads Layers from the adapter, clears the grid and creates new rows.
        /// LayerChangedByGrid is passed as the row edit callback, so every row edit writes the
        /// whole Layers array back.
        /// </summary>
        private void SetData()
        {
            if (_isUpdating)
            {
                return;
            }
            this.Layers = _LayerAdapter.Layers;

            _galvonixLayerGrid.Clear();
            _galvonixLayerGrid.AddRow(RowCreator.CreateRows(this.Layers, LayerChangedByGrid));
        }

        /// <summary>
        /// The flag is cleared right after the write. If the adapter setter throws, the flag stays
        /// true and later SetData calls do nothing.
        /// </summary>
        private void LayerChangedByGrid()
        {
            this._isUpdating = true;
            this._LayerAdapter.Layers = this.Layers;
            this._isUpdating = false;
        }

        private Boolean LayerChanged(VisuItem Item, int AttributeID, SetAction Action, Object NewValue)
        {
            SetData();
            return true;
        }

        public Information[] Layers
        {
            get { return _layers; }
            set { _layers = value; }
        }

        private void galvonixLayerGrid_Enter(object sender, EventArgs e)
        {
            this.SetData();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                GALVONIX.DesignerControler.LayerManager.LayerInst.Events.SubAfterSetChangeHandler(LayerChanged);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignerLayerControl));
            this._galvonixLayerGrid = new GALVONIXGrid();
            this.SuspendLayout();
            // 
            // _galvonixLayerGrid
            // 
            this._galvonixLayerGrid.AlternatingRows = false;
            this._galvonixLayerGrid.ChildTableAlignment = eChildTableDisplay.Bottom;
            resources.ApplyResources(this._galvonixLayerGrid, "galvonixGrid1");
            this._galvonixLayerGrid.EnableFixedColumns = false;
            this._galvonixLayerGrid.GridContextMenu = null;
            this._galvonixLayerGrid.IsReadOnly = false;
            this._galvonixLayerGrid.Name = "galvonixLayerGrid";
            this._galvonixLayerGrid.PrintDocumentTitle = "document";
            this._galvonixLayerGrid.SelectionMode = eSelectionMode.Single;
            this._galvonixLayerGrid.ShowRowSelectors = false;
            this._galvonixLayerGrid.ShowUserFilterLine = false;
            this._galvonixLayerGrid.ShowUserGroupByBox = false;
            this._galvonixLayerGrid.Enter += new System.EventHandler(this.galvonixLayerGrid_Enter);
            // 
            // DesignerLayerControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._galvonixLayerGrid);
            this.Name = "DesignerLayerControl";
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Reads layer data from LayerManager and writes it back, confirming with the user when layers
    /// are removed.
    /// </summary>
    class LayerAttributeAdapter
    {
        public LayerAttributeAdapter()
        {
        }

        public Information[] Layers
        {
            get
            {
                return LayerManager.GetLayerData();
            }
            // The write happens only when LayerCheck approves it. Its result list and remove flag
            // are what get stored, not necessarily the value assigned.
            set
            {
                Boolean remove = false;

                Information[] newLayers = null;

                if (LayerCheck(value, ref remove, out newLayers))
                {
                    LayerManager.SetLayerData(newLayers, remove);
                }
            }
        }

        /// <summary>
        /// Only a shorter list counts as a removal. With equal or greater length, the result is
        /// newData, remove is false and the result is true. For example, 3 stored layers against 2
        /// new ones brings up the dialogs. If the user cancels, the result is false and nothing is
        /// written.
        /// </summary>
        private Boolean LayerCheck(Information[] newData, ref Boolean remove, out Information[] Result)
        {
            Information[] oldData = LayerManager.GetLayerData();

            Result = newData;
            remove = false;

            if (oldData.Length > newData.Length)
            {
                Information[] currentSelection = LayerManager.RemoveSelection(oldData, newData);

                if (LayerDialogs(ref remove))
                {
                    return false;
                }
                else
                {
                    // The result is the stored list minus the entries RemoveSelection returns,
                    // rather than newData itself.
                    List<Information> list = new List<Information>();
                    list.AddRange(oldData);
                    foreach (Information info in currentSelection)
                    {
                        list.Remove(info);
                    }
                    Result = list.ToArray();
                }

            }

            return true;

        }

        /// <summary>
        /// Returns true to cancel. When it returns false, remove tells the caller to delete the
        /// layers' items (true) or keep them (false). Result is preset to 1 before each ShowDialog,
        /// so a dialog closed without a choice leaves 1 and takes the cancel path, or in the second
        /// dialog the keep-items path.
        /// </summary>
        private static Boolean LayerDialogs(ref Boolean remove)
        {
            GALVONIX.Controls.Dialogs.GALVONIXMessageBox dlg = new GALVONIX.Controls.Dialogs.GALVONIXMessageBox(Res.Text("DlgDeleteLayer"), Res.Text("DlgDeleteLayerHint"), new String[] { Res.Text("DlgYesDeleteLayer"), Res.Text("DlgCancelDeleteLayer") });
            dlg.Text = Res.Text("DlgQuery");
            dlg.Result = 1;
            dlg.ShowDialog();
            if (1 == dlg.Result)
            {
                // Cancel
                return true;

            }

            dlg = new GALVONIX.Controls.Dialogs.GALVONIXMessageBox(Res.Text("DlgDeleteLayer"), Res.Text("DlgDeleteLayerHint"), new String[] { Res.Text("DlgYesDeleteLayer"), Res.Text("DlgMoveLayerItems") });
            dlg.Text = Res.Text("DlgQuery");
            dlg.Result = 1;
            dlg.ShowDialog();
            // Choosing delete in the second dialog brings up a third confirmation. Only a confirm
            // there sets remove to true. Cancelling it cancels the whole removal.
            if (dlg.Result == 0)
            {
                dlg = new GALVONIX.Controls.Dialogs.GALVONIXMessageBox(Res.Text("DlgDeleteLayer"), Res.Text("DlgDeleteLayerHint"), new String[] { Res.Text("DlgYesDeleteLayer"), Res.Text("DlgCancelDeleteLayer") });
                dlg.Text = Res.Text("DlgQuery");
                dlg.Result = 1;
                dlg.ShowDialog();
                if (1 == dlg.Result)
                {
                    // Cancel
                    return true;
                }
                remove = true;
            }
            else
                remove = false;

            return false;
        }
    }
}
