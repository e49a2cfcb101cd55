/*
 * Lets the user place a polyline vertex by vertex: each valid left click snaps to the grid and
 * appends a point, mouse moves redraw a rubber-band segment from the last vertex to the cursor,
 * and the inherited exit turns the finished item into a symbol. The item is created with the
 * default pen at construction and again on the first click, so default pen settings changed before
 * drawing starts are still picked up.
 */
using GALVONIX.DesignerModel;
using GALVONIX.DynamicEngine;
using GALVONIX.GraphicEngine;
using GALVONIX.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using GALVONIX.DesignerView.PluginForm;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    using OutputAttributeDialog = GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
  /// <summary>
	/// A state to draw polyline items.
	/// </summary>
	internal class DrawPolylineState : DrawPrimitiveState
	{
		PolyLineItem _Item;
	
	  internal DrawPolylineState(PictureAssemblyPanel Panel)
      : this(Panel, Res.SmallCursor(Res.Cursors.CrossPolyLine)) { }
  
		internal DrawPolylineState(PictureAssemblyPanel Panel, Cursor cursor)
			: base(Panel, cursor) { }

		protected override void createVisuSymbol()
		{
			SolidPenAttribute pen = new SolidPenAttribute(
				DesignState.Instance.Default.Drawing.PenColor, 
				DesignState.Instance.Default.Drawing.PenWidth, 
				DesignState.Instance.Default.Drawing.DashStyle,
				DesignState.Instance.Default.Drawing.StartCap,
				DesignState.Instance.Default.Drawing.EndCap);
			_Item = new PolyLineItem(pen);
		}

    protected override void SetItemAttributes()
    {
      createVisuSymbol();
    }

		protected override void PictureBox_Paint(object sender, PaintEventArgs e)
		{
			_Item.Draw(e.Graphics);
			if(!_LastPoint.IsEmpty) DrawExtension(e);
		}
		
		/// <summary>
		/// The wider white back line is drawn first and the black line over it, so the rubber band
		/// stays visible on light and dark backgrounds. Both pens are cloned so that scaling by SX
		/// does not build up on the shared pens from one paint to the next.
		/// </summary>
		protected void DrawExtension(PaintEventArgs e)
		{
			Pen pen = (Pen)_ExtensionPen.Clone();
			pen.Width *= _Current.State.SX;
			Pen pen1 = (Pen)_ExtensionBackPen.Clone();
			pen1.Width *= _Current.State.SX;
			e.Graphics.DrawLine(pen1, _LastPoint, _Moving);
			e.Graphics.DrawLine(pen, _LastPoint, _Moving);
		}
		
		protected virtual Rectangle Border()
		{
			return _Item.Border;
		}
		protected override void RefreshPrimitive()
		{
			// The area to repaint covers the item's border corners plus the current and previous
			// cursor when set; with both cursors set the array holds four points. A cursor at
			// exactly 0,0 counts as not set. The bounding box is grown by the cursor size so the
			// old rubber band is wiped as well.
			int pStart = 2;			// Transform lastmove, move
			if (!_LastMoving.IsEmpty) pStart++;
			if (!_Moving.IsEmpty) pStart++;
			Point [] points = new Point [pStart];
			Rectangle graphicItemBorder = Border();       // Transform Object Rectangle
			points[0] = graphicItemBorder.Location;
			points[1] = new Point(
				graphicItemBorder.Right, graphicItemBorder.Bottom);
			if (pStart > 2) {
				points[2] = _Moving;
				if (pStart > 3) points[3] = _LastMoving;
			}
			_Current.State.ScaleReverse.TransformPoints(points);
		
			Rectangle r = GraphicOperation.GetBorderRectangle(points);
			r.Inflate(Cursor.Current.Size);
			_Current.PictureBox.Invalidate(r);
		}

		protected override void NewPoint(Point Point)
		{
			_Item.Add(Point);
			// Keeps the panel's extension data in step with the item's origin and border size
			// after each new vertex.
			_Current.ExtensionUpdateData(_Item.Origin, _Item.Border.Size);
		}

		protected override VisuSymbolEx[] ValidItem()
		{
			// A single point makes no line, so nothing is returned.
			if (_Item.PolyLine.Length > 1) {
				List<VisuSymbolEx> list = new List<VisuSymbolEx>();
				VisuSymbolEx visu = new VisuSymbolEx();	
				visu.Add(_Item);
				list.Add(visu);
				return list.ToArray();
			}
			return null;
		}
		
		public override string Info
		{
			get { return "Draw_PolylineStr"; }
		}
		public override Image Icon
		{
			get { return OutputAttributeDialog.DrawingIcons.Instance.Polyline; }
		}
		public override AssemblyState.PictureAssemblyState.AssemblyStates StateType
		{
			get { return AssemblyState.PictureAssemblyState.AssemblyStates.DrawPolyline; }
		}
  }
}
