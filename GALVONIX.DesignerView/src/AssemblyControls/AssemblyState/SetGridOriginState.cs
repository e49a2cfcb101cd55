/*
 * A one-shot state that sets the grid origin with a single click on the picture. On entry it hooks
 * a click handler, captures the mouse and shows a cross cursor. The next click stores the current
 * cursor position as the grid origin, undoes that setup, repaints and returns to the previous
 * state. Switching into or out of draw mode also leaves this state first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;

using GALVONIX.Resources;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.PluginForm;

namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
    using Picture = GALVONIX.DesignerModel.Picture;
	internal class SetGridOriginState : PictureAssemblyState
	{
	
		internal SetGridOriginState(PictureAssemblyPanel Panel)
			: base(Panel)
		{
			initGridOrigin();
		}
		
		/// <summary>
		/// Called from the constructor and from EnableStateHandler.
		/// </summary>
		private void initGridOrigin()
		{
			_Current.PictureBox.MouseClick += new MouseEventHandler(setGridOrigin);
			CaptureMouse();
			Cursor.Current = Res.SmallCursor(Res.Cursors.Cross);
		}
		
		private void setGridOrigin(Object Sender, EventArgs e)
		{	
			// Uses the state's tracked cursor position rather than the event's location, so
			// keyboard-moved positions are honoured.
			DesignState.Instance.Default.Grid.GridOrigin = _Current.State.NormalCursorPosition;
			exitSetGridOriginState();
		}
		
		private void exitSetGridOriginState()
		{
			_Current.PictureBox.MouseClick -= new MouseEventHandler(setGridOrigin);
			ReleaseMouse();
			// Repaints so the grid is drawn from the new origin.
			_Current.PictureBox.Invalidate();
			PreviousState();
		}
		
		#region IStateHandler
		/// <summary>
		/// Builds a button-less MouseEventArgs from the tracked position so that the position
		/// display updates on keyboard moves too.
		/// </summary>
		public override void HandleKeyCursor()
		{
			MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0,
			                                      _Current.State.NormalCursorPosition.X,
			                                      _Current.State.NormalCursorPosition.Y, 0);
			_Current.CursorPositionDisplay(_Current, e);
		}
		
		protected override void DisableStateHandler()
		{				
		}
				
		protected override void EnableStateHandler()
		{
			initGridOrigin();
		}
		#endregion
		
		#region IAssemblyState
		public override AssemblyStates StateType
		{
			get{
				return AssemblyStates.SetGridOrigin;
			}
		}

		public override string Info
		{
			get{
				return "Grid_OriginStr";
			}
		}

		public override Image Icon
		{
			get{
				return DrawingIcons.Instance.GridOrigin;
			}
		}

		public override void EnableDrawMode
			(Picture Drawing, PictureItem Selected)
		{
			// Leaves this state before switching, so the click handler and mouse capture are
			// undone.
			exitSetGridOriginState();
			if(!_Current.State.DrawMode)
			{
				_Current.State.SetDrawMode(Drawing, Selected);
				NewState(AssemblyStates.DrawSelection);
			}
		}

		public override void DisableDrawMode()
		{
			exitSetGridOriginState();
			_Current.StateHandler.DisableDrawMode();
			ClearSelectedItems();
		}
		#endregion

	}
}
