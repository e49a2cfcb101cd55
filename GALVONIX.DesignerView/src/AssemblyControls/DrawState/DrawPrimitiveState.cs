/*
 * Shared base for the states that draw a new item on the picture box. Construction hooks mouse and
 * paint events, takes the context menu off the picture box and calls createVisuSymbol, so
 * overrides run before the derived constructor body and may rely only on base or static state. The
 * first left click captures the mouse and resets item attributes; each valid left click then adds
 * a grid-snapped point through NewPoint, and each cursor move calls RefreshPrimitive. ExitState
 * turns ValidItem's result into static symbols, selects them and returns to the previous state.
 */
using GALVONIX.DesignerModel;
using GALVONIX.DesignerControler;
using GALVONIX.Controls.Dialogs;
using GALVONIX.DynamicEngine;
using GALVONIX.GraphicEngine;
using GALVONIX.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
	/// <summary>
	/// An abstract class for managing the drawing of new items
	/// </summary>
	internal abstract class DrawPrimitiveState : PictureAssemblyState
	{
    private ContextMenuStrip _Context;				// Wegspeicherung des Contextmenu

	protected Pen _ExtensionPen;								// CrosshairPen
	protected Pen _ExtensionBackPen;						// Backpen
  protected Point _LastMoving = Point.Empty;  // Last movement cursor
	protected Point _Moving = Point.Empty;   		// movement cursor
	protected Point _LastPoint = Point.Empty;   // last point of mouse movement
  /// <summary>
  /// Unknown after construction; DrawPrimitive compares against it to ignore a request for the
  /// primitive already set.
  /// </summary>
  private DrawPrimitives _Primitive;
	/// <summary>
	/// Set on the first left click so that later clicks skip the capture and attribute reset.
	/// </summary>
	protected bool _WorkStart;
		
    internal DrawPrimitives Primitive
    {
      get { return _Primitive; }
      set { _Primitive = value; }
    }

	internal DrawPrimitiveState(PictureAssemblyPanel Panel, Cursor cursor)
      : base(Panel)  
    {
      _Primitive = DrawPrimitives.Unknown;
			EnableStateHandler();
			_Current.DefaultCursor = cursor;
			_ExtensionPen = new Pen(Color.Black);
			_ExtensionBackPen = new Pen(Color.White, 3.0F);
			createVisuSymbol();
    }

		
		protected abstract void createVisuSymbol();

		protected abstract void PictureBox_Paint(object sender, PaintEventArgs e);
		
		protected override void EnableStateHandler()
		{
			// Kept so DisableStateHandler can put it back; while drawing, a right button release
			// ends the state instead of opening the menu.
			_Context = _Current.PictureBox.ContextMenuStrip;
			_Current.PictureBox.ContextMenuStrip = null;
			_Current.PictureBox.MouseDown += PictureBox_MouseDown;
			_Current.PictureBox.MouseUp   += PictureBox_MouseUp;
			_Current.PictureBox.MouseMove += PictureBox_MouseMove;
			_Current.PictureBox.Paint     += PictureBox_Paint;
		}
		protected override void DisableStateHandler()
		{
			_Current.PictureBox.MouseMove -= PictureBox_MouseMove;
			_Current.PictureBox.MouseUp   -= PictureBox_MouseUp;
			_Current.PictureBox.MouseDown -= PictureBox_MouseDown;
			_Current.PictureBox.Paint     -= PictureBox_Paint;
			_Current.PictureBox.ContextMenuStrip = _Context;
		}
		
		public override void RefreshItem(PictureItem Item)
    { }
    
    public override void HandleKeyCursor()
    {
    	// Keyboard cursor moves follow the same path as mouse moves, but read the normal cursor
    	// position.
    	_LastMoving = _Moving; 
			_Moving =_Current.State.NormalCursorPosition;
			
			RefreshPrimitive();
    }
    
		private void PictureBox_MouseMove(object sender, MouseEventArgs e)
		{
			// Repeated events at an unchanged position cause no repaint.
			if(IsSamePos(e.Location)) return;
			_LastMoving = _Moving; 
			_Moving = _Current.State.CursorPosition;
			RefreshPrimitive();
		}
		
		protected bool HitPictureBox(Point Check)
		{
			// Maps the point to screen and then into the parent's client space, and asks which
			// child lies there; true only when that child is this panel, so points under an
			// overlapping sibling control are rejected.
			Point location = _Current.PictureBox.PointToScreen(Check);
			Control container = _Current.Parent.GetChildAtPoint(
				_Current.Parent.PointToClient(location));
				return (container == _Current);
		}
		protected abstract void RefreshPrimitive();

		protected virtual bool validPoint(Point Check)
		{
			return (_Current.PictureBox.ClientRectangle.Contains(Check) && HitPictureBox(Check));
		}
		
		protected void PictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			ButtonDownStart(e);	
		}
		// Wait until the mouse button is pressed
		protected virtual void ButtonDownStart(MouseEventArgs e)
		{
			// Only the left button adds points; the right button is handled on release.
			if (e.Button == MouseButtons.Left) {
				if (!_WorkStart) {
					CaptureMouse();
          SetItemAttributes();
					_WorkStart = true;
				}
				SetNewPoint(e);
			}	
		}
		
		protected void SetNewPoint(MouseEventArgs e)
		{
			if(validPoint(new Point(e.X, e.Y))) { 
				// The stored point is the grid-snapped cursor position; the raw event location
				// serves only the validity check.
				_LastPoint = DesignState.Instance.Default.Grid.GridPointFromPoint(_Current.State.CursorPosition);
				NewPoint(_LastPoint);
				RefreshPrimitive();
			}	
		}
		
		protected void PictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			ButtonUpExit(e);	
		}
		
		protected virtual void ButtonUpExit(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) ExitState();
		}
		
		public void ExitState()
		{
			// Invalidates the last preview area while the cursor points are still known, so it is
			// erased once they are cleared.
			RefreshPrimitive();
			_LastMoving = _Moving = Point.Empty;
			// Null when ValidItem found nothing to create; that null is passed on to
			// ChangeSelection.
			PictureItem [] NewSelect = CreateSymbol();
			ReleaseMouse();
			PreviousState();
			_Current.StateHandler.ChangeSelection(NewSelect);
			_Current.NotifyDrawingEnd();
			_Current.DefaultCursor = Res.SmallCursor(Res.Cursors.Cross);
		}
		
		private PictureItem [] GetItemFromMousePosition()
		{
			// Returns an empty array rather than null when nothing lies under the cursor.
			PictureItem[] NewSelect = new PictureItem[0];
			PictureItem Item = DynEngine.Instance.GetItem(
				_Current.State.Picture, 
				_Current.State.NormalCursorPosition, 
				_Current.State.SelectionFlags);
			if (Item != null) {
				NewSelect = new PictureItem [] { Item };
			}
			return NewSelect;
		}

    protected StaticSymbol[] CreateSymbol()
    {
      VisuSymbolEx[] symbol = ValidItem();
      if ( symbol == null ) return null;

      List<StaticSymbol> staticList = new List<StaticSymbol>();
      for(int i = 0; i < symbol.Length; i++) {
        VisuSymbolEx visu = symbol[i];

        // Each symbol gets a fresh identifier and a picture-unique name built from "Symbol", and
        // is placed at the border location of its graphic.
        Guid first = Guid.NewGuid();
        Rectangle border = visu.Border;

        string symbolName = _Current.State.Picture.GetUniqueItemName("Symbol");
        StaticSymbol staticSymbol = null;
        // Text graphics become StaticText symbols, every other graphic a plain StaticSymbol.
        if ( visu.IsTextItem )
        {
          staticSymbol = StaticText.CreateNew(symbolName, first, border.Location);
        }
        else
        {
          staticSymbol = StaticSymbol.CreateNew(symbolName, first, border.Location);
        }
        visu.MoveData(0, 0);
        staticSymbol.Graphic = visu;
        PictureManager.Instance.AddItem(_Current.State.Picture, staticSymbol);
        staticList.Add(staticSymbol);
      }
      return staticList.ToArray();
    }
		
		public override void DisableDrawMode()
		{
			ReleaseMouse();
			PreviousState();
			_Current.StateHandler.DisableDrawMode();
			_Current.DefaultCursor = Res.SmallCursor(Res.Cursors.Cross);
		}
		
		protected abstract void NewPoint(Point NewPoint);
	
    protected abstract void SetItemAttributes();

		protected abstract VisuSymbolEx[] ValidItem();
		
		public override void DrawPrimitive(DrawPrimitives Primitive)
		{
			// A request for the primitive already set does nothing; otherwise the preview area is
			// repainted, the mouse released, the selection cleared and the switch handed to the
			// state handler.
			if (_Primitive == Primitive)
				return;
			RefreshPrimitive();
			ReleaseMouse();
			PreviousState();
			_Current.StateHandler.SelectPictureItem(null);
			_Current.StateHandler.DrawPrimitive(Primitive);
		}
	}
}
