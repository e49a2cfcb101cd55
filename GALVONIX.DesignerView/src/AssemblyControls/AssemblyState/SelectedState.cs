/*
 * Handles the designer state in which picture items are selected. Mouse moves pick a cursor from
 * the band handle under the pointer. A select-button press on a handle or on a selected item hands
 * over to the movement, rotation, sizing or scaling state, passing on this state's selection band
 * and the start position. Other presses either leave the state or are completed on mouse up.
 * Selection edits go through _Current.State, redraw the band and notify the panel, and the
 * previous state returns once the selection is empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DynamicEngine;
using GALVONIX.Resources;
namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
    using Picture = GALVONIX.DesignerModel.Picture;
    internal class SelectedState : PictureAssemblyState
    {
        /// <summary>
        /// Created once and passed to each follow-up state, so the same band is painted and updated
        /// during a move, scale, size or rotation.
        /// </summary>
        protected SelectionBand _SelectionBand;
        protected bool _NoDouleClickHandling;
        private bool _MouseDown;
        /// <summary>
        /// Item picked by the last left-button release; the toggle key steps on from it through the
        /// items under the cursor.
        /// </summary>
        private PictureItem _LastHit;
        /// <summary>
        /// Start point for keyboard moves in HandleKeyCursor, updated on each real mouse move.
        /// </summary>
        private Point _LastPos;
       
        internal SelectedState(PictureAssemblyPanel Panel)
            : this(Panel, Res.SmallCursor(Res.Cursors.Cross))
        {
        }

        #region State Handling

        /// <summary>
        /// While false, RefreshItem skips band redraws until RefreshSelectionBand turns it back on.
        /// </summary>
        private bool _BandRefresh = true;
        internal SelectedState(PictureAssemblyPanel Panel, Cursor cursor) : base(Panel)
        {
            _Current.DefaultCursor = cursor;
            _SelectionBand = new SelectionRotateBand(Panel);
            _LastHit = null;
            EnableStateHandler();
            _LastPos = _Current.State.CursorPosition;
            _Current.DefaultCursor = cursor;
        }

        protected override void EnableStateHandler()
        {
            _Current.PictureBox.Paint += new PaintEventHandler(PictureBox_Paint);
            _Current.PictureBox.MouseUp += new MouseEventHandler(PictureBox_MouseUp);
            _Current.PictureBox.MouseDown += new MouseEventHandler(PictureBox_MouseDown);
            _Current.PictureBox.MouseMove += new MouseEventHandler(PictureBox_MouseMove);
        }
        protected override void DisableStateHandler()
        {
            _Current.PictureBox.Paint -= new PaintEventHandler(PictureBox_Paint);
            _Current.PictureBox.MouseUp -= new MouseEventHandler(PictureBox_MouseUp);
            _Current.PictureBox.MouseDown -= new MouseEventHandler(PictureBox_MouseDown);
            _Current.PictureBox.MouseMove -= new MouseEventHandler(PictureBox_MouseMove);
        }
        #endregion
        #region Handling

        private void PictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsSamePos(e.Location)) return;
            _LastPos = _Current.State.CursorPosition;
            // The handle cursor under the pointer, or null when the pointer is off every handle.
            // With the toggle key held, a handle shows the movement cursor, matching MouseDown,
            // which then moves instead of resizing.
            Cursor cursor = _SelectionBand.TrackPointCursor(_Current.State.NormalCursorPosition);
            if (_Current.State.ToggleSelectionKey && cursor != null)
                cursor = MouseTrackPoint.MovementCursor;

            // A multi-selection keeps the handle cursor. For a single item that cannot both size
            // and scale, the cross replaces it when SizeScaleModeFlag is off and the item can
            // size, or when the flag is on and the item can scale.
            if (_Current.State.SelectedItemLength != 1 || !_Current.State.SelectedItems[0].CanSize || !_Current.State.SelectedItems[0].CanScale)
            {
                if (!_Current.State.SizeScaleModeFlag && _Current.State.SelectedItemLength == 1 &&
                    _Current.State.SelectedItems[0].CanSize)
                    cursor = Res.SmallCursor(Res.Cursors.Cross);
                if (_Current.State.SizeScaleModeFlag && _Current.State.SelectedItemLength == 1 &&
                    _Current.State.SelectedItems[0].CanScale) 
                    cursor = Res.SmallCursor(Res.Cursors.Cross);
            }

            _Current.DefaultCursor = cursor ?? Res.SmallCursor(Res.Cursors.Cross);
        }
        private bool SingleClick(MouseEventArgs e)
        {
            return e.Clicks <= 1;
        }
        private void PictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            _Current.SetCurrentCursorPosition(sender, e);
            // Only the first click starts an action; later clicks go to double-click handling
            // unless _NoDouleClickHandling is set.
            if (SingleClick(e))
            {
                if (!SelectButtonPressed(e.Button)) return;
                _MouseDown = true;
                MouseTrackPoint HitTrackPoint =
                    _SelectionBand.TrackPoint(_Current.State.NormalCursorPosition);
                // Handles are checked in this order: a movement handle or the toggle key means
                // move, the rotate handle means rotate, and any other handle sizes when
                // SizeScaleModeFlag is set and scales otherwise.
                if (HitTrackPoint != null)
                {
                    if (HitTrackPoint.TrackMovement == MouseTrackPoint.Movement.All || _Current.State.ToggleSelectionKey)
                    {
                        gotoMovement();
                        return;
                    }
                    else if (HitTrackPoint.TrackMovement == MouseTrackPoint.Movement.Rotate)
                    {
                        gotoRotate(HitTrackPoint);
                        return;
                    }
                    else
                    {
                        if (_Current.State.SizeScaleModeFlag)
                        {
                            gotoSizeing(HitTrackPoint);
                            return;
                        }
                        gotoScaling(HitTrackPoint);
                        return;
                    }
                }
                else
                {
                    // A plain press on an already selected item drags the whole selection.
                    if (!_Current.State.ToggleSelectionKey &&
                        !_Current.State.AddSelectionKey &&
                        !_Current.State.SubSelectKey &&
                        _Current.State.HitSelectedItem(_Current.State.NormalCursorPosition))
                    {
                        gotoMovement();
                    }
                    else
                    {
                        PictureItem Item =
                            DynEngine.Instance.GetItem(_Current.State.Picture, _Current.State.NormalCursorPosition,
                                                       _Current.State.SelectionFlags);
                        // Empty space, or a new item without the add or toggle key, clears the
                        // selection and replays this press in the previous state. With a modifier
                        // and an item hit, nothing changes until mouse up.
                        if (Item == null || (!_Current.State.AddSelectionKey && !_Current.State.ToggleSelectionKey))
                        {
                            _Current.State.ClearSelectedItems();
                            _SelectionBand.HideBand();
                            PreviousState();
                            _Current.StateHandler.MouseDown(sender, e);
                        }
                    }
                }
            }
            else if (!_NoDouleClickHandling)
            {
                _Current.HandleMouseDoubleClick();
            }
        }

        /// <summary>
        /// Every goto method sets SelectionBand, then StartPos, then TrackPoint on the new state,
        /// while the selection is still in place.
        /// </summary>
        protected virtual void gotoMovement()
        {
            MoveState state = NewState(AssemblyStates.Movement) as MoveState;
            state.SelectionBand = _SelectionBand;
            state.StartPos = _Current.State.CursorPosition;
        }

        protected virtual void gotoScaling(MouseTrackPoint hitTrackPoint)
        {
            ScaleState state = NewState(AssemblyStates.Scaling) as ScaleState;
            state.SelectionBand = _SelectionBand;
            state.StartPos = _Current.State.CursorPosition;
            state.TrackPoint = hitTrackPoint;
        }
        protected virtual void gotoSizeing(MouseTrackPoint hitTrackPoint)
        {
            SizeState state = NewState(AssemblyStates.Size) as SizeState;
            state.SelectionBand = _SelectionBand;
            state.StartPos = _Current.State.CursorPosition;
            state.TrackPoint = hitTrackPoint;
        }
        protected virtual void gotoRotate(MouseTrackPoint hitTrackPoint)
        {
            RotateState state = NewState(AssemblyStates.Rotate) as RotateState;
            state.SelectionBand = _SelectionBand;
            state.StartPos = _Current.State.CursorPosition;
            state.TrackPoint = hitTrackPoint;
        }
        /// <summary>
        /// The context button opens the context state even without a press here; a left release is
        /// evaluated only if this state saw the press.
        /// </summary>
        private void PictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (ContextButtonPressed(e.Button))
            {
                gotoContext();
                return;
            }
            if (_MouseDown)
            {
                HandleLeftButtonUp(sender, e);
            }
            _MouseDown = false;
        }

        protected virtual void gotoContext()
        {
            NewState(AssemblyStates.Context);
        }

        /// <summary>
        /// With the toggle key, repeated clicks walk through stacked items via GetItemBefore,
        /// starting over from no previous hit when the same item comes back. The add key toggles
        /// the item's membership; otherwise the item replaces the selection. A miss changes nothing
        /// except clearing _LastHit.
        /// </summary>
        private void HandleLeftButtonUp(object sender, MouseEventArgs e)
        {
            PictureItem Item = null;
            Point CursorPos = _Current.State.NormalCursorPosition;
            if (_Current.State.ToggleSelectionKey)
            {
                Item = DynEngine.Instance.GetItemBefore(_Current.State.Picture,
                    CursorPos, _LastHit, _Current.State.SelectionFlags);
                if (ReferenceEquals(Item, _LastHit))
                {
                    _LastHit = null;
                    Item = DynEngine.Instance.GetItemBefore(_Current.State.Picture,
                    CursorPos, _LastHit, _Current.State.SelectionFlags);
                }
            }
            else
            {
                Item = DynEngine.Instance.GetItem(_Current.State.Picture,
                 CursorPos, _Current.State.SelectionFlags);
            }
            _LastHit = Item;
            if (Item != null)
            {
                if (_Current.State.AddSelectionKey)
                {
                    if (_Current.State.SelectionContains(Item))
                        RemoveSelectedItem(Item);
                    else
                        AddSelectedItem(Item);
                }
                else
                {
                    _Current.State.ClearSelectedItems();
                    AddSelectedItem(Item);
                }
            }
        }
        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            _SelectionBand.PaintBand(e.Graphics);
        }

        /// <summary>
        /// Recomputes the band rectangle from the current selection before repainting, so each
        /// selection change calls this.
        /// </summary>
        protected void ShowSelectionBand()
        {
            _SelectionBand.SetBandRectangle();
            _SelectionBand.FullBandRefresh();
        }
        public virtual void AddSelectedItem(PictureItem Item)
        {
            _Current.State.AddSelectedItem(Item);
            ShowSelectionBand();
            _Current.NotifyNewSelection(_Current.State.SelectedItems);
        }

        public virtual void AddSelectedRange(PictureItem[] Range)
        {
            _Current.State.AddSelectedRange(Range);
            ShowSelectionBand();
            _Current.NotifyNewSelection(_Current.State.SelectedItems);
        }


        /// <summary>
        /// Removing the last item returns to the previous state after the panel is notified.
        /// </summary>
        protected virtual void RemoveSelectedItem(PictureItem Item)
        {
            _Current.State.RemoveSelectedItem(Item);
            ShowSelectionBand();
            _Current.NotifyNewSelection(_Current.State.SelectedItems);
            if (_Current.State.SelectedItemLength == 0)
            {
                PreviousState();
            }
        }
        /// <summary>
        /// Notifies before redrawing the band, unlike the add and remove paths, and always leaves
        /// the state.
        /// </summary>
        public override void ClearSelectedItems()
        {
            _Current.State.ClearSelectedItems();
            _Current.NotifyNewSelection(_Current.State.SelectedItems);
            ShowSelectionBand();
            PreviousState();
        }
        public override void SelectPictureItem(PictureItem Item)
        {
            if (Item == null)
            {
                ClearSelectedItems();
                return;
            }
            _Current.State.ClearSelectedItems();
            AddSelectedItem(Item);
        }
        public override void ChangeSelection(PictureItem[] Items)
        {
            if (Items == null || Items.Length < 1)
            {
                ClearSelectedItems();
                return;
            }
            _Current.State.ClearSelectedItems();
            AddSelectedRange(Items);
        }
        /// <summary>
        /// Adds every picture item to whatever is already selected.
        /// </summary>
        public override void SelectAll()
        {
            AddSelectedRange(_Current.Picture.Items);
        }
        public override void NewItemData(PictureItem Item)
        {
            ShowSelectionBand();
            base.NewItemData(Item);
        }

        /// <summary>
        /// The item leaves the selection first, which exits this state if it was the last one, and
        /// then the base deletion runs.
        /// </summary>
        public override void DeleteItem(PictureItem Item)
        {
            RemoveSelectedItem(Item);
            base.DeleteItem(Item);
        }

        /// <summary>
        /// Maps the drop location through _Current.State.Scale. The instance from
        /// makeAssemblyDropInstance is then looked up in the picture and made the only selected
        /// item.
        /// </summary>
        public override void HandleItemDrop(Point Location, PictureItem Item)
        {
            Point[] Point = { Location };
            _Current.State.Scale.TransformPoints(Point);
            PictureItem NewDropItem = makeAssemblyDropInstance(Item, Point[0]);
            if (NewDropItem == null) return;
            NewDropItem = DynEngine.Instance.GetItem(_Current.State.Picture, NewDropItem);
            SelectPictureItem(NewDropItem);
            _Current.Focus();
        }

        public override void RefreshSelectionBand()
        {
            _BandRefresh = true;
            ShowSelectionBand();
        }

        public override void DisableRefreshSelectionBand()
        {
            _BandRefresh = false;
        }

        public override void RefreshItem(PictureItem Item)
        {
            if (_BandRefresh) ShowSelectionBand();
            base.RefreshItem(Item);
        }

        /// <summary>
        /// Performs one keyboard step through a temporary MoveState without staying in it.
        /// SnapToGrid is off only while StartPos is assigned from _LastPos and is restored right
        /// after. LeaveState runs straight after the step.
        /// </summary>
        public override void HandleKeyCursor()
        {
            MoveState state = NewState(AssemblyStates.Movement) as MoveState;
            state.SelectionBand = _SelectionBand;
            bool OldState = DesignState.Instance.Default.Grid.SnapToGrid;
            DesignState.Instance.Default.Grid.SnapToGrid = false;
            state.StartPos = _LastPos;
            DesignState.Instance.Default.Grid.SnapToGrid = OldState;
            state.HandleKeyCursor();
            state.LeaveState();
            _LastPos = _Current.State.CursorPosition;
        }

        /// <summary>
        /// Ignored when draw mode is already on; the band is hidden before the switch.
        /// </summary>
        public override void EnableDrawMode(Picture Drawing, PictureItem Selected)
        {
            if (_Current.State.DrawMode) return;
            _SelectionBand.HideBand();
            _Current.State.SetDrawMode(Drawing, Selected);
            NewState(AssemblyStates.DrawSelection);
        }

        #endregion
        #region Properties

        public override string Info => "SelectedStr";

        public override Image Icon => DesignerView.PluginForm.OutputAttributeDialog.DrawingIcons.Instance.Selected;

        public override PictureAssemblyState.AssemblyStates StateType => PictureAssemblyState.AssemblyStates.Selected;

        /// <summary>
        /// Follows the same pattern as EnableDrawMode, but for the animation state.
        /// </summary>
        public override void EnableAnimationMode()
        {
            if (_Current.State.AnimationMode) return;
            _SelectionBand.HideBand();
            _Current.State.SetAnimationMode();
            NewState(AssemblyStates.Animation);
        }
        #endregion
    }
}
