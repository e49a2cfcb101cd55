/*
 * Rotation state used in drawing mode; it behaves like RotateState except that assembly mode is
 * switched off and it reports DrawRotate as its type.
 */
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
  /// <summary>
  /// A state to rotate items.
	/// </summary>
	internal class DrawRotateState : RotateState
	{		
		public DrawRotateState(PictureAssemblyPanel Panel) : base(Panel) 
		{
      _AssemblyMode = false;
		}
		
		public override AssemblyState.PictureAssemblyState.AssemblyStates StateType
		{
			get { return AssemblyState.PictureAssemblyState.AssemblyStates.DrawRotate; }
		}
  }
}
