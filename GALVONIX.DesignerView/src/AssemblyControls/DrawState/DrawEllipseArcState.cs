/*
 * Draws an elliptical arc over several clicks, stepping through a private sequence of steps. The
 * first drag sizes a full ellipse the way the ellipse state does; each further point advances from
 * sizing to choosing the start angle, then the end angle, then exit. While the mouse moves,
 * UpdateItem rebuilds the ArcItem from the mouse angle around the ellipse centre. The next mouse
 * down after the end angle commits the arc, and a right button release commits at any step.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using ADD = GALVONIX.DesignerControler;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureInterfaces;
using GALVONIX.Resources;
using static GALVONIX.DesignerView.AssemblyControls.AssemblyState.PictureAssemblyState;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    /// <summary>
    /// Creates and edits Ellipse Arc
    /// </summary>
    internal class DrawEllipseArcState : DrawEllipseState
    {
        /// <summary>
        /// Enum describes state while setting points
        /// </summary>
        private enum AngleState { Start, Radius, StartAngle, EndAngle, Exit }
        /// <summary>
        /// Advanced by NewPoint; UpdateItem reads it to decide which part of the arc follows the
        /// mouse.
        /// </summary>
        private AngleState _State;

        /// <summary>
        /// Sweep of a complete ellipse in degrees.
        /// </summary>
        private const float FullEllipse = 360;
        
        internal DrawEllipseArcState(PictureAssemblyPanel Panel)
            :
            this(Panel, Res.SmallCursor(Res.Cursors.CrossElipseArc))
        {

        }
        internal DrawEllipseArcState(PictureAssemblyPanel Panel, Cursor cursor)
            :
            base(Panel, cursor)
        {
            _State = AngleState.Start;
        }

        protected override void ButtonDownStart(MouseEventArgs e)
        {
            // Mouse capture is started by the base first; a press once the end angle has been set
            // commits the arc through ExitState.
            base.ButtonDownStart(e);
            if (_State == AngleState.Exit)
                ExitState();
        }
        protected override void ButtonUpExit(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Releasing the left button after sizing adds a point, which moves on to choosing
                // the start angle.
                if (_State == AngleState.Radius)
                {
                    SetNewPoint(e);
                }
            }
            else if (e.Button == MouseButtons.Right)
                ExitState();
        }

        protected override void createVisuSymbol()
        {
            SolidPenAttribute Pen = new SolidPenAttribute(DesignState.Instance.Default.Drawing.PenColor,
                DesignState.Instance.Default.Drawing.PenWidth,
                DesignState.Instance.Default.Drawing.DashStyle,
                DesignState.Instance.Default.Drawing.StartCap,
                DesignState.Instance.Default.Drawing.EndCap);
            // Starts as a closed ellipse, sweep 360 from angle 0, and restarts the step sequence.
            _Item = new ArcItem(Pen, DrawRectangleState.Brush(), DrawRectangleState._Origin, DrawRectangleState._BaseSize, 0, FullEllipse);
            _State = AngleState.Start;
        }

        protected override bool validPoint(Point Check)
        {
            // A point counts only when it is inside the client area and on the picture itself.
            return _Current.PictureBox.ClientRectangle.Contains(Check) && this.HitPictureBox(Check);
        }
        protected override void NewPoint(Point NewPoint)
        {
            // No step advances before a first point exists.
            if (_LastPoint.IsEmpty)
                return;
            switch (_State)
            {
                default: return;
                case AngleState.Start:
                    _State = AngleState.Radius;
                    break;
                case AngleState.Radius:
                    _State = AngleState.StartAngle;
                    break;
                case AngleState.StartAngle:
                    _State = AngleState.EndAngle;
                    break;
                case AngleState.EndAngle:
                    _State = AngleState.Exit;
                    break;
            }
        }
        /// <summary>
        /// Angle of the mouse around the centre of the current border, in degrees from 0 up to a
        /// full turn, rounded to one decimal. With centre (50, 50) and mouse at (50, 0), Atan2
        /// gives -90, which becomes 270.
        /// </summary>
        private float getAngle()
        {
            Rectangle border = _Item.Border;
            PointF center = new PointF((border.Left + border.Right) / 2f, (border.Top + border.Bottom) / 2f);
            float xDist = (float)_Moving.X - center.X;
            float yDist = (float)_Moving.Y - center.Y;
            double dist = Math.Atan2(yDist, xDist);
            dist = dist * 180 / Math.PI;
            if (dist < 0)
                dist += 0x168;
            return (float)Math.Round(dist,1);
        }
        protected override void UpdateItem(Rectangle Current)
        {
            // Each move builds a new ArcItem from the previous item's pen and brush rather than
            // altering it.
            ArcItem arcItem = _Item as ArcItem;
            float osa = 0, oea = 0;
            switch (_State)
            {
                // Exit leaves the item as it is.
                default: return;
                case AngleState.Start:
                case AngleState.Radius:
                    _Item = new ArcItem(arcItem.Pen, arcItem.Brush, Current.Location, Current.Size, 0, FullEllipse);
                     break;
                // The start angle follows the mouse and the sweep runs on to 360; a start of 90
                // gives a sweep of 270.
                case AngleState.StartAngle:
                    osa = getAngle();
                    oea = FullEllipse - osa;
                    _Item = new ArcItem(arcItem.Pen, arcItem.Brush, arcItem.Origin, arcItem.Border.Size, osa, oea);
                     break;
                // The fixed start is read back from the item's Angle and the sweep is measured
                // forward to the mouse, wrapping past 360: start 30 with mouse at 120 gives 90,
                // start 300 with mouse at 30 gives 60 + 30 = 90.
                case AngleState.EndAngle:
                    osa = getAngle();
                    if (arcItem.Angle < osa) {
                      oea = osa - arcItem.Angle;
                    } else {
                      oea = Math.Abs(FullEllipse - arcItem.Angle) + osa;
                    }
                    _Item = new ArcItem(arcItem.Pen, arcItem.Brush, arcItem.Origin, arcItem.Border.Size, arcItem.Angle, oea);
                     break;
            }
        }
        
        /// <summary>
        /// Info property
        /// </summary>
        public override string Info{get { return "Draw_Ellipse_ArcStr"; }}
        /// <summary>
        /// Icon property
        /// </summary>
        public override Image Icon{get { return DrawingIcons.Instance.EllipseArc; }}
        /// <summary>
        /// StateType property
        /// </summary>
        public override AssemblyStates StateType{get { return AssemblyStates.DrawEllipseArc; }}
    }
}
