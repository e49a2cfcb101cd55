/*
 * Scaling state for drawing mode; it inherits all behavior from ScaleState and only reports
 * DrawScaling as its state type.
 */
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
  /// <summary>
  /// A state to scale drawing items.
	/// </summary>
	internal class DrawScaleState : ScaleState
	{
		public DrawScaleState(PictureAssemblyPanel Panel) : base(Panel) 
		{}
		public override AssemblyState.PictureAssemblyState.AssemblyStates StateType
		{
			get { return AssemblyState.PictureAssemblyState.AssemblyStates.DrawScaling; }
		}
  }
}
