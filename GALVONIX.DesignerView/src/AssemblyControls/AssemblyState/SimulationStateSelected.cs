/*
 * The selected state used during animation. It disables every track point of the selection band so
 * items cannot be resized, turns off double-click handling, and makes context, movement and
 * keyboard-cursor handling do nothing. It also hides the picture box context menu while active.
 * DisableAnimationMode steps back a state and either lets the Animation state unwind itself or
 * resets animation mode directly.
 */
using System.Windows.Forms;
using System.Drawing;

using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.DynamicEngine;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;

namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
    class SimulationStateSelected : SelectedState
    {
        ContextMenuStrip _Context;

	    internal SimulationStateSelected(PictureAssemblyPanel Panel):base(Panel) 
        {
            _NoDouleClickHandling = true;
            // Disabling every track point leaves the band for display only.
            for (int i = 0; i < _SelectionBand.MouseTrackPointCount; i++)
            {
                _SelectionBand[i].Enabled = false;
            }
        }

        protected override void DisableStateHandler()
        {
            base.DisableStateHandler();
            _Current.PictureBox.ContextMenuStrip = _Context;
        }
	
        protected override void EnableStateHandler()
        {
            base.EnableStateHandler();
            _Context = _Current.PictureBox.ContextMenuStrip;
            _Current.PictureBox.ContextMenuStrip = null;
        }

        /// <summary>
        /// Empty overrides that block the context and movement transitions of SelectedState.
        /// </summary>
        protected override void gotoContext()
        {}

        public override void HandleKeyCursor()
        {}

        protected override void gotoMovement()
        {}

        

        #region IAssemblyState

        public override AssemblyStates StateType
        {
            get { return AssemblyStates.AnimationSelected; }
        }

        public override Image Icon
        {
            get { return DrawingIcons.Instance.Simulation; }
        }

        public override string Info
        {
            get { return "AnimationStr"; }
        }

        /// <summary>
        /// Already in animation mode; nothing to do.
        /// </summary>
        public override void EnableAnimationMode()
        {
           
        }

        public override void DisableAnimationMode()
        {
            if (_Current.State.AnimationMode)
            {
                PreviousState();
                // If the previous state is Animation, it performs the reset and the selection
                // restore itself, and also leaves its own state.
                if (_Current.StateHandler.StateType == AssemblyStates.Animation)
                {
                    _Current.StateHandler.DisableAnimationMode();
                }
                else
                {
                    _Current.State.ResetAnimationMode();
                    _Current.StateHandler.ChangeSelection(_Current.State.SelectedItems);
                }
            }
        }
        #endregion
    }
}
