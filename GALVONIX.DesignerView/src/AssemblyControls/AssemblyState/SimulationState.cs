/*
 * Selection for animation mode. It reuses SelectionState's click and rubber-band picking, but
 * selected items go to the AnimationSelected state. A right-button release never opens the Context
 * state. While active, the picture box's context menu is stashed and removed, and it is restored
 * when the state is disabled.
 */
using System.Drawing;
using System.Windows.Forms;

using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;

using GALVONIX.DesignerModel;
using GALVONIX.DynamicEngine;

namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
	internal class SimulationState : SelectionState
	{
		private ContextMenuStrip _Context;
		
		internal SimulationState(PictureAssemblyPanel Panel):base(Panel){}

		protected override void DisableStateHandler()
		{
			base.DisableStateHandler();
			_Current.PictureBox.ContextMenuStrip = _Context;
		}

		protected override void EnableStateHandler()
		{
			base.EnableStateHandler();
			// Runs from the base constructor through the virtual call, so _Context is stashed
			// before the menu is cleared.
			_Context = _Current.PictureBox.ContextMenuStrip;
			_Current.PictureBox.ContextMenuStrip = null;
		}
		
		/// <summary>
		/// Every release ends the selection; no context branch.
		/// </summary>
		protected override void PictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			MouseUp();
		}
		
		protected override void gotoSelected(PictureItem[] List)
		{
			SelectedState New = NewState(AssemblyStates.AnimationSelected)as SelectedState;
			if(List.Length == 0)
				New.SelectAll();
			else if(List.Length == 1)
				New.AddSelectedItem(List[0]);
			else
				New.AddSelectedRange(List);
		}

		public override AssemblyStates StateType
		{
			get{
				return AssemblyStates.Animation;
			}
		}

		public override Image Icon
		{
			get{
				return DrawingIcons.Instance.Simulation;
			}
		}

		public override string Info
		{
			get{
				return "AnimationStr";
			}
		}

        /// <summary>
        /// Returns to the previous state, resets animation mode, then reapplies the current
        /// selection through whichever handler is now active.
        /// </summary>
        public override void DisableAnimationMode()
        {
            if (_Current.State.AnimationMode)
            {
                PreviousState();
                _Current.State.ResetAnimationMode();
                _Current.StateHandler.ChangeSelection(_Current.State.SelectedItems);
            }
        }
	}
}
