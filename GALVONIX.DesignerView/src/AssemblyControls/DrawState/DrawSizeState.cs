/*
 * Sizing state for draw mode; it differs from SizeState by clearing _AssemblyMode, which
 * ActionState subclasses use to enable every selected item.
 */
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    class DrawSizeState : SizeState
    {
        internal DrawSizeState(PictureAssemblyPanel Panel)
            : base(Panel){
            _AssemblyMode = false;
        }

        public override string Info
        {
            get { return "Draw_SizeStr"; }
        }

        public override AssemblyStates StateType
        {
            get { return AssemblyStates.DrawSize; }
        }
    }
}
