/*
 * Lets the user type a text item directly on the picture through a borderless TextBox laid over
 * the picture box. When the state is enabled, createVisuSymbol takes the first graphic of the
 * first selected item as the TextItem, builds or reuses the box, styles it like the text and
 * focuses it. Each keystroke writes the box text back into the item and resizes the box. Paint
 * events watch the view's reverse scale factors and rescale, resize and scroll the box when they
 * change. Return, Escape or a right click in the box calls ExitState, which asks ValidItem for the
 * result; empty text yields no symbol.
 */
using System;
using System.Collections.Generic;
using GALVONIX.GraphicEngine;
using System.Windows.Forms;
using System.Drawing;
using GALVONIX.PictureInterfaces;
using GALVONIX.Resources;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using GALVONIX.DesignerModel;
using static GALVONIX.DesignerView.AssemblyControls.AssemblyState.PictureAssemblyState;
using ADD = GALVONIX.DesignerControler;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    using TextItem = GALVONIX.GraphicEngine.TextItem;
    /// <summary>
    /// Creates and Edits a TextItem
    /// </summary>
    internal class DrawEditTextState : DrawEditState
    {
        /// <summary>
        /// The first graphic of the first selected item, cast to TextItem; text changes from the
        /// box are written into it.
        /// </summary>
        private TextItem _TextItem;
        /// <summary>
        /// Overlay box, created once and reused; it is attached to the picture box only while the
        /// state is enabled.
        /// </summary>
        private TextBox _InputItem;
        /// <summary>
        /// Reverse scale factors last applied to the box; Paint compares the current factors
        /// against them to notice a zoom change.
        /// </summary>
        private float _csx, _csy;
        /// <summary>
        /// Point the box is anchored to before scaling; SetInputItemScaling multiplies it by the
        /// saved factors to place the box.
        /// </summary>
        private Point _Origin;
        /// <summary>
        /// Set once RefreshPrimitive has moved the box to the clicked point, so later refreshes
        /// leave the box where it is.
        /// </summary>
        private bool _Locationset;

        internal DrawEditTextState(PictureAssemblyPanel Panel)
            :
            base(Panel, Res.SmallCursor(Res.Cursors.CrossText))
        {
            _csy = _csy = 1f;
        }

        protected override void EnableStateHandler()
        {
            // The box is built before the handlers are attached, so the text item and overlay
            // exist before paint or mouse events of this state arrive.
            createVisuSymbol();
            _Current.PictureBox.Paint += new PaintEventHandler(PictureBox_Paint);
            base.EnableStateHandler();
        }
        protected override void DisableStateHandler()
        {
            // Handlers come off in reverse order of EnableStateHandler, and then the box is
            // detached, so the picture box keeps no handler or control of this state.
            base.DisableStateHandler();
            _Current.PictureBox.Paint -= new PaintEventHandler(PictureBox_Paint);
            RemoveInputItem();
        }

        protected override void createVisuSymbol()
        {
            // Requires a selection whose first graphic is a TextItem; the cast throws for any
            // other graphic.
            _TextItem = (TextItem)_Current.State.SelectedItems[0].Graphic[0];
            SolidFontAttribute Font = _TextItem.Font;
            Font cp = Font.SolidFont;
            // The returned attribute is the view-scaled font, not the item's own one; it is only
            // held locally here.
            Font = CreateInputTextBox(cp, Font);
            // Records the factors the box was sized with, so the first Paint only rescales if the
            // zoom changes afterwards.
            SaveCurrentScaling();
        }

        /// <summary>
        /// Creates a textbox which resembles the textsymbol, whith which the user can edit the chosen text,
        /// and returns the TextItems current Font.
        /// </summary>
        /// <param name="font"></param>
        /// <param name="Font"></param>
        /// <returns>SolidFontAttribute</returns>
        private SolidFontAttribute CreateInputTextBox(Font font, SolidFontAttribute Font)
        {
            if (_InputItem == null)
            {
                _InputItem = new TextBox();
                // An empty ContextMenu takes the place of the default edit menu of the box.
                _InputItem.ContextMenu = new ContextMenu();
                _InputItem.ContextMenuStrip = null;
                _InputItem.CausesValidation = false;
            }
            if (_InputItem.Parent == null)
            {
                // The box is created once, and put back with its handlers when the state was
                // left and comes back.
                _InputItem.TextChanged += new EventHandler(_InputItem_TextChanged);
                _InputItem.MouseUp += new MouseEventHandler(_InputItem_MouseUp);
                _InputItem.KeyUp += new KeyEventHandler(_InputItem_KeyUp);
                _Current.PictureBox.Controls.Add(_InputItem);
                _InputItem.Hide();
            }
            // Font size is multiplied by the vertical reverse factor so the box text matches the
            // zoomed picture; 10 pt at factor 2 gives 20 pt.
            Font = new SolidFontAttribute(font.FontFamily.Name, font.Size * _Current.State.SYReverse, font.Style);
            _InputItem.Font = Font.SolidFont;
            _InputItem.Text = _TextItem[GDIPTextItem.CurrentKey];
            _InputItem.BorderStyle = BorderStyle.None;
            _InputItem.AutoSize = false;
            // _Origin keeps the item's border location; the box itself is moved to the selected
            // item's origin a few lines below.
            _InputItem.Location = _Origin = _TextItem.Border.Location;
            this.scaledSize();
            _InputItem.TextAlign = HorizontalAlignment.Left;
            _InputItem.ForeColor = _TextItem.Brush.Color;
            _InputItem.BackColor = this.GetBackColor();
            _InputItem.Location = _Current.State.SelectedItems[0].Origin;
            _InputItem.Show();
            _InputItem.Focus();
            // Puts the caret after the last character with nothing selected, so typing appends.
            _InputItem.Select(_InputItem.Text.Length, 0);
            return Font;
        }

        /// <summary>
        /// Picks an opaque background for the box: the brush back colour if fully opaque, else the
        /// picture box colour if that is opaque, else a colour contrasting with the text colour. A
        /// brush back with alpha 128 over an opaque white picture box gives white.
        /// </summary>
        private Color GetBackColor()
        {
            Color retValue = _TextItem.Brush.BackColor;
            if (retValue == Color.Transparent || retValue.A < 255) retValue = _Current.PictureBox.BackColor;
            if (retValue == Color.Transparent || retValue.A < 255) retValue = StyleGuideLib.ContrastColor(_TextItem.Brush.Color);
            return retValue;
        }
        private void SaveCurrentScaling()
        {
            _csx = _Current.State.SXReverse;
            _csy = _Current.State.SYReverse;
        }

        /// <summary>
        /// Scales the inputTextBox size.
        /// </summary>
        private void scaledSize()
        {
            // Adding 0.5 before ToSize, which truncates, rounds each side to the nearest pixel: a
            // border 101 wide at factor 1.5 gives 151.5 + 0.5 = 152.
            SizeF size = new SizeF(0, 0);
            Size temp = _TextItem.Border.Size;
            size.Width = temp.Width * _Current.State.SXReverse + 0.5f;
            size.Height = temp.Height * _Current.State.SYReverse + 0.5f;
            _InputItem.Size = size.ToSize();
        }

        /// <summary>
        /// InputItem MouseUp event
        /// </summary>
        private void _InputItem_MouseUp(object sender, MouseEventArgs e)
        {
            // A right click in the box commits the text just as Return does.
            if (e.Button == MouseButtons.Right)
            {
                ExitState();
            }
        }

        /// <summary>
        /// InputItem TextChanged event
        /// </summary>
        private void _InputItem_TextChanged(object sender, EventArgs e)
        {
            // Each edit updates the item text first, then the box is resized from the new border
            // and the panel is told the last point and new size.
            _TextItem[GDIPTextItem.CurrentKey] = _InputItem.Text;
            scaledSize();
            _Current.ExtensionUpdateData(_LastPoint, _TextItem.Border.Size);
        }

        private void _InputItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Both Return and Escape commit; Escape does not discard the typed text.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            {
                ExitState();
            }
        }

        /// <summary>
        /// PictureBox Paint event
        /// </summary>
        protected override void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            // Exact comparison against the saved factors means ordinary repaints do nothing and
            // only a zoom change rescales the box.
            if (_Current.State.SXReverse != _csx || _Current.State.SYReverse != _csy)
            {
                // Factors are saved first because SetInputItemScaling reads _csx and _csy.
                this.SaveCurrentScaling();
                this.SetInputItemScaling();
                this.scaledSize();
                this.ScrollInputItemInView();
            }
        }

        /// <summary>
        /// Scale the inputTextBox and it's font.
        /// </summary>
        private void SetInputItemScaling()
        {
            // Origin (40, 20) at factors 2 and 1.5 puts the box at (80, 30).
            PointF origin = (PointF)_Origin;
            origin.X *= _csx;
            origin.Y *= _csy;
            _InputItem.Location = Point.Round(origin);
            // A clone is scaled so the item's own font attribute keeps its unscaled size.
            SolidFontAttribute attrib = (SolidFontAttribute)_TextItem.Font.Clone();
            attrib.Scale(_csx, _csy);
            _InputItem.Font = attrib.SolidFont;
        }
        private void ScrollInputItemInView()
        {
            // Both corners of the box bounds go through Scale, the transform ValidItem also uses,
            // before the panel scrolls to the resulting rectangle.
            Rectangle rectScrolling = _InputItem.Bounds;
            Point[] points = new Point[] { rectScrolling.Location, new Point(rectScrolling.Right, rectScrolling.Bottom) };
            _Current.State.Scale.TransformPoints(points);
            rectScrolling.Location = points[0];
            rectScrolling.Size = new Size(points[1].X - points[0].X, points[1].Y - points[0].Y);
            _Current.ScrollToRectangle(rectScrolling);
        }

        protected override void RefreshPrimitive()
        {
            // Runs at most once per placement and only after a point has been set.
            if (_LastPoint.IsEmpty || _Locationset)
                return;
            Point[] points = new Point[] { _LastPoint };
            // ScaleReverse maps _LastPoint to the position of the box, while _Origin keeps the
            // untransformed point for later rescaling.
            _Current.State.ScaleReverse.TransformPoints(points);
            _Origin = _LastPoint;
            _InputItem.Location = points[0];
            _InputItem.Show();
            _InputItem.Select();
            _Locationset = true;
            _Current.ExtensionUpdateData(_LastPoint, _TextItem.Border.Size);
        }

        /// <summary>
        /// Disable DrawMode
        /// </summary>
        public override void DisableDrawMode()
        {
            base.DisableDrawMode();
        }

        /// <summary>
        /// Returns a VisuSymbol or null object, if the Textitem is empty.
        /// </summary>
        /// <returns>VisuSymbolEx[]</returns>
        protected override VisuSymbolEx[] ValidItem()
        {

            // Empty text yields null, so CreateSymbol returns null and no symbol replaces the
            // selection.
            if (_InputItem.Text.Length > 0)
            {
                // The box location is mapped back through Scale and the text item is moved there
                // before it is wrapped.
                Point[] Temp = new Point[] { _InputItem.Location };
                _Current.State.Scale.TransformPoints(Temp);
                _TextItem.MoveData(Temp[0].X, Temp[0].Y);
                List<VisuSymbolEx> ListData = new List<VisuSymbolEx>();
                VisuSymbolEx sym = new VisuSymbolEx();
                // The result holds exactly one symbol containing the edited text item.
                sym.Add(_TextItem);
                ListData.Add(sym);
                return ListData.ToArray();
            }
            else
                return null;
        }
        /// <summary>
        /// Removing the InputItem from the parent controls 
        /// </summary>
        private void RemoveInputItem()
        {
            _InputItem.Hide();
            _Current.PictureBox.Controls.Remove(_InputItem);
            // Parent is cleared so CreateInputTextBox sees a detached box and reattaches it with
            // its handlers next time; focus then returns to the panel.
            _InputItem.Parent = null;
            _InputItem.MouseUp -= new MouseEventHandler(_InputItem_MouseUp);
            _InputItem.TextChanged -= new EventHandler(_InputItem_TextChanged);
            _InputItem.KeyUp -= new KeyEventHandler(_InputItem_KeyUp);
            _Current.Focus();
        }
        
        public override void DrawPrimitive(DrawPrimitives Primitive)
        {
            if (this.Primitive == Primitive) return;
            base.DrawPrimitive(Primitive);
        }

        /// <summary>
        /// Info property
        /// </summary>
        public override string Info
        {
            get { return "Draw_EditTextStr"; }
        }
        /// <summary>
        /// Icon property
        /// </summary>
        public override Image Icon{get { return DrawingIcons.Instance.Text; }}
        /// <summary>
        /// StateType property 
        /// </summary>
        public override AssemblyStates StateType{get { return AssemblyStates.DrawEditText; }}
    }
}
