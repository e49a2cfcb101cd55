/*
 * Rotates the current selection about the center of its border rectangle while the mouse is held,
 * then records the whole gesture as one undoable command. The constructor hooks the mouse and
 * paint events, captures the mouse, opens a picture command and turns off per-step recording. The
 * caller must assign SelectionBand before StartPos, because the StartPos setter reads the band.
 * Each mouse move or key-cursor step computes an angle from the handle offset and rotates the
 * items from their saved start data. MouseUp records the start and final angles and origins,
 * closes the command and returns to the previous state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerControler.PictureCommand;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
using GALVONIX.Ressources;

namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
    internal class RotateState : ActionState
    {
        /// <summary>
        /// The setter casts, so anything assigned here must be a SelectionRotateBand.
        /// </summary>
        private SelectionRotateBand _SelectionBand;
        private Point _StartPos;
        private PictureItem[] _Selection;
        /// <summary>
        /// Pivot of the rotation: the center of the selection's border rectangle, fixed when
        /// StartPos is set.
        /// </summary>
        private PointF _Center;
        /// <summary>
        /// Position of the band's rotate handle when the drag starts; mouse movement is added to it
        /// to find the current angle.
        /// </summary>
        private PointF _TrackCenter;
        /// <summary>
        /// Start and current origins and angles per item; all four arrays run parallel to
        /// _Selection.
        /// </summary>
        private Point[] _StartOrigin;
        private float[] _StartAngle;
        private Point[] _Move;
        private float[] _Angle;
        /// <summary>
        /// Per-item snapshot passed to every rotation step, so each step rotates from the original
        /// geometry rather than adding onto the previous step.
        /// </summary>
        private BaseRotate[] _StartData;
        private MouseTrackPoint _TrackPoint;
        private float _LastAngle;

        internal SelectionBand SelectionBand
        {
            get { return _SelectionBand; }
            set { _SelectionBand = (SelectionRotateBand)value; }
        }

        public RotateState(PictureAssemblyPanel Panel)
            : base(Panel)
        {
            EnableStateHandler();
            CaptureMouse();
            // Recording is off during the drag so intermediate rotations create no undo entries;
            // MouseUp turns it back on and records a single command.
            PictureManager.Instance.BeginCommand(Texte.PictureCommad_RotateItem_Name,
                Texte.PictureCommad_RotateItem_Comment, DesignState.Instance.Default.Picture.SleepTime);
            PictureManager.Instance.EnableCommand = false;
        }

        protected override void EnableStateHandler()
        {
            _Current.PictureBox.MouseUp += PictureBox_MouseUp;
            _Current.PictureBox.MouseMove += PictureBox_MouseMove;
            _Current.PictureBox.Paint += PictureBox_Paint;
        }

        protected override void DisableStateHandler()
        {
            _Current.PictureBox.MouseMove -= PictureBox_MouseMove;
            _Current.PictureBox.MouseUp -= PictureBox_MouseUp;
            _Current.PictureBox.Paint -= PictureBox_Paint;
        }


        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (_SelectionBand != null)
            {
                _SelectionBand.PaintBand(e.Graphics);
            }
        }

        /// <summary>
        /// Delta is the gap between the selection's origin and that origin snapped to the grid.
        /// Subtracting it from the snapped press point keeps the start point at the selection's own
        /// offset from the grid. Example: origin (13,7) snapped to (10,10) gives Delta (-3,3), and
        /// a snapped press at (40,40) becomes (43,37).
        /// </summary>
        public Point StartPos    // called to set the StartPos
        {
            get { return _StartPos; }
            set
            {
                Size Delta = new Size(0, 0);
                Rectangle Rect = _Current.State.SelectionBorderRect();
                Point Origin = Rect.Location;
                Point Grid = DesignState.Instance.Default.Grid.GridPointFromPoint(Origin);

                Delta.Width = Grid.X - Origin.X;
                Delta.Height = Grid.Y - Origin.Y;

                _StartPos = DesignState.Instance.Default.Grid.GridPointFromPoint(value);
                _StartPos -= Delta;
                _Center = new PointF((Rect.Left + Rect.Right) / 2.0f, (Rect.Top + Rect.Bottom) / 2.0f);
                _TrackCenter = _SelectionBand.RotateTrackPointPos();

                _Selection = _Current.State.SelectedItems;
                // Action flags go on the whole selection before it is narrowed to allowed items;
                // the arrays below are sized to the narrowed list.
                SetActionFlags(_Selection, PictureItem.ItemAction.Rotate, !_AssemblyMode);

                _Selection = SetSelectionToAllowed(_Selection);


                _SelectionBand.BeginTransFormOnly();
                _Move = new Point[_Selection.Length];
                _Angle = new float[_Selection.Length];

                _StartOrigin = new Point[_Selection.Length];
                _StartAngle = new float[_Selection.Length];
                _StartData = new BaseRotate[_Selection.Length];

                for (int i = 0; i < _Selection.Length; i++)
                {
                    _Angle[i] = _StartAngle[i] = ((VisuItem)_Selection[i]).CValue<float>(PictureItem.AttributeID.Rotation);
                    _Move[i] = _StartOrigin[i] = ((VisuItem)_Selection[i]).CValue<Point>(PictureItem.AttributeID.Origin);
                    _StartData[i] = new BaseRotate(_Selection[i]);
                }
            }
        }

        internal MouseTrackPoint TrackPoint
        {
            get { return _TrackPoint; }
            set { _TrackPoint = value; }
        }

        /// <summary>
        /// The angle is measured from the center to the moved handle and converted to degrees in
        /// [0,360). Adding 90 puts zero straight above the center, since screen y grows downward.
        /// Example: dx 0, dy -50 gives -90, then 270, then 360, which wraps to 0; dx 50, dy 0 gives
        /// 90. The result is rounded to one decimal.
        /// </summary>
        private float calculateAngle(Size Movement)
        {
            PointF Pos = _TrackCenter + (Size)Movement;
            float dx = Pos.X - _Center.X;
            float dy = Pos.Y - _Center.Y;

            double angle = Math.Atan2(dy, dx);
            angle = (angle * 180) / Math.PI;

            if (angle < 0)
                angle += 360;
            angle += 90;
            if (angle >= 360)
                angle -= 360;

            angle = Math.Round(angle, 1);
            return (float)angle;
        }

        private void rotateSelection(bool KeyMove)
        {
            // A copy is passed so the delta is always the total offset from the start and
            // _StartPos stays unchanged.
            Point pos = _StartPos;
            Size Movement = GetMovementDelta(KeyMove, ref pos);
            float Angle = calculateAngle(Movement);

            bool result = PictureManager.Instance.RotateAtItemInPicture(_Current.State.Picture, _Selection, _StartData, Angle, _Center);

            // Tracked origins, angles and the band rotation are updated only when the rotation
            // succeeded; the band rectangle is refreshed in either case.
            if (result == true)
            {
                for (int i = 0; i < _Selection.Length; i++)
                {
                    _Move[i] = _Selection[i].Origin;
                    _Angle[i] = _Selection[i].Rotation;
                }
                _LastAngle = Angle;
                _SelectionBand.Rotation(Angle, _Center);
            }

            _SelectionBand.SetBandRectangle();
            _SelectionBand.FullBandRefresh();
        }

        public override void HandleKeyCursor()
        {
            rotateSelection(true);
        }

        private void PictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsSamePos(e.Location))
                return;

            rotateSelection(false);
        }

        /// <summary>
        /// Releasing any mouse button ends the rotation; recording is turned back on before the
        /// summary command is added so that it is recorded.
        /// </summary>
        private void PictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            PictureManager.Instance.EnableCommand = true;
            PictureManager.Instance.RotateAtItemInPictureCommand(_Current.State.Picture,
                _Selection, _StartAngle, _Angle, _StartOrigin, _Move);
            PictureManager.Instance.EndCommand();

            _SelectionBand.EndTransformOnly();
            ReleaseMouse();
            PreviousState();
        }

        public override void RefreshItem(PictureItem Item)
        {
            // Do nothing
            // Rotation will be performed by the rotation band
        }

        public override String Info
        {
            get { return "RotateStr"; }
        }

        public override Image Icon
        {
            get { return DrawingIcons.Instance.Rotate; }
        }

        public override PictureAssemblyState.AssemblyStates StateType
        {
            get { return PictureAssemblyState.AssemblyStates.Rotate; }
        }
    }
}
