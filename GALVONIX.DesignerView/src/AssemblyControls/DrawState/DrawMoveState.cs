/*
 * Movement state used while drawing or editing; it behaves as MoveState and only reports its own
 * state type.
 */
using System.Windows.Forms;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using ADD = GALVONIX.DesignerControler;
using GALVONIX.GraphicEngine;
using GALVONIX.Resources;
using static GALVONIX.DesignerView.AssemblyControls.AssemblyState.PictureAssemblyState;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    /// <summary>MoveState used by draw/edit states</summary>
    internal class DrawMoveState : MoveState
    {
        internal DrawMoveState(PictureAssemblyPanel Panel)
            :
            base(Panel)
        {
        }
        /// <summary>
        /// StateType property
        /// </summary>
        public override AssemblyStates StateType{get { return AssemblyStates.DrawMovement; }}
    }
}
