/*
 * Draws a rounded rectangle, keeping the rectangle state's drag handling and changing only how the
 * item is built.
 */
using System;
using System.Drawing;
using GALVONIX.Resources;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerView.PluginForm;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    using OutputAttributeDialog = GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
  /// <summary>
	/// A state to draw a rounded rectangle.
	/// </summary>
	internal class DrawRRectangleState : DrawRectangleState
	{
		internal DrawRRectangleState(PictureAssemblyPanel Panel)
			: base(Panel, Res.SmallCursor(Res.Cursors.CrossRRect)) { }
	
		protected override void createVisuSymbol()
		{
			_Item = new RRectangleItem(Pen(), Brush(), 
				DrawRectangleState._Origin, DrawRectangleState._BaseSize
			);
		}
	
		protected override void UpdateItem(Rectangle Current)
		{
			// The corner radius is a tenth of the smaller side in integer division: 85 by 40 gives
			// min(8, 4) = 4, and any side under 10 gives 0. Pen and brush are carried over from
			// the previous item.
			int radius = Math.Min(Current.Size.Width/10, Current.Size.Height/10);
			_Item = new RRectangleItem(_Item.Pen, _Item.Brush, 
				Current.Location, Current.Size, radius, 0
			);
		}
		
		public override string Info
		{
			get { return "Draw_RRectangleStr"; }
		}
		public override Image Icon
		{
			get { return OutputAttributeDialog.DrawingIcons.Instance.RRect; }
		}
		public override AssemblyState.PictureAssemblyState.AssemblyStates StateType
		{
			get { return AssemblyState.PictureAssemblyState.AssemblyStates.DrawRoundRectangle; }
		}
  }
}
