/*
 * Drags the current selection with the mouse or the cursor keys. The constructor subscribes to
 * mouse and paint events, captures the mouse, opens a PictureManager command and sets
 * EnableCommand to false, so each step's MoveItemInPicture call runs while it is off. The
 * SelectionBand must be set before StartPos, because the StartPos setter snapshots the allowed
 * selection and starts the band's transform. Each step moves items from their current Origin,
 * while _Original keeps the positions from the start. On mouse up, LeaveState re-enables commands,
 * records one move from _Original to _Move and closes the command.
 */
using System.Windows.Forms;
using System.Drawing;

using GALVONIX.DesignerView.AssemblyControls.AssemblyState;

using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;

using GALVONIX.Resources;
using GALVONIX.Ressources;



namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
    class MoveState : ActionState
    {
        private Point _StartPos;
        private SelectionRotateBand _SelectionBand;
        private Rectangle _CurrentBorder;
        private Point _LastPos;
        /// <summary>
        /// Only the items allowed to move, as left by SetSelectionToAllowed.
        /// </summary>
        private PictureItem[] _Selection;
        /// <summary>
        /// Target origins from the latest step; on leave they are the final positions.
        /// </summary>
        private Point[] _Move;
        /// <summary>
        /// Origins when the drag began, used as the old positions of the recorded move.
        /// </summary>
        private Point[] _Original;
        
        internal SelectionBand SelectionBand 
        {
            set { _SelectionBand = (SelectionRotateBand)value; }
            get { return _SelectionBand ;}
        }

        internal MoveState(PictureAssemblyPanel Panel)
            : this(Panel, Cursors.SizeAll)
        {
        }
        internal MoveState(PictureAssemblyPanel Panel, Cursor cursor)
            : base(Panel)
        {
            EnableStateHandler();
            CaptureMouse();
            _Current.DefaultCursor = cursor;

            PictureManager.Instance.BeginCommand(Texte.PictureCommad_MoveItem_Name, 
                                                 Texte.PictureCommad_MoveItem_Comment, 
                                                 DesignState.Instance.Default.Picture.SleepTime);

            PictureManager.Instance.EnableCommand = false;
        }

        protected override void EnableStateHandler()
        {
            _Current.PictureBox.MouseUp += new MouseEventHandler(PictureBox_MouseUp);
            _Current.PictureBox.MouseMove += new MouseEventHandler(PictureBox_MouseMove);
            _Current.PictureBox.Paint += new PaintEventHandler(PictureBox_Paint);
        }

        protected override void DisableStateHandler()
        {
            _Current.PictureBox.MouseMove -= new MouseEventHandler(PictureBox_MouseMove);
            _Current.PictureBox.MouseUp -= new MouseEventHandler(PictureBox_MouseUp);
            _Current.PictureBox.Paint -= new PaintEventHandler(PictureBox_Paint);
        }

        void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (_SelectionBand != null)
            {
                _SelectionBand.PaintBand(e.Graphics);
            }
        }


        public Point StartPos 
        {
            get { return _StartPos; }
            set
            {
                // S is the offset between the selection border's location and its grid point. If
                // GridPointFromPoint maps l=(13,7) to (10,10), S is (-3,3); a snapped start of
                // (40,20) then gives _StartPos (43,17), so the start carries the same offset from
                // the grid as the border.
                Size S = new Size(0, 0);
                Point l = _Current.State.SelectionBorderRect().Location;

                Point p = DesignState.Instance.Default.Grid.GridPointFromPoint(l);
                //now scaled size
                S.Width = p.X - l.X;
                S.Height = p.Y - l.Y;

                _StartPos = DesignState.Instance.Default.Grid.GridPointFromPoint(value);
                _StartPos-= S;
  
                _LastPos = _StartPos;
                _CurrentBorder = _Current.State.SelectionBorderRect();
                
                _Selection = _Current.State.SelectedItems;

                // In draw mode (_AssemblyMode false) every item may move; otherwise only items
                // whose CanDo includes Movement.
                SetActionFlags(_Selection, PictureItem.ItemAction.Movement, !this._AssemblyMode);

                _Selection = SetSelectionToAllowed(_Selection);

                _SelectionBand.BeginTransFormOnly();

                _Move = new Point[_Selection.Length];
                _Original = new Point[_Selection.Length];

                // Both arrays start equal, so leaving without any movement records original and
                // target as the same points.
                for (int i = 0; i < _Selection.Length; i++)
                {
                    _Move[i] = _Selection[i].Origin;
                    _Original[i] = _Selection[i].Origin;
                }
            }
        }

        private bool validMovement(ref Size Movement)
        {
            return true;
        }

        private int DistanceSquare(Size Offset)
        {
            return Offset.Width * Offset.Width + Offset.Height * Offset.Height;
        }

        private void moveSelection(bool KeyMove)
        {
            // _LastPos is passed by reference to the base helper, together with whether the step
            // came from a key.
            Size Movement = GetMovementDelta(KeyMove, ref _LastPos);

            // A zero delta does nothing, so no redraw happens when the pointer stays within the
            // same grid step.
            if (validMovement(ref Movement) && (Movement.Width != 0 || Movement.Height !=0))
            {
                this._CurrentBorder.Location += Movement;

                _SelectionBand.Translation(Movement);

                for (int i = 0; i < _Selection.Length; i++)
                {
                    // The delta is added to each item's current Origin, not to _Original, so
                    // successive steps accumulate.
                    _Move[i] = _Selection[i].Origin + Movement;
                }
                PictureManager.Instance.MoveItemInPicture(_Current.State.Picture, _Selection, _Move, false);

                // The band is recomputed after the items move so that it follows their new
                // positions.
                _SelectionBand.SetBandRectangle();
                _SelectionBand.FullBandRefresh();
            }
        }

        public override void RefreshItem(PictureItem Item)
        {
            //nothing to be done while moving
        }

        public override void HandleKeyCursor()
        {
            // Cursor keys move the selection through the same path as the mouse.
            moveSelection(true);
        }

        private void PictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Events at the same position are ignored.
            if (IsSamePos(e.Location)) return;
            moveSelection(false);
        }

        private void PictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            LeaveState();
        }

        /// <summary>
        /// The order matters: commands are re-enabled before the final move is recorded, the
        /// command is closed before the band's transform ends, and the mouse is released before
        /// returning to the previous state.
        /// </summary>
        internal void LeaveState()
        {
            PictureManager.Instance.EnableCommand = true;
            PictureManager.Instance.MoveItemInPictureCommand(_Current.State.Picture, _Selection, _Original, _Move);
            PictureManager.Instance.EndCommand();
            _SelectionBand.EndTransformOnly();
            ReleaseMouse();
            PreviousState();
        }

        public override string Info
        {
            get { return "MoveStr"; }
        }
        #region Icon
        public override Image Icon
        {
            get { return PluginForm.OutputAttributeDialog.DrawingIcons.Instance.Move; }
        }
        #endregion Icon

        public override AssemblyStates StateType
        {
            get { return AssemblyStates.Movement; }
        }
    }
}
