/*
 * Shows the layout variants of the picture open in the main form, and of its template, in an
 * editable grid, and writes visibility edits back to those pictures. SetData reads the variants
 * through GetLayouts and rebuilds every row, passing OptionChangedByGrid as the row callback. A
 * grid edit runs that callback, which raises _isUpdating, copies each variant's visibility onto
 * the matching picture items in SetLayouts and repaints the assembly panel. Rows are rebuilt on
 * layer-manager change events and whenever the grid gains focus. The change handler added in the
 * parameterless constructor is removed again in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using GALVONIX.Controls.Grid;
using GALVONIX.Controls.Grid.ColumnDefinition;
using GALVONIX.Controls.Grid.TableDefinition;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.GALVONIXControls;
using GALVONIX.DesignerModel.ItemEvents;
using static GALVONIX.DesignerModel.Layer;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.Resources;
using GALVONIX.PictureDesign.UILogicLayer.Option;
using GALVONIX.Controls.Contract.Row;
using GALVONIX.DesignerControler.Persistance;
using GALVONIX.DesignerControler;


namespace GALVONIX.DesignerView.Plugin.ToolOptionControl
{
    /// <summary>
    /// Grid listing the layout variants of the shown picture and its template so their visibility
    /// can be toggled.
    /// </summary>
    public class DesignerOptionControl : UserControl
    {
        /// <summary>
        /// GetLayouts, SetLayouts and GetPictureView all read MainForm through this field, and only
        /// the page constructor sets it, so it must be set before SetData runs.
        /// </summary>
        private DesignerPageBase _ParentPage;
        private GALVONIXGrid _galvonixOptionGrid;

        private Boolean _isUpdating = false;
        
        /// <summary>
        /// Holds the variants from the last SetData. SetLayouts matches them back to picture items
        /// by ID rather than writing to them directly.
        /// </summary>
        private DynLayoutVariant[] _layouts;
        public GALVONIXGrid galvonixOptionGrid
        {
            get { return _galvonixOptionGrid; }
        }

        public DesignerOptionControl()
        {
            InitializeComponent();

            // The table definition is applied before any rows are added, because AddRow in SetData
            // builds rows against it.
            _galvonixOptionGrid.SetTableDefinition(RowCreator.GenerateTableDefinition());
            _galvonixOptionGrid.SizeToFitScreen();

            // Subscribes to every layer change; SetData then rebuilds the grid from scratch.
            GALVONIX.DesignerControler.LayerManager.LayerInst.Events.AddAfterSetChangeHandler(OptionChanged);
        }

        public DesignerOptionControl(DesignerPageBase page)
            : this()
        {
            this.Name = GALVONIX.DesignerView.Properties.Resources.Control_Option;
            _ParentPage = page;

            SetData();
        }

        /// <summary>
        /// Throws if no main form or picture is shown; returns null when the picture has no
        /// connector.
        /// </summary>
        private IPictureView GetPictureView()
        {
            if (_ParentPage.MainForm.AssemblyPanel.Picture.Connector != null)
            {
                // The direct cast throws if the connector has any other type, while the as-cast
                // gives null when the connected object is not an IPictureView.
                return ((PictureConnector)_ParentPage.MainForm.AssemblyPanel.Picture.Connector).ConnectedBO as IPictureView;
            }
            return null;
        }

        /// <summary>
        /// Returns an empty array when no form is open; template layouts come first, then the
        /// picture's own.
        /// </summary>
        private DynLayoutVariant[] GetLayouts()
        {
            if (_ParentPage.MainForm == null)
            {
                return new DynLayoutVariant[0];
            }
            List<DynLayoutVariant> layouts = new List<DynLayoutVariant>();
            if (_ParentPage.MainForm.AssemblyPanel.TemplatePicture != null)
            {
                layouts.AddRange(_ParentPage.MainForm.AssemblyPanel.TemplatePicture.GetLayouts());
            }
            // Only the template is null-checked. A form with no picture in its assembly panel
            // throws here.
            layouts.AddRange(_ParentPage.MainForm.AssemblyPanel.Picture.GetLayouts());
            return layouts.ToArray();
        }

        /// <summary>
        /// A variant ID may exist in the picture, the template, both or neither; each copy found
        /// gets the grid's visibility.
        /// </summary>
        private void SetLayouts()
        {
            if (_ParentPage.MainForm == null)
            {
                return;
            }
            DynLayoutVariant item;
            foreach (DynLayoutVariant layout in this.Layouts)
            {
                // GetItem returning null skips that copy. An item under that ID that is not a
                // DynLayoutVariant makes the cast throw.
                item = (DynLayoutVariant)_ParentPage.MainForm.AssemblyPanel.Picture.GetItem(layout.ID);
                if (item != null) item.Visible = layout.Visible;
                if (_ParentPage.MainForm.AssemblyPanel.TemplatePicture != null)
                {
                    item = (DynLayoutVariant)_ParentPage.MainForm.AssemblyPanel.TemplatePicture.GetItem(layout.ID);
                    if (item != null) item.Visible = layout.Visible;
                }
            }
            // The panel is repainted once after every variant is updated, so toggling three
            // variants causes one repaint, not three.
            _ParentPage.MainForm.AssemblyPanel.Refresh();
        }

        /// <summary>
        /// Skipped while the grid itself is pushing values, so the rows being edited are not
        /// cleared mid-change.
        /// </summary>
        public void SetData()
        {
            if (_isUpdating)
            {
                return;
            }
            this.Layouts = GetLayouts();

            _galvonixOptionGrid.Clear();
            _galvonixOptionGrid.AddRow(RowCreator.CreateRows(this.Layouts, OptionChangedByGrid));
        }

        /// <summary>
        /// The flag stays set if SetLayouts throws, which would block every later refresh.
        /// </summary>
        private void OptionChangedByGrid()
        {
            this._isUpdating = true;
            this.SetLayouts();
            this._isUpdating = false;
        }

        private Boolean OptionChanged(VisuItem Item, int AttributeID, SetAction Action, Object NewValue)
        {
            SetData();
            return true;
        }

        public DynLayoutVariant[] Layouts
        {
            get { return this._layouts; }
            set { this._layouts = value; }
        }

        private void galvonixOptionGrid_Enter(object sender, EventArgs e)
        {
            // Apart from layer events, gaining focus is the only trigger for a rebuild, so this is
            // how a newly activated main form's variants reach the grid.
            this.SetData();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the same delegate the constructor registered, so layer changes stop
                // calling SetData on this control after disposal.
                GALVONIX.DesignerControler.LayerManager.LayerInst.Events.SubAfterSetChangeHandler(OptionChanged);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignerOptionControl));
            this._galvonixOptionGrid = new GALVONIXGrid();
            this.SuspendLayout();
            // 
            // _galvonixOptionGrid
            // 
            this._galvonixOptionGrid.AlternatingRows = false;
            this._galvonixOptionGrid.ChildTableAlignment = eChildTableDisplay.Bottom;
            resources.ApplyResources(this._galvonixOptionGrid, "galvonixGrid1");
            this._galvonixOptionGrid.EnableFixedColumns = false;
            this._galvonixOptionGrid.GridContextMenu = null;
            this._galvonixOptionGrid.IsReadOnly = false;
            this._galvonixOptionGrid.Name = "galvonixLayerGrid";
            this._galvonixOptionGrid.PrintDocumentTitle = "document";
            this._galvonixOptionGrid.SelectionMode = eSelectionMode.Single;
            this._galvonixOptionGrid.ShowRowSelectors = false;
            this._galvonixOptionGrid.ShowUserFilterLine = false;
            this._galvonixOptionGrid.ShowUserGroupByBox = false;
            this._galvonixOptionGrid.Enter += new System.EventHandler(this.galvonixOptionGrid_Enter);
            // 
            // DesignerOptionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._galvonixOptionGrid);
            this.Name = "DesignerOptionControl";
            this.ResumeLayout(false);
        }
    }
}
