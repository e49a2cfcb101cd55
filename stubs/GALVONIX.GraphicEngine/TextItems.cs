// Stand-in for the studio's graphic engine: text items (one text per language) drawn with a font and brush.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace GALVONIX.GraphicEngine
{
    [Serializable]
    public abstract class GDIPTextItem : GraphicsObject
    {
        public static Guid CurrentKey { get; set; }
        private static readonly Graphics _Measure = Graphics.FromImage(new Bitmap(1, 1));
        private readonly Dictionary<Guid, string> _Texts = new Dictionary<Guid, string>();
        private string _AllText = "";
        protected SolidFontAttribute _Font;
        protected SizeF _Natural = new SizeF(1, 1);
        protected GDIPTextItem(SolidFontAttribute font, BrushAttribute brush, Point origin, StringAlignment textAlign, StringAlignment lineAlign)
        {
            _Font = font;
            _Brush = brush;
            TextAlign = textAlign;
            LineAlign = lineAlign;
            SetBox(origin, new Size(1, 1));
            Fit();
        }
        public SolidFontAttribute Font => _Font;
        public StringAlignment TextAlign { get; }
        public StringAlignment LineAlign { get; }
        public string this[Guid key]
        {
            get => _Texts.TryGetValue(key, out string s) && s != null ? s : _AllText;
            set
            {
                _Texts[key] = value;
                Fit();
            }
        }
        public string Text
        {
            get => this[CurrentKey];
            set
            {
                if (_Texts.Count == 0)
                    _AllText = value;
                this[CurrentKey] = value;
            }
        }
        public void AllText(string text)
        {
            _Texts.Clear();
            _AllText = text ?? "";
            Fit();
        }
        public void UpdateFont(SolidFontAttribute font)
        {
            _Font = font;
            Fit();
        }
        public override Color PenColorEx
        {
            get => _Brush.Color;
            set => _Brush.Color = value;
        }
        public override void SolidPenColorEx(Guid colorID) => _Brush.SetColor(colorID);
        protected virtual bool FixedBox => false;
        protected void Fit()
        {
            if (FixedBox)
                return;
            SizeF old = _Natural;
            using (Font f = _Font.SolidFont)
                _Natural = _Measure.MeasureString(Text.Length == 0 ? " " : Text, f);
            ResizeBox(_Natural.Width * BoxWidth / Math.Max(old.Width, 1), _Natural.Height * BoxHeight / Math.Max(old.Height, 1));
        }
        public override void Transform(Matrix m, SizeF scale)
        {
            base.Transform(m, scale);
            if (scale.Height > 0 && scale.Width > 0 && scale != new SizeF(1, 1))
            {
                _Font.Scale(scale.Width, scale.Height);
                _Natural = new SizeF(_Natural.Width * scale.Width, _Natural.Height * scale.Height);
            }
        }
        public override GraphicsPath GetPath() => BoxPath((p, r) => p.AddRectangle(r));
        public override void Draw(Graphics g)
        {
            float w = FixedBox ? Math.Max(BoxWidth, 1) : _Natural.Width, h = FixedBox ? Math.Max(BoxHeight, 1) : _Natural.Height;
            GraphicsState state = g.Save();
            using (Matrix m = BoxMatrix(w, h))
                g.Combine(m);
            RectangleF r = new RectangleF(0, 0, w, h);
            if (_Brush.BackColor.A > 0)
                using (Brush back = new SolidBrush(_Brush.BackColor))
                    g.FillRectangle(back, r);
            using (Font f = _Font.SolidFont)
            using (Brush b = new SolidBrush(_Brush.Color))
            using (StringFormat sf = new StringFormat { Alignment = TextAlign, LineAlignment = LineAlign })
                g.DrawString(Text, f, b, r, sf);
            g.Restore(state);
        }
    }
    [Serializable]
    public class TextItem : GDIPTextItem
    {
        public TextItem(SolidFontAttribute font, BrushAttribute brush, Point origin, StringAlignment textAlign, StringAlignment lineAlign, bool isButtonKey = false)
            : base(font, brush, origin, textAlign, lineAlign)
        {
            IsButtonKey = isButtonKey;
        }
        public bool IsButtonKey { get; }
    }
    [Serializable]
    public class CtrlTextItem : TextItem
    {
        public CtrlTextItem(SolidFontAttribute font, BrushAttribute brush, StringAlignment textAlign, StringAlignment lineAlign, bool isButtonKey)
            : base(font, brush, Point.Empty, textAlign, lineAlign, isButtonKey) { }
    }
    [Serializable]
    public class RectTextItem : TextItem
    {
        public RectTextItem(SolidFontAttribute font, BrushAttribute brush, Rectangle rect, StringAlignment textAlign, StringAlignment lineAlign, bool isButtonKey)
            : base(font, brush, rect.Location, textAlign, lineAlign, isButtonKey)
        {
            SetBox(rect.Location, rect.Size);
        }
        protected override bool FixedBox => true;
    }
}
