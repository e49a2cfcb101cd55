/*
 * Hosts an animation group grid and raises AnimationValueChanged when the grid reports a cell
 * update or when the control's parent becomes visible. EnterSimulation loads the grid's saved
 * layout, hands the simulation to the grid and subscribes to cell updates. ExitSimulation undoes
 * these steps and saves the layout back to the same file, so the two calls are meant to be made as
 * a pair. The control also follows whichever parent it currently has, activating the grid when
 * that parent is shown and deactivating it when it is hidden.
 */
using System;
using System.Windows.Forms;
using GALVONIX.Designer.Common.Component;
using GALVONIX.PictureDesign.UILogicLayer.Controls;
using GALVONIX.DynamicEngine;

namespace GALVONIX.DesignerView.PluginForm.ToolSimControl
{
    public partial class ElementAnimationControl : UserControl
    {
        const string c_AnimationGroupGridXMLFile = "AnimationGroupGrid.xml";

        public event EventHandler AnimationValueChanged;

        public ElementAnimationControl()
        {
            InitializeComponent();
            this.Name = Properties.Resources.Control_ElementAnimationGroupList;
        }

        /// <summary>
        /// The parent that currently holds the VisibleChanged subscription; it is kept so the
        /// handler can be removed from the old parent when the control is moved or detached.
        /// </summary>
        Control parent;

        public void EnterSimulation(ISimulation simulation)
        {
            _AnimationGroupGrid.GridView.LoadSettings(Frame.SettingsPath, c_AnimationGroupGridXMLFile);
            _AnimationGroupGrid.GridView.ShowUserGroupByBox = false;
            _AnimationGroupGrid.EnterSimulation(simulation);
            _AnimationGroupGrid.GridView.AfterCellUpdate += new Controls.Grid.GALVONIXGrid.GALVONIXGridEvent(GridView_AfterCellUpdate);
        }

        private void GridView_AfterCellUpdate(object sender, object args)
        {
            this.OnAnimationValueChanged();
        }

        public void ExitSimulation()
        {
            // Removing the handler here keeps a later EnterSimulation from attaching it a second
            // time, which would raise AnimationValueChanged twice for each cell update.
            _AnimationGroupGrid.GridView.AfterCellUpdate -= GridView_AfterCellUpdate;
            _AnimationGroupGrid.ExitSimulation();
            _AnimationGroupGrid.GridView.SaveSettings(Frame.SettingsPath, c_AnimationGroupGridXMLFile);
        }

        private void OnAnimationValueChanged()
        {
            if (this.AnimationValueChanged != null)
                this.AnimationValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Detaches from the previous parent before attaching to the new one, so at most one parent
        /// drives activation; a null new parent leaves nothing subscribed.
        /// </summary>
        private void ElementAnimationControl_ParentChanged(object sender, EventArgs e)
        {
            if (parent != null)
            {
                parent.VisibleChanged -= new EventHandler(parent_VisibleChanged);
            }
            parent = this.Parent;
            if (parent != null)
            {
                parent.VisibleChanged += new EventHandler(parent_VisibleChanged);
            }
        }


        private void parent_VisibleChanged(object sender, EventArgs e)
        {
            if (parent.Visible)
                this.UpdateAnimationValues();
            else
                this._AnimationGroupGrid.Deactivate();
        }

        /// <summary>
        /// Activates the grid first, then notifies listeners, so handlers of AnimationValueChanged
        /// run after activation.
        /// </summary>
        public void UpdateAnimationValues()
        {
            this._AnimationGroupGrid.Activate();
            this.OnAnimationValueChanged();
        }
    }
}
