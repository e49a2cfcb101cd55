/*
 * Draws a filled polygon point by point, reusing the polyline state's click, move and exit
 * handling while keeping its own polygon item. Every base member that reads the polyline item is
 * overridden here, and the base refresh reaches the shape only through Border(), so the polyline
 * item is never created in this state.
 */
using GALVONIX.Resources;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerView.PluginForm;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{	
    using OutputAttributeDialog = GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
	internal class DrawPolygonState : DrawPolylineState
	{
		/// <summary>
		/// Built from the rectangle state's palette-based pen and brush, and built again on the
		/// first left click through the inherited SetItemAttributes.
		/// </summary>
		PolygonItem _PItem;

		internal DrawPolygonState(PictureAssemblyPanel Panel)
			: base(Panel, Res.SmallCursor(Res.Cursors.CrossPolygon))
		{ }
	
		protected override void createVisuSymbol()
		{
			SolidPenAttribute pen = DrawRectangleState.Pen();
			BrushAttribute brush = DrawRectangleState.Brush();
			_PItem = new PolygonItem(pen, brush);
		}
	
		protected override void PictureBox_Paint(object sender, PaintEventArgs e)
		{
			_PItem.Draw(e.Graphics);
			if (!_LastPoint.IsEmpty)
				DrawExtension(e);
		}
	
		protected override Rectangle Border()
		{
			return _PItem.Border;
		}

		protected override void NewPoint(Point Point)
		{
			_PItem.Add(Point);
			_Current.ExtensionUpdateData(_PItem.Origin, _PItem.Border.Size);
		}

		protected override VisuSymbolEx[] ValidItem()
		{
			// With fewer than two points no symbol is produced, so exiting adds nothing to the
			// picture.
			if (_PItem.PolyLine.Length > 1) {
				List<VisuSymbolEx> list = new List<VisuSymbolEx>();
				VisuSymbolEx visu = new VisuSymbolEx();	
				visu.Add(_PItem);
				list.Add(visu);
				return list.ToArray();
			}
			return null;
		}
		
		public override string Info
		{
			get { return "Draw_PolygonStr"; }
		}
		public override Image Icon
		{
			get { return OutputAttributeDialog.DrawingIcons.Instance.Polygon; }
		}
		public override AssemblyState.PictureAssemblyState.AssemblyStates StateType
		{
			get { return AssemblyState.PictureAssemblyState.AssemblyStates.DrawPolygon; }
		}
  }
}
