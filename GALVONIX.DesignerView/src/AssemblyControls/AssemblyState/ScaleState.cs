/*
 * Rescales the selected picture items while a handle of the selection band is dragged, by mouse or
 * by cursor keys. SelectedState creates it and then sets SelectionBand, StartPos and TrackPoint in
 * that order. StartPos takes a snapshot of the selection, its scalings and its origins, and every
 * later step reads those arrays and the track point. Each step turns the drag delta into width and
 * height factors, applies new scalings and origins, and redraws the band. The constructor opens a
 * command with EnableCommand off, and mouse up issues one move command and one scale command from
 * start to final values, then closes the command.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
    internal class ScaleState : ActionState
    {
        /// <summary>
        /// Shared with the SelectedState that started the drag; the setter's cast requires a
        /// SelectionRotateBand.
        /// </summary>
        private SelectionRotateBand _SelectionBand;
        private Point _StartPos;
        /// <summary>
        /// Selection bounds at drag start; every factor is relative to this rectangle, not to the
        /// previous step.
        /// </summary>
        private Rectangle _SelectionStart;
        /// <summary>
        /// Extension applied last, after factoring; a step that yields the same extension is
        /// skipped.
        /// </summary>
        private Size _LastExtension;
        /// <summary>
        /// Parallel arrays with one entry per selected item, all sized in the StartPos setter:
        /// start and current scaling, start and current origin.
        /// </summary>
        private PictureItem[] _Selection;
        private PointF[] _StartScaling;
        private PointF[] _Scaling;
        private Point[] _StartOrigin;
        private Point[] _Move;
        /// <summary>
        /// Extra shift for active items' origins, written by GetTranslation for the L and T handles
        /// and reset to zero by StartPos.
        /// </summary>
        private Size _OffsetMove;
        private const float MinScaling = 0.002f;
        private TransformationHelper[] _ItemData;

        private MouseTrackPoint _TrackPoint;

        internal SelectionBand SelectionBand
        {
            set { _SelectionBand = (SelectionRotateBand)value; }
            get { return _SelectionBand; }
        }
        #region State Handling

        /// <summary>
        /// The whole drag falls inside one BeginCommand/EndCommand pair, which is closed in
        /// PictureBox_MouseUp.
        /// </summary>
        public ScaleState(PictureAssemblyPanel Panel)
            : base(Panel)
        {
            EnableStateHandler();
            CaptureMouse();
            PictureManager.Instance.BeginCommand(Ressources.Texte.PictureCommad_ScaleItem_Name, Ressources.Texte.PictureCommad_ScaleItem_Comment, DesignState.Instance.Default.Picture.SleepTime);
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
        #endregion
        #region Handling

        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (_SelectionBand != null)
            {
                _SelectionBand.PaintBand(e.Graphics);
            }
        }
        /// <summary>
        /// Reads the current selection and its bounds, so the selection must still be in place when
        /// this is assigned.
        /// </summary>
        public Point StartPos
        {
            set
            {
                Size Extension = new Size();

                // Locate the picture point of the current origin. This has to 
                // be reached when moving an item, if the reference point of 
                // the selection is at the bottom right corner.
                Point StartOrigin = _Current.State.SelectionBorderRect().Location;
                Point CurrentOrigin = DesignState.Instance.Default.Grid.GridPointFromPoint(StartOrigin);
                Extension.Width = CurrentOrigin.X - StartOrigin.X;
                Extension.Height = CurrentOrigin.Y - StartOrigin.Y;

                _StartPos = DesignState.Instance.Default.Grid.GridPointFromPoint(value);

                // Shifting the snapped start by the origin's own snap offset keeps later deltas
                // aligned to the selection origin: if the grid maps origin (13,27) to (10,30),
                // Extension is (-3,3), and a start snapped to (50,50) becomes (53,47).
                _StartPos -= Extension;
                _LastExtension = new Size(CurrentOrigin.X - _StartPos.X, CurrentOrigin.Y - _StartPos.Y);
                _OffsetMove = new Size(0, 0);


                _Selection = _Current.State.SelectedItems;
                _SelectionStart = _Current.State.SelectionBorderRect();
                // scaleSelection later checks _DoAction per item; items without it keep their
                // start scaling but are still repositioned.
                SetActionFlags(_Selection, PictureItem.ItemAction.Scaling, !_AssemblyMode);
                _StartScaling = new PointF[_Selection.Length];
                _StartOrigin = new Point[_Selection.Length];
                _Move = new Point[_Selection.Length];
                _Scaling = new PointF[_Selection.Length];
                _ItemData = new TransformationHelper[_Selection.Length];

                for (var i = 0; i < _Selection.Length; i++)
                {
                    _StartScaling[i] = _Selection[i].CValue<PointF>((int)VisuItem.Column.Scaling);

                    // Minimum scaling factor to prevent change
                    // of scaling factor in case of a double 
                    // click.
                    if (_StartScaling[i].X <= 0) _StartScaling[i].X = MinScaling;
                    if (_StartScaling[i].Y <= 0) _StartScaling[i].Y = MinScaling;
                    _ItemData[i] = TransformationHelper.ForScaling(_Selection[i]);
                    _Scaling[i] = _StartScaling[i];
                    _StartOrigin[i] = _Selection[i].Origin;
                    _Move[i] = _StartOrigin[i];
                }
            }
            get { return _StartPos; }
        }


        internal MouseTrackPoint TrackPoint
        {
            set { _TrackPoint = value; }
            get { return _TrackPoint; }
        }

        /// <summary>
        /// For the L and T handles, the raw delta on one axis becomes the origin offset and is
        /// negated for the factor, so dragging by +d shrinks that axis by d while shifting items by
        /// d. Other handles leave both values unchanged.
        /// </summary>
        private void GetTranslation(ref Size Extension)
        {
            if (ReferenceEquals(_TrackPoint, _SelectionBand[TrackPointPosition.L]))
            {
                _OffsetMove.Height = Extension.Height;
                Extension.Height = -Extension.Height;
            }
            else if (ReferenceEquals(_TrackPoint, _SelectionBand[TrackPointPosition.T]))
            {
                _OffsetMove.Width = Extension.Width;
                Extension.Width = -Extension.Width;
            }
        }

        /// <summary>
        /// Rewrites Extension by ref to what the handle allows and rejects a resize that puts the
        /// selection wholly outside the picture. A proportional handle uses the smaller component
        /// on both axes, and TrackFactor then weights each axis: (10,4) becomes (4,4), and with a
        /// factor of (1,0) it becomes (4,0).
        /// </summary>
        private bool validExtension(ref Size Extension)
        {
            Rectangle Extended = _SelectionStart;
            Size Factor = _TrackPoint.TrackFactor;
            if (_TrackPoint.Propotial)
            {
                Extension.Height = Extension.Width = Math.Min(Extension.Width, Extension.Height);
            }
            Extension.Height *= Factor.Height;
            Extension.Width *= Factor.Width;
            Extended.Size += Extension;
            var Limit = new Rectangle(0, 0, _Current.Picture.Size.Width, _Current.Picture.Size.Height);
            if (Limit.IntersectsWith(Extended))
                return true;
            return false;
        }

        private void scaleSelection(bool KeyMove)
        {
            Point P = _StartPos;
            Size Extension = GetMovementDelta(KeyMove, ref P);
            GetTranslation(ref Extension);
            if (!validExtension(ref Extension))
                return;
            // The comparison comes after factoring, so movement along an axis the handle ignores
            // causes no update.
            if (_LastExtension == Extension) return;
            _LastExtension = Extension;

            float WidthFactor = 1f;
            // A zero-width selection keeps factor 1 and avoids dividing by zero. A factor at or
            // below zero ends the step: a width of 200 with extension 50 gives 1.25, while
            // extension -200 gives 0 and returns.
            if (_SelectionStart.Width > 0)
            {
                WidthFactor = (float)(_SelectionStart.Width + Extension.Width) / _SelectionStart.Width;
                if (WidthFactor <= 0) return;
            }
            float HeightFactor = 1f;
            if (_SelectionStart.Height > 0)
            {
                HeightFactor = (float)(_SelectionStart.Height + Extension.Height) / _SelectionStart.Height;
                if (HeightFactor <= 0) return;
            }

            PointF Factor = new PointF(WidthFactor, HeightFactor);
            Size FixPointAdd = new Size(_SelectionStart.Location);
            for (int i = 0; i < _Selection.Length; i++)
            {
                Size CompensateRefPoint = new Size(0, 0);
                if (_DoAction[i])
                {
                    _Scaling[i] = _ItemData[i].CalculateScaling(Factor);
                    CompensateRefPoint = _OffsetMove;
                }
                else
                {
                    _Scaling[i] = _StartScaling[i];
                }
                // Origins scale about the selection's top-left corner, and adding 0.5 before the
                // cast rounds them: with the corner at (100,50), origin (150,80) and factors
                // (1.25,1), the relative (50,30) becomes (63,30), giving (163,80).
                _Move[i] = _StartOrigin[i] - FixPointAdd;
                _Move[i].X = (int)(_Move[i].X * WidthFactor + 0.5f) + FixPointAdd.Width;
                _Move[i].Y = (int)(_Move[i].Y * HeightFactor + 0.5f) + FixPointAdd.Height;
                _Move[i] += CompensateRefPoint;
            }
            // Scalings are applied before origins; the band is then recomputed from the updated
            // items and repainted.
            PictureManager.Instance.ScaleItemInPicture(_Current.State.Picture, _Selection, _Scaling);
            PictureManager.Instance.MoveItemInPicture(_Current.State.Picture, _Selection, _Move);
            _SelectionBand.SetBandRectangle();
            _SelectionBand.FullBandRefresh();
  
        }

        public override void HandleKeyCursor()
        {
            scaleSelection(true);
        }
        private void PictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsSamePos(e.Location)) return;
            scaleSelection(false);
        }
        /// <summary>
        /// Any button release ends the drag. Commands are re-enabled before the two commands are
        /// issued, then the command is closed, the mouse released and the previous state restored.
        /// </summary>
        private void PictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            PictureManager.Instance.EnableCommand = true;
            PictureManager.Instance.MoveItemInPictureCommand(
                _Current.State.Picture, _Selection, _StartOrigin, _Move);
            PictureManager.Instance.ScaleItemInPictureCommand(
                    _Current.State.Picture, _Selection, _StartScaling, _Scaling);
            PictureManager.Instance.EndCommand();
            ReleaseMouse();
            PreviousState();
        }
        /// <summary>
        /// Empty, so item refreshes during the drag do nothing here; scaleSelection redraws the
        /// band itself.
        /// </summary>
        public override void RefreshItem(PictureItem Item)
        {
        }
        #endregion
        #region Properties

        public override string Info => "ScaleStr";

        public override Image Icon => DesignerView.PluginForm.OutputAttributeDialog.DrawingIcons.Instance.Scale;


        public override PictureAssemblyState.AssemblyStates StateType => PictureAssemblyState.AssemblyStates.Scaling;


        #endregion
    }
}
