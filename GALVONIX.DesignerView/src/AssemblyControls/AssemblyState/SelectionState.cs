/*
 * Lets the user pick items on the assembly panel, either by clicking one item or by dragging a
 * rubber band around several. Enabling the state creates a new RubberBand and hooks mouse and
 * paint events on both the PictureBox and the surrounding PanelFrame. Disabling hides the band and
 * removes the same handlers. Mouse down shows the band, moves refresh it and paint draws it. On
 * mouse up the hit items are collected and handed to a freshly entered Selected state through
 * gotoSelected. The state can also switch to the draw-selection or animation states.
 */
using System.Drawing;
using System.Windows.Forms;

using GALVONIX.DesignerModel;

using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
using GALVONIX.DynamicEngine;
using GALVONIX.DesignerControler;

using GALVONIX.Resources;

namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
    using Picture = GALVONIX.DesignerModel.Picture;
	internal class SelectionState : PictureAssemblyState
	{
		/// <summary>
		/// Recreated on every EnableStateHandler call and shared by all handlers of this state, so
		/// it is only valid while the state is enabled.
		/// </summary>
		private RubberBand _RubberBand;
		
		internal SelectionState(PictureAssemblyPanel Panel):this(Panel, Res.SmallCursor(Res.Cursors.Cross))
		{
		}
		
		internal SelectionState(PictureAssemblyPanel Panel, Cursor cursor):base(Panel)
		{
			_Current.DefaultCursor = cursor;
			// EnableStateHandler is virtual, so a subclass override such as the one in
			// SimulationState runs here, before the subclass constructor body.
			EnableStateHandler();
		}
		
		#region event handling
		/// <summary>
		/// Refreshing the band on frame moves keeps it current while the drag leaves the picture
		/// box.
		/// </summary>
		private void PanelFrame_MouseMove(object sender, MouseEventArgs e)
		{
			_RubberBand.FullBandRefresh();
		}
		
		private void PanelFrame_MouseUp(object sender, MouseEventArgs e)
		{
		}
		
		/// <summary>
		/// An empty band counts as a plain click and takes the single item under the cursor.
		/// Otherwise the items inside the band are taken, filtered by SubSelectKey. If the band
		/// finds nothing and is smaller than 20 in both width and height, it is still treated as a
		/// click. For example, a 5 x 8 band over empty space falls back to the hit test, but a 30 x
		/// 8 band does not.
		/// </summary>
		protected void MouseUp()
		{
			PictureItem[] Items;
			Rectangle Band = _RubberBand.BandRectangle;
			if(Band.IsEmpty)
			{
				Items = GetItemFromMousePosition();
			}
			else
			{
				Items = DynEngine.Instance.GetItems(_Current.State.Picture, Band, _Current.State.SubSelectKey);
				if(Items.Length == 0 && Band.Width < 20 && Band.Height < 20)
					Items = GetItemFromMousePosition();
			}
			// Hidden before the state switch so the band is not left drawn on the picture box.
			_RubberBand.HideBand();
			if(Items.Length != 0)
			{
				gotoSelected(Items);
				return;
			}
			// When nothing was hit, the existing selection is re-announced and the color tool is
			// told that no element is selected.
			_Current.NotifyNewSelection(_Current.State.SelectedItems);
			DesignState.Instance.ColorSelectionState.NoElementSelected = true;
		}
		
		/// <summary>
		/// Returns an empty array instead of null, so callers can always test Length.
		/// </summary>
		private PictureItem[] GetItemFromMousePosition()
		{
			PictureItem[] Items = new PictureItem[0];
			PictureItem Hit = DynEngine.Instance.GetItem(_Current.State.Picture, _Current.State.NormalCursorPosition, _Current.State.SelectionFlags);
			if(Hit != null)
				Items = new PictureItem[]{Hit};
			return Items;
		}
		
		/// <summary>
		/// The frame-relative point goes to screen coordinates, then to PictureBox client
		/// coordinates, then through the scale matrix into picture coordinates. Only after that is
		/// it stored as the cursor position the band starts from. The mouse is captured so the drag
		/// keeps reporting even outside the picture box.
		/// </summary>
		private void PanelFrame_MouseDown(object sender, MouseEventArgs e)
		{
			if(!SelectButtonPressed(e.Button))
				return;
			CaptureMouse();
			Cursor.Current = _Current.PictureBox.Cursor;
			Point[] point = new Point[] {new Point(e.X, e.Y)};
			point[0] = _Current.PanelFrame.PointToScreen(point[0]);
			point[0] = _Current.PictureBox.PointToClient(point[0]);
			_Current.State.Scale.TransformPoints(point);
			_Current.State.SetValidCursorPosition(point[0], false);
			_RubberBand.ShowBand();
		}
		
		private void PictureBox_Paint(object sender, PaintEventArgs e)
		{
			_RubberBand.PaintBand(e.Graphics);
		}
		
		private void PictureBox_MouseMove(object sender, MouseEventArgs e)
		{
			// Skips redundant refreshes when the pointer has not moved.
			if(IsSamePos(e.Location))
				return;
			_RubberBand.FullBandRefresh();
		}
		
		/// <summary>
		/// Virtual so SimulationState can drop the context-menu branch. Any other release finishes
		/// the selection through MouseUp.
		/// </summary>
		protected virtual void PictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			if(ContextButtonPressed(e.Button))
			{
				NewState(AssemblyStates.Context);
				return;
			}
			MouseUp();
		}
		
		private void PictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			// The cursor position is recorded for every button, before the select-button check.
			_Current.SetCurrentCursorPosition(sender, e);
			if(!SelectButtonPressed(e.Button))
				return;
			_RubberBand.ShowBand();
		}
		
		public override void MouseDown(object sender, MouseEventArgs e)
		{
			PictureBox_MouseDown(sender, e);
		}
		#endregion
		
		#region IStateHandler

        /// <summary>
        /// Keyboard cursor moves update the band just as mouse moves do.
        /// </summary>
        public override void HandleKeyCursor()
		{
			_RubberBand.FullBandRefresh();
		}
		
		/// <summary>
		/// Each -= uses a new delegate of the same target and method, which matches the one added
		/// in EnableStateHandler and so removes it.
		/// </summary>
		protected override void DisableStateHandler()
		{
			_RubberBand.HideBand();
			_Current.PictureBox.MouseDown -= new MouseEventHandler(PictureBox_MouseDown);
			_Current.PictureBox.MouseUp -= new MouseEventHandler(PictureBox_MouseUp);
			_Current.PictureBox.MouseMove -= new MouseEventHandler(PictureBox_MouseMove);
			_Current.PictureBox.Paint -= new PaintEventHandler(PictureBox_Paint);

			_Current.PanelFrame.MouseDown -= new MouseEventHandler(PanelFrame_MouseDown);
			_Current.PanelFrame.MouseUp -= new MouseEventHandler(PanelFrame_MouseUp);
			_Current.PanelFrame.MouseMove -= new MouseEventHandler(PanelFrame_MouseMove);
		}
		
		protected override void EnableStateHandler()
		{
			_RubberBand = new RubberBand(_Current);
			_Current.PictureBox.MouseDown += new MouseEventHandler(PictureBox_MouseDown);
			_Current.PictureBox.MouseUp += new MouseEventHandler(PictureBox_MouseUp);
			_Current.PictureBox.MouseMove += new MouseEventHandler(PictureBox_MouseMove);
			_Current.PictureBox.Paint += new PaintEventHandler(PictureBox_Paint);

			_Current.PanelFrame.MouseDown += new MouseEventHandler(PanelFrame_MouseDown);
			_Current.PanelFrame.MouseUp += new MouseEventHandler(PanelFrame_MouseUp);
			_Current.PanelFrame.MouseMove += new MouseEventHandler(PanelFrame_MouseMove);
		}
		
		/// <summary>
		/// The drop location is scaled into picture coordinates before the item is created. A null
		/// result means nothing was placed. If the dynamic engine returns an item for the new
		/// instance, that item is selected; otherwise only the new item is redrawn.
		/// </summary>
		public override void HandleItemDrop(Point Location, PictureItem Item)
		{
			Point[] point = new Point[] {Location};
			_Current.State.Scale.TransformPoints(point);
			PictureItem SelectThis = makeAssemblyDropInstance(Item, point[0]);
			if(SelectThis == null)
				return;
			PictureItem DynGrp = DynEngine.Instance.GetItem(_Current.State.Picture, SelectThis);
			if(DynGrp != null)
			{
				gotoSelected(new PictureItem[] { DynGrp });
			}
			else
			{
				RefreshItem(SelectThis);
			}
			_Current.Focus();
		}
		
		public override void SelectPictureItem(PictureItem Item)
		{
			if(Item == null)
				return;
			gotoSelected(new PictureItem[]{Item});
		}
		
		public override void ChangeSelection(PictureItem[] Items)
		{
			if(Items == null || Items.Length < 1)
				return;
			gotoSelected(Items);
		}

        /// <summary>
        /// The empty array is the signal gotoSelected maps to SelectAll. Every other caller here
        /// passes at least one item.
        /// </summary>
        public override void SelectAll()
        {
            gotoSelected(new PictureItem[0]);
        }

		/// <summary>
		/// Enters the Selected state first, then fills it. An empty list selects all, one item is
		/// added singly and several are added as a range.
		/// </summary>
		protected virtual void gotoSelected(PictureItem[] List)
		{
			SelectedState New = NewState(AssemblyStates.Selected)as SelectedState;
			if(List.Length == 0)
				New.SelectAll();
			else if(List.Length == 1)
				New.AddSelectedItem(List[0]);
			else
				New.AddSelectedRange(List);
		}
		#endregion
		
		#region IAssemblyState
		/// <summary>
		/// Only switches when the panel is not already in draw mode, so repeated calls do not
		/// re-enter the state.
		/// </summary>
		public override void EnableDrawMode
			(Picture Drawing, PictureItem Selected)
		{
			if(!_Current.State.DrawMode)
			{
				_Current.State.SetDrawMode(Drawing, Selected);
				NewState(AssemblyStates.DrawSelection);
			}
		}

		public override string Info
		{
			get{
				return "SelectionStr";
			}
		}

		public override Image Icon
		{
			get{
				return DrawingIcons.Instance.Selection;
			}
		}

		public override AssemblyStates StateType
		{
			get{
				return AssemblyStates.Selection;
			}
		}

        /// <summary>
        /// Only switches when the panel is not already in animation mode, so repeated calls do not
        /// re-enter the state.
        /// </summary>
        public override void EnableAnimationMode()
        {
            if (!_Current.State.AnimationMode)
            {
                _Current.State.SetAnimationMode();
                NewState(AssemblyStates.Animation);
            }
        }
		#endregion
	}
}
