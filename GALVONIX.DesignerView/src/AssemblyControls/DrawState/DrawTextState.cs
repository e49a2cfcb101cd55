/*
 * Places a text primitive in draw mode. A TextBox laid over the picture box collects the text,
 * while a TextItem holds the font, brush and text. The first point places and shows the box; each
 * edit copies the text into the TextItem and resizes the box; Return ends the state. ValidItem
 * turns the box location back into picture coordinates and wraps the TextItem in one VisuSymbolEx.
 * When the zoom changes, the paint handler re-scales the box. Leaving the state removes the box
 * and its handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing;

using GALVONIX.DesignerView.AssemblyControls.AssemblyState;

using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
using GALVONIX.GraphicEngine;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    using TextItem = GALVONIX.GraphicEngine.TextItem;
    class DrawTextState : DrawPrimitiveState
    {
        /// <summary>
        /// A text background equal to one of these colors, to Transparent, or with alpha 0 makes
        /// the box use the picture box's background instead.
        /// </summary>
        private Color TransWhite = Color.FromArgb(126, 255, 255, 255);
        private Color TransRed = Color.FromArgb(127, 255, 0, 0);
        private Color TransGreen = Color.FromArgb(127, 0, 255, 0);
        private Color TransBlue = Color.FromArgb(127, 0, 0, 255);
        private Color TransBlack = Color.FromArgb(126, 0, 0, 0);
        private TextItem _TextItem;
        private TextBox _InputItem;
        /// <summary>
        /// Reverse scale factors last applied to the box; the paint handler compares them with the
        /// panel's current ones to detect a zoom change.
        /// </summary>
        private float _csx, _csy;
        /// <summary>
        /// Text position in picture coordinates; the box location is this point multiplied by the
        /// reverse scale.
        /// </summary>
        private Point _Origin;
        /// <summary>
        /// Set once the first point has placed the box, so later refreshes don't move it; cleared
        /// when the state is left.
        /// </summary>
        private bool _Locationset;

        internal DrawTextState(PictureAssemblyPanel Panel)
            : base(Panel, GALVONIX.Resources.Res.SmallCursor(GALVONIX.Resources.Res.Cursors.CrossText))
        {
            _csx = _csy = 1;
        }

        protected override void DisableStateHandler()
        {
            RemoveInputItem();
            _Locationset = false;
            base.DisableStateHandler();
        }

        protected override void createVisuSymbol()
        {
            // The text item takes its font, pen color and back color from the default drawing
            // settings and starts at (0,0) with a single space.
            System.Drawing.Font f = DesignState.Instance.Default.Drawing.TextFont;
            SolidFontAttribute Font = new SolidFontAttribute(f.FontFamily.Name, f.Size, f.Style);
            BrushAttribute Brush = new BrushAttribute(DesignState.Instance.Default.Drawing.PenColor);
            Brush.BackColor = DesignState.Instance.Default.Drawing.BackColor;
            _TextItem = new TextItem(Font, 
                                     Brush, 
                                     new Point(0, 0), 
                                     StringAlignment.Near, 
                                     StringAlignment.Near, 
                                     false);
            _TextItem.Text = " ";
            Font = CreateInputTextBox(f, Font);
            SaveCurrentScaling();
        }

        private SolidFontAttribute CreateInputTextBox(System.Drawing.Font font, SolidFontAttribute Font)
        {
            // The TextBox is built only once and reused on each later entry into the state.
            if (_InputItem == null)
            {
                _InputItem = new TextBox();
                _InputItem.ContextMenu = new ContextMenu();
                _InputItem.ContextMenuStrip = null;
                _InputItem.CausesValidation = false;
            }
            if (_InputItem.Parent == null)
            {
                // The box is created once, and put back with its handlers when the state was
                // left; it stays hidden until the first click places it.
                _InputItem.TextChanged += new EventHandler(_InputItem_TextChanged);
                _InputItem.MouseUp += new MouseEventHandler(_InputItem_MouseUp);
                _InputItem.KeyUp += new KeyEventHandler(_InputItem_KeyUp);
                _Current.PictureBox.Controls.Add(_InputItem);
                _InputItem.Hide();
            }
            
            // The box font is scaled by the vertical reverse factor only: a 10 pt default font at
            // SYReverse 2 shows at 20 pt.
            Font = new SolidFontAttribute(font.FontFamily.Name, font.Size * _Current.State.SYReverse, font.Style);

            _InputItem.Font = Font.SolidFont;
            _InputItem.BorderStyle = BorderStyle.None;
            _InputItem.AutoSize = false;
            // Box location and _Origin both start from the text item's border location.
            _InputItem.Location = _Origin = _TextItem.Border.Location;
            scaledSize();
            _InputItem.TextAlign = HorizontalAlignment.Center;
            _InputItem.ForeColor = _TextItem.Brush.Color;
            // When the text background is transparent or one of the listed semi-transparent
            // colors, the box shows the picture box's background instead.
            if ((_TextItem.Brush.BackColor == Color.Transparent) ||
                (_TextItem.Brush.BackColor.A == 0) ||
                (_TextItem.Brush.BackColor == TransWhite) ||
                (_TextItem.Brush.BackColor == TransRed) ||
                (_TextItem.Brush.BackColor == TransGreen) ||
                (_TextItem.Brush.BackColor == TransBlue) ||
                (_TextItem.Brush.BackColor == TransBlack)
                )
            {
                _InputItem.BackColor = _Current.PictureBox.BackColor;
            }
            else
            {
                _InputItem.BackColor = _TextItem.Brush.BackColor;
            }

            return Font;

        }
        private void SaveCurrentScaling()
        {
            _csx = _Current.State.SXReverse;
            _csy = _Current.State.SYReverse;
        }

        protected override void SetItemAttributes()
        {
            createVisuSymbol();
        }

        /// <summary>
        /// The border size is multiplied by the reverse factors and rounded by adding 0.5 before
        /// ToSize truncates. For example, width 37 at SXReverse 1.5 gives 55.5 + 0.5 = 56.
        /// </summary>
        private void scaledSize()
        {
            SizeF size = new SizeF(0, 0);
            System.Drawing.Size s = _TextItem.Border.Size;
            size.Width = s.Width * _Current.State.SXReverse + 0.5f;
            size.Height = s.Height * _Current.State.SYReverse + 0.5f;
            _InputItem.Size = size.ToSize();


        }

        void _InputItem_MouseUp(object sender, MouseEventArgs e)
        {
            // A right click in the box is passed on to the state's picture box mouse-up handler,
            // as if it had been on the picture.
            if (e.Button == MouseButtons.Right)
            {
                this.PictureBox_MouseUp(sender, e);
            }
        }

        void _InputItem_TextChanged(object sender, EventArgs e)
        {
            // Each edit updates the item's text first, so the new border size drives both the box
            // size and the reported extension.
            _TextItem.Text = _InputItem.Text;
            scaledSize();
            _Current.ExtensionUpdateData(_LastPoint, _TextItem.Border.Size);
        }


        void _InputItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Return ends the state through ExitState.
            if (e.KeyCode == Keys.Return)
            {
                ExitState();
            }
        }

        protected override void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            // The box is only re-scaled when a reverse factor differs from the saved one.
            if (_Current.State.SXReverse != _csx || _Current.State.SYReverse != _csy)
            {//the scaling has change so we need adapt the input option
                // The factors are saved first because SetInputItemScaling reads _csx and _csy.
                SaveCurrentScaling();
                SetInputItemScaling();
                scaledSize();
                ScrollInputItemInView();
            }
        }

        private void SetInputItemScaling()
        {
            // An origin of (100,40) with both factors at 0.5 puts the box at (50,20).
            PointF p = _Origin;
            p.X *= _csx;
            p.Y *= _csy;
            _InputItem.Location = Point.Round(p);

            // A clone is scaled, so the text item keeps its unscaled font.
            SolidFontAttribute font = (SolidFontAttribute)_TextItem.Font.Clone();
            font.Scale(_csx, _csy);
            _InputItem.Font = font.SolidFont;
        }

        private void ScrollInputItemInView()
        {
            Rectangle R = _InputItem.Bounds;
            // Both corners of the box are mapped through Scale and the size is taken from their
            // difference before scrolling.
            Point[] p = new Point[] { R.Location, new Point(R.Right, R.Bottom)};
            _Current.State.Scale.TransformPoints(p);
            R.Location = p[0];
            R.Size = new System.Drawing.Size(p[1].X - p[0].X, p[1].Y - p[0].Y);
            _Current.ScrollToRectangle(R);
        }

        protected override void RefreshPrimitive()
        {
            // Nothing happens before a point exists, or after the box has already been placed.
            if (_LastPoint.IsEmpty || _Locationset == true) return;
            Point[] p = new Point[] { _LastPoint };
            // _LastPoint is kept as the origin, and its reverse-scaled copy positions the box on
            // screen.
            _Current.State.ScaleReverse.TransformPoints(p);
            _Origin = _LastPoint;
            _InputItem.Location = p[0];
            _InputItem.Show();
            // The box takes focus so typing goes straight into it.
            _InputItem.Select();
            _Locationset = true;
            _Current.ExtensionUpdateData(_LastPoint, _TextItem.Border.Size);
        }

        protected override void NewPoint(Point NewPoint)
        {
            // Further points are ignored; the position is set only by RefreshPrimitive.
            return;
        }

        public override void DisableDrawMode()
        {
            base.DisableDrawMode();
        }

        protected override VisuSymbolEx[] ValidItem()
        {
            // Empty text yields null instead of an item.
            if (_InputItem.Text.Length <= 0) return null;
            Point[] p = new Point[] { _InputItem.Location };
            // The box location is mapped through Scale into picture coordinates, and the text item
            // is moved there.
            _Current.State.Scale.TransformPoints(p);
            _TextItem.MoveData(p[0].X, p[0].Y);

            List<VisuSymbolEx> lst = new List<VisuSymbolEx>();
            VisuSymbolEx vs = new VisuSymbolEx();
            vs.Add(_TextItem);
            lst.Add(vs);

            return lst.ToArray();
        }

        /// <summary>
        /// Detaching the box and its handlers lets CreateInputTextBox add them again on the next
        /// entry without duplicates; focus returns to the panel.
        /// </summary>
        private void RemoveInputItem()
        {
            _InputItem.Hide();
            _Current.PictureBox.Controls.Remove(_InputItem);
            _InputItem.Parent = null;
            _InputItem.MouseUp -= new MouseEventHandler(_InputItem_MouseUp);
            _InputItem.TextChanged -= new EventHandler(_InputItem_TextChanged);
            _InputItem.KeyUp -= new KeyEventHandler(_InputItem_KeyUp);
            _Current.Focus();
        }

        public override void DrawPrimitive(PictureAssemblyState.DrawPrimitives Primitive)
        {
            // Choosing the primitive already being drawn does nothing; any other choice calls
            // CreateSymbol before switching.
            if (this.Primitive == Primitive) return;
            CreateSymbol();

            base.DrawPrimitive(Primitive);
            return;
        }
        public override string Info
        {
            get { return "Draw_TextStr"; }
        }
        

        #region Icon
        public override System.Drawing.Image Icon
        {
            get { return DrawingIcons.Instance.Text; }
        }
        #endregion Icon

        public override AssemblyStates StateType
        {
            get { return AssemblyStates.DrawText; }
        }
    }
}
