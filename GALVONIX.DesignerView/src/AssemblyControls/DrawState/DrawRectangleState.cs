/*
 * Draws a rectangle in one drag: the first valid left press fixes the anchor, cursor moves rebuild
 * the item as the box spanning anchor and cursor, and releasing either button ends the state.
 * Pen() and Brush() turn the current drawing defaults into palette-referenced attributes and are
 * also used by the polygon and rounded rectangle states.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.Resources;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.PluginForm;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    using OutputAttributeDialog = GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
  /// <summary>
	/// A state to draw a rectangle.
	/// </summary>
	internal class DrawRectangleState : DrawPrimitiveState
	{		
	  /// <summary>
	  /// Give the initial item a 1 by 1 size at the origin; UpdateItem replaces it once the drag
	  /// starts.
	  /// </summary>
	  protected static readonly Point _Origin = new Point(0,0);
		protected static readonly Size _BaseSize = new Size(1,1);
		
		protected RectangleItem _Item;
		
		internal DrawRectangleState(PictureAssemblyPanel Panel)
			: this(Panel, Res.SmallCursor(Res.Cursors.CrossRect)) { }
  
		internal DrawRectangleState(PictureAssemblyPanel Panel, Cursor cursor)
			: base(Panel, cursor) { }
		
		protected override void ButtonUpExit(MouseEventArgs e)
		{
			if ((e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Right)) 
				ExitState();
		}
		
		public static SolidPenAttribute Pen()
		{
			// Erase fill gives the pen an empty color identifier; otherwise the pen color is
			// registered with the palette and its identifier looked up.
			if (DesignState.Instance.Default.Drawing.FillArt == FillStyle.Erase)
				return new SolidPenAttribute(
					Guid.Empty, DesignState.Instance.Default.Drawing.PenWidth,
					DesignState.Instance.Default.Drawing.DashStyle
				);
			else {
				Color color = DesignState.Instance.Default.Drawing.PenColor;
				Guid color_id = Guid.Empty;
				ColorPalette.Instance.CreateColorReference(ref color, ref color_id);
				return new SolidPenAttribute(
					ColorPalette.Instance.GetColorID(color), 
					DesignState.Instance.Default.Drawing.PenWidth, 
					DesignState.Instance.Default.Drawing.DashStyle
				);
			}
		}
		public static BrushAttribute Brush()
		{
			BrushAttribute br = new BrushAttribute();
			// Blank fill returns the attribute with its default settings; otherwise both colors
			// are registered in the palette and hatch, solid style and texture are copied from the
			// defaults.
			if (DesignState.Instance.Default.Drawing.FillArt == FillStyle.Blank)
				return br;
			else {
				Color fore = DesignState.Instance.Default.Drawing.ForeColor;
				Guid fore_ID = Guid.Empty;
				Color back = DesignState.Instance.Default.Drawing.BackColor;
				Guid back_ID = Guid.Empty;
				ColorPalette.Instance.CreateColorReference(ref fore, ref fore_ID);
				ColorPalette.Instance.CreateColorReference(ref back, ref back_ID);
				br.SetBackColor(ColorPalette.Instance.GetColorID(back));
				br.SetColor(ColorPalette.Instance.GetColorID(fore));
				br.Style = DesignState.Instance.Default.Drawing.BrushHatch;
				br.SolidStyle = DesignState.Instance.Default.Drawing.SolidBrush;
				br.Texture = DesignState.Instance.Default.Drawing.Texture;
			}
			return br;
		}
		
		protected override void SetItemAttributes()
		{
			createVisuSymbol();
		}
		
		protected override void createVisuSymbol()
		{
			_Item = new RectangleItem(Pen(), Brush(), _Origin, _BaseSize);
		}

		protected override void PictureBox_Paint(object sender, PaintEventArgs e)
		{
			// Nothing is painted before the anchor is set.
			if(!_LastPoint.IsEmpty) 
				_Item.Draw(e.Graphics);
		}
		
		protected virtual void UpdateItem(Rectangle Current)
		{
			_Item = new RectangleItem(_Item.Pen, _Item.Brush, 

				Current.Location, Current.Size);
		}
		
		protected override void RefreshPrimitive()
		{
			// Before the anchor exists there is nothing to resize. With anchor 10,10 and cursor
			// 40,30 the new box spans 10,10 to 40,30; it is united with the old border so a
			// shrinking box also repaints where it used to be, then mapped through ScaleReverse
			// and grown by the cursor size before invalidation.
			if (_LastPoint.IsEmpty) return;
			Point [] points = new Point [] { _LastPoint, _Moving };
			Rectangle newRect = GraphicOperation.GetBorderRectangle(points);
			Rectangle oldRect = _Item.Border;
			UpdateItem(newRect);
			_Current.ExtensionUpdateData(_Item.Origin, _Item.ItemSize);
			newRect = Rectangle.Union(newRect, oldRect);
			points = GraphicOperation.GetBorderPoints(newRect);
			_Current.State.ScaleReverse.TransformPoints(points);
			newRect = GraphicOperation.GetBorderRectangle(points);
			newRect.Inflate(Cursor.Current.Size);
			_Current.PictureBox.Invalidate(newRect);
		}
		
		/// <summary>
		/// Points are not collected here; the item is rebuilt from anchor and cursor in
		/// RefreshPrimitive.
		/// </summary>
		protected override void NewPoint(Point NewPoint)
		{	}
		
		protected override bool validPoint(Point Check)
		{
			// Only the first press is accepted, which fixes the anchor for the whole drag.
			return base.validPoint(Check) && _LastPoint.IsEmpty;
		}
		
		protected override VisuSymbolEx[] ValidItem()
		{
			// No symbol before the first left click; after it, an item is returned whatever its
			// size.
			if(!_WorkStart) return null;
			List<VisuSymbolEx> list = new List<VisuSymbolEx>();
			VisuSymbolEx visu = new VisuSymbolEx();	
			visu.Add(_Item);
			list.Add(visu);
			return list.ToArray();
		}

		public override string Info
		{
			get { return "Draw_RectangleStr"; }
		}
		public override Image Icon
		{
			get { return OutputAttributeDialog.DrawingIcons.Instance.Rect; }
		}
		public override AssemblyState.PictureAssemblyState.AssemblyStates StateType
		{
			get { return AssemblyState.PictureAssemblyState.AssemblyStates.DrawRectangle; }
		}
  }
}
