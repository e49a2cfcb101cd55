/*
 * Selection state used while the panel is in draw mode. It adds items dropped onto the picture,
 * switches to the DrawSelected state with the chosen items, leaves draw mode, and starts the
 * matching drawing state when a primitive is chosen.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerControler;
using GALVONIX.Resources;
using GALVONIX.Controls.Dialogs;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    class DrawSelectionState : SelectionState
    {
        internal DrawSelectionState(PictureAssemblyPanel Panel)
            : base(Panel){
            _Current.DefaultCursor = Res.SmallCursor(Res.Cursors.Cross);
        }

        public override void HandleItemDrop(Point Location, PictureItem Item)
        {
            // The drop location is converted through the panel's Scale transform into picture
            // coordinates before it becomes the item's origin.
            System.Drawing.Point[] p = new System.Drawing.Point[] { Location };

            _Current.State.Scale.TransformPoints(p);

            // A clone is placed, so the dropped item itself is not changed or added.
            PictureItem item = Item.Clone();

            item.Origin = p[0];
            // AddItem returning false shows an information box and nothing is refreshed; focus
            // returns to the panel in both cases.
            if (PictureManager.Instance.AddItem(_Current.State.Picture, item.UngroupToStatic()) == false)
            {
                GALVONIXMessageBox msg = new GALVONIXMessageBox(Res.Text("DlgFailedAdd"),
                    Res.Text("DlgItemOut"), new string[] { Res.Text("DlgClose") }, (Image[])null);
                msg.Text = Res.Text("DlgInformation");
                msg.ShowDialog();

            }
            else
            {
                // The refresh is done on the clone, not on the ungrouped result that was added.
                this.RefreshItem(item);
            }
            _Current.Focus();
        }


        override protected void gotoSelected(PictureItem[] List)
        {
            // The new state receives the items: an empty list selects everything, a single item
            // uses AddSelectedItem, and two or more use AddSelectedRange.
            DrawSelectedState state = NewState(PictureAssemblyState.AssemblyStates.DrawSelected) as DrawSelectedState;

            if (List.Length == 0)
            {
                state.SelectAll();
                return;
            }
            if (List.Length == 1)
            {
                state.AddSelectedItem(List[0]);
                return;
            }
            state.AddSelectedRange(List);
        }

        public override void DisableDrawMode()
        {
            // Does nothing outside draw mode.
            if (_Current.State.DrawMode == true)
            {
                // The state is popped before draw mode is reset. The panel then takes the current
                // selection, is redrawn, and gets its origin size and background from the picture
                // again.
                PreviousState();
                _Current.State.ResetDrawMode();

                _Current.StateHandler.ChangeSelection(_Current.State.SelectedItems);
                _Current.Invalidate();
                _Current.State.OriginSize = _Current.State.Picture.Size;
                _Current.PictureBox.BackColor = _Current.State.Picture.BackColor;
            }
        }

        public override void DrawPrimitive(PictureAssemblyState.DrawPrimitives Primitive)
        {
            // Each primitive opens its own drawing state, which is told the primitive it draws; a
            // value not listed leaves the state unchanged.
            switch (Primitive)
            {
                case DrawPrimitives.Polyline:
                    DrawPolylineState polylineState = NewState(PictureAssemblyState.AssemblyStates.DrawPolyline) as DrawPolylineState;
                    polylineState.Primitive = Primitive;
                    break;
                case DrawPrimitives.Polygon:
                    DrawPolygonState polygonState = NewState(PictureAssemblyState.AssemblyStates.DrawPolygon) as DrawPolygonState;
                    polygonState.Primitive = Primitive;
                    break;
                case DrawPrimitives.Rectangle:
                    DrawRectangleState rectState = NewState(PictureAssemblyState.AssemblyStates.DrawRectangle) as DrawRectangleState;
                    rectState.Primitive = Primitive;
                    break;
                // The rounded-rectangle primitive maps to the DrawRoundRectangle state type.
                case DrawPrimitives.RRectangle:
                    DrawRRectangleState rrectState = NewState(PictureAssemblyState.AssemblyStates.DrawRoundRectangle) as DrawRRectangleState;
                    rrectState.Primitive = Primitive;
                    break;
                case DrawPrimitives.Ellipse:
                    DrawEllipseState ellipseState = NewState(PictureAssemblyState.AssemblyStates.DrawEllipse) as DrawEllipseState;
                    ellipseState.Primitive = Primitive;
                    break;
                case DrawPrimitives.Circle:
                    DrawCircleState circleState = NewState(PictureAssemblyState.AssemblyStates.DrawCircle) as DrawCircleState;
                    circleState.Primitive = Primitive;
                    break;
                case DrawPrimitives.Text:
                    DrawTextState textState = NewState(PictureAssemblyState.AssemblyStates.DrawText) as DrawTextState;
                    textState.Primitive = Primitive;
                    break;
                case DrawPrimitives.Image:
                    DrawImageState imageState = NewState(PictureAssemblyState.AssemblyStates.DrawImage) as DrawImageState;
                    imageState.Primitive = Primitive;
                    break;
                case DrawPrimitives.EllipseArc:
                    DrawEllipseArcState EllipseArcState = NewState(PictureAssemblyState.AssemblyStates.DrawEllipseArc) as DrawEllipseArcState;
                    EllipseArcState.Primitive = Primitive;
                    break;
                case DrawPrimitives.CircleArc:
                    DrawCircleArcState CircleArcState = NewState(PictureAssemblyState.AssemblyStates.DrawCircleArc) as DrawCircleArcState;
                    CircleArcState.Primitive = Primitive;
                    break;
            }
        }

        public override AssemblyStates StateType
        {
            get { return AssemblyStates.DrawSelection; }
        }
    }
}
