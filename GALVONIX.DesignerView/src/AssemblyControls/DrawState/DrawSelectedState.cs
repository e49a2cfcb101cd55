/*
 * Selection state for drawing mode. On top of the base selection handling it keeps three
 * connectors for color, font and pen/brush changes, hooks them when the state is enabled and hands
 * them the current selection after every add or remove. Dropped items are cloned and ungrouped
 * into static items, and actions on the selection open the drawing variants of the move, scale,
 * size, rotate and text-edit states.
 */
using GALVONIX.DesignerModel;
using GALVONIX.DesignerControler;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Resources;
using GALVONIX.GraphicEngine;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
  /// <summary>
	/// A state to manage selections of one or multiple objects in the drawing panel.
	/// </summary>
	internal class DrawSelectedState : SelectedState
	{
    /// <summary>
    /// Connectors are created on the first enable and reused by later ones; DisableStateHandler
    /// checks this flag so it never touches connectors that do not exist yet.
    /// </summary>
    private bool _initialized;
    private DrawColorChange _ColorConnector;
    private DrawFontChange _FontConnector;
    private DrawPenBrushChange _StyleConnector;

		internal DrawSelectedState(PictureAssemblyPanel Panel)
			: base(Panel, Res.SmallCursor(Res.Cursors.Cross)) 
		{
			_Current.DefaultCursor = Res.SmallCursor(Res.Cursors.Cross);
		}
		
		protected override void EnableStateHandler()
		{
      if (!_initialized) {
        _ColorConnector = new DrawColorChange();
        _FontConnector = new DrawFontChange();
        _StyleConnector = new DrawPenBrushChange();
        _initialized = true;
      }
			base.EnableStateHandler();
			_ColorConnector.AddHandler();
			_FontConnector.AddHandler();
			_StyleConnector.AddHandler();
		}

		protected override void DisableStateHandler()
		{
      if (_initialized) 
      {
        _ColorConnector.RemoveHandler();
        _FontConnector.RemoveHandler();
        _StyleConnector.RemoveHandler();
      }
      base.DisableStateHandler();
		}
		
		public override void HandleItemDrop(Point Location, PictureItem Item)
		{
			Point [] dropLoc = new Point [] { Location };
			// The drop location is mapped through Scale before it becomes the clone's origin;
			// ungrouping then splits the clone into static items.
			_Current.State.Scale.TransformPoints(dropLoc);
			
			PictureItem clone = Item.Clone();
			clone.Origin = dropLoc[0];
			PictureItem [] newItems = clone.UngroupToStatic();
	
			// If the picture refuses the items, the user is told and the selection stays as it
			// was; otherwise the new items become the selection. The panel gets focus back in both
			// cases.
			if(!PictureManager.Instance.AddItem(_Current.State.Picture, newItems))
			{
				GALVONIXMessageBox messageBox = new GALVONIXMessageBox(Res.Text("DlgFailedAdd"),
					Res.Text("DlgItemOut"), new string [] { Res.Text("DlgClose") }, null);
				messageBox.Text = Res.Text("DlgInformation");
				messageBox.ShowDialog();
			}
			else _Current.StateHandler.ChangeSelection(newItems);
			_Current.Focus();
		}
		
		protected override void gotoContext()
		{
			base.gotoContext();
		}
		protected override void gotoMovement()
		{
			// Each goto method opens the matching drawing state and hands over the selection band,
			// the start cursor position and, where given, the hit track point.
			DrawMoveState ms = NewState(AssemblyStates.DrawMovement) as DrawMoveState;
			ms.SelectionBand = _SelectionBand;
			ms.StartPos = _Current.State.CursorPosition;
		}
		protected override void gotoScaling(MouseTrackPoint hitTrackPoint)
		{
			DrawScaleState ms = NewState(AssemblyStates.DrawScaling) as DrawScaleState;
			ms.SelectionBand = _SelectionBand;
			ms.StartPos = _Current.State.CursorPosition;
			ms.TrackPoint = hitTrackPoint;
		}
		protected override void gotoSizeing(MouseTrackPoint hitTrackPoint)
		{
			DrawSizeState ms = NewState(AssemblyStates.DrawSize) as DrawSizeState;
			ms.SelectionBand = _SelectionBand;
			ms.StartPos = _Current.State.CursorPosition;
			ms.TrackPoint = hitTrackPoint;
		}
		protected override void gotoRotate(MouseTrackPoint hitTrackPoint)
		{
			DrawRotateState ms = NewState(AssemblyStates.DrawRotate) as DrawRotateState;
			ms.SelectionBand = _SelectionBand;
			ms.StartPos = _Current.State.CursorPosition;
			ms.TrackPoint = hitTrackPoint;
		}
		
		public override void AddSelectedItem(PictureItem Item)
		{
			base.AddSelectedItem (Item);
			NewSelection();
		}
		
		private void NewSelection()
		{
			// All three connectors receive the same current selection.
			_ColorConnector.SetSelectedRange(_Current.State.SelectedItems);
			_FontConnector.SetSelectedRange(_Current.State.SelectedItems);
			_StyleConnector.SetSelectedRange(_Current.State.SelectedItems);
		}
		
		public override void AddSelectedRange(PictureItem[] Range)
		{
			base.AddSelectedRange (Range);
			NewSelection();
		}
		
		protected override void RemoveSelectedItem(PictureItem Item)
		{
			base.RemoveSelectedItem (Item);
			NewSelection();
		}

		public override void DisableDrawMode()
		{
			// The selection is cleared before the handler switches mode.
			ClearSelectedItems();
			_Current.StateHandler.DisableDrawMode();
		}
		public override void DrawPrimitive(DrawPrimitives Primitive)
		{
			ClearSelectedItems();
			_Current.StateHandler.DrawPrimitive(Primitive);
		}
		
		public override void SetCurrentDrawSelection()
		{
			NewSelection();
		}
		public override void ResetCurrentDrawSelection()
		{
			// An empty array, not null, is passed when the connectors should see no selection.
			PictureItem [] range = new PictureItem [0];
			_ColorConnector.SetSelectedRange(range);
			_FontConnector.SetSelectedRange(range);
			_StyleConnector.SetSelectedRange(range);
		}
		
		public override void MouseDoubleClicked()
		{
			// Text editing on double click needs exactly one selected item, and it must be a text
			// item.
			if (_Current.State.SelectedItemLength == 1)
			{
				if (_Current.State.SelectedItems[0].Graphic.IsTextItem) StartTextEdit();
			}
		}
		
		public override void HandleTextEdit()
		{
			// Assumes at least one item is selected and checks only the first.
			if (_Current.State.SelectedItems[0].Graphic.IsTextItem) StartTextEdit();
		}
		private void StartTextEdit()
		{
			DrawEditTextState de = NewState(AssemblyStates.DrawEditText) as DrawEditTextState;
			// The selection band is hidden while the text is edited.
			_SelectionBand.HideBand();
		}
		
		public override AssemblyState.PictureAssemblyState.AssemblyStates StateType
		{
			get { return AssemblyState.PictureAssemblyState.AssemblyStates.DrawSelected; }
		}
  }
}
