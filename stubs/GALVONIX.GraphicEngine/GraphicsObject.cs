// Stand-in for the studio's graphic engine: the base of every drawn item, its geometry and its colours.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
namespace GALVONIX.GraphicEngine
{
    [Serializable]
    public abstract class GraphicsObject : ICloneable
    {
        public static IColorIndex Colors { get; set; }
        public static IGradientAccess Gradients { get; set; }
        protected PointF[] _Pts = new PointF[0];
        protected SolidPenAttribute _Pen;
        protected BrushAttribute _Brush;
        protected GradientAttribute _Gradient;
        [NonSerialized]
        private bool _DoRefreshItem = true;
        public bool DoRefreshItem { get => _DoRefreshItem; set => _DoRefreshItem = value; }
        public Guid ID { get; set; }
        public virtual SolidPenAttribute Pen => _Pen;
        public virtual BrushAttribute Brush => _Brush;
        public virtual GradientAttribute Gradient => _Gradient;
        public virtual Rectangle Border => Bounds(_Pts);
        public Point Origin => Border.Location;
        public Size ItemSize => Border.Size;
        public Point[] TransPoints
        {
            get
            {
                Rectangle r = Border;
                return new[] { r.Location, new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) };
            }
        }
        public Rectangle BorderRectTrans(Matrix m)
        {
            Point[] p = TransPoints;
            m.TransformPoints(p);
            return Bounds(Array.ConvertAll(p, x => (PointF)x));
        }
        public virtual void Transform(Matrix m, SizeF scale)
        {
            if (_Pts.Length > 0)
                m.TransformPoints(_Pts);
        }
        public void MoveData(int x, int y)
        {
            Point o = Origin;
            using (Matrix m = new Matrix())
            {
                m.Translate(x - o.X, y - o.Y);
                Transform(m, new SizeF(1, 1));
            }
        }
        public abstract void Draw(Graphics g);
        public virtual GraphicsPath GetPath()
        {
            GraphicsPath path = new GraphicsPath();
            if (_Pts.Length > 1)
                path.AddPolygon(_Pts);
            return path;
        }
        public virtual int CornerSize { get; set; }
        public int PenWidth => Pen?.Width ?? 0;
        public virtual Color PenColorEx
        {
            get => Pen?.Color ?? Color.Empty;
            set { if (Pen != null) Pen.Color = value; }
        }
        public Color ForegroundColorEx => Brush?.Color ?? Color.Empty;
        public Color BackgroundColorEx
        {
            get => Brush?.BackColor ?? Color.Empty;
            set { if (Brush != null) Brush.BackColor = value; }
        }
        public virtual void SolidPenColorEx(Guid colorID) => _Pen?.SetColor(colorID);
        public virtual void ForeColorEx(Guid colorID) => _Brush?.SetColor(colorID);
        public virtual void BackColorEx(Guid colorID) => _Brush?.SetBackColor(colorID);
        public virtual void UpdateGradient(Guid gradientID)
        {
            if (_Gradient != null)
                _Gradient = new GradientAttribute(gradientID);
        }
        public virtual void UpdateGradient(GradientAttribute gradient)
        {
            if (_Gradient != null)
                _Gradient = gradient;
        }
        public virtual void UpdateBrush(BrushInfo info)
        {
            if (_Brush == null)
                return;
            _Brush.SolidStyle = info.Solid;
            _Brush.Style = info.Style;
            _Brush.Texture = info.Texture;
        }
        public virtual void UpdateBrush(BrushAttribute brush)
        {
            if (_Brush != null)
                _Brush = brush;
        }
        public virtual void UpdatePen(int width)
        {
            if (_Pen != null)
                _Pen.Width = width;
        }
        public virtual void UpdatePen(DashStyle style)
        {
            if (_Pen != null)
                _Pen.Style = style;
        }
        public virtual void UpdateStartCap(LineCap cap)
        {
            if (_Pen != null)
                _Pen.StartCap = cap;
        }
        public virtual void UpdateEndCap(LineCap cap)
        {
            if (_Pen != null)
                _Pen.EndCap = cap;
        }
        public FillStyle GetFillStyle()
        {
            bool noPen = Pen == null || Pen.Color.A == 0;
            if (Gradient != null && !Gradient.IsEmpty)
                return noPen ? FillStyle.HatchedGradient : FillStyle.Gradient;
            if (Brush == null || (Brush.Color.A == 0 && Brush.BackColor.A == 0))
                return FillStyle.None;
            return noPen ? FillStyle.HatchedSolid : FillStyle.Solid;
        }
        public virtual object Clone()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter f = new BinaryFormatter();
                f.Serialize(ms, this);
                ms.Position = 0;
                return f.Deserialize(ms);
            }
        }
        protected void Paint(Graphics g, GraphicsPath path, bool fill)
        {
            SmoothingMode smoothing = g.SmoothingMode;
            if (DrawingState.Instance.EnableSmoothMode)
                g.SmoothingMode = SmoothingMode.AntiAlias;
            if (fill && Gradient != null && !Gradient.IsEmpty)
            {
                using (Brush b = Gradient.GradientInfo.CreateBrush(path.GetBounds()))
                    g.FillPath(b, path);
            }
            else if (fill && Brush != null)
            {
                using (Brush b = Brush.SolidBrush)
                    g.FillPath(b, path);
            }
            if (Pen != null && Pen.Width > 0)
            {
                using (Pen p = Pen.SolidPen)
                    g.DrawPath(p, path);
            }
            g.SmoothingMode = smoothing;
        }
        protected void SetBox(Point origin, Size size)
        {
            _Pts = new PointF[] { origin, new PointF(origin.X + size.Width, origin.Y), new PointF(origin.X + size.Width, origin.Y + size.Height), new PointF(origin.X, origin.Y + size.Height) };
        }
        protected float BoxWidth => Distance(_Pts[0], _Pts[1]);
        protected float BoxHeight => Distance(_Pts[0], _Pts[3]);
        protected void ResizeBox(float width, float height)
        {
            PointF u = Unit(_Pts[0], _Pts[1], 1, 0), v = Unit(_Pts[0], _Pts[3], 0, 1);
            PointF p = _Pts[0];
            _Pts[1] = new PointF(p.X + u.X * width, p.Y + u.Y * width);
            _Pts[3] = new PointF(p.X + v.X * height, p.Y + v.Y * height);
            _Pts[2] = new PointF(_Pts[1].X + v.X * height, _Pts[1].Y + v.Y * height);
        }
        protected Matrix BoxMatrix(float localWidth, float localHeight)
        {
            PointF p = _Pts[0];
            float sx = localWidth == 0 ? 0 : 1 / localWidth, sy = localHeight == 0 ? 0 : 1 / localHeight;
            return new Matrix((_Pts[1].X - p.X) * sx, (_Pts[1].Y - p.Y) * sx, (_Pts[3].X - p.X) * sy, (_Pts[3].Y - p.Y) * sy, p.X, p.Y);
        }
        protected GraphicsPath BoxPath(Action<GraphicsPath, RectangleF> shape)
        {
            float w = Math.Max(BoxWidth, 1), h = Math.Max(BoxHeight, 1);
            GraphicsPath path = new GraphicsPath();
            shape(path, new RectangleF(0, 0, w, h));
            using (Matrix m = BoxMatrix(w, h))
                path.Transform(m);
            return path;
        }
        protected static float Distance(PointF a, PointF b) => (float)Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
        private static PointF Unit(PointF a, PointF b, float dx, float dy)
        {
            float d = Distance(a, b);
            return d == 0 ? new PointF(dx, dy) : new PointF((b.X - a.X) / d, (b.Y - a.Y) / d);
        }
        protected static Rectangle Bounds(PointF[] pts)
        {
            if (pts.Length == 0)
                return Rectangle.Empty;
            float l = pts[0].X, t = pts[0].Y, r = l, b = t;
            foreach (PointF p in pts)
            {
                l = Math.Min(l, p.X);
                t = Math.Min(t, p.Y);
                r = Math.Max(r, p.X);
                b = Math.Max(b, p.Y);
            }
            return Rectangle.FromLTRB((int)Math.Round(l), (int)Math.Round(t), (int)Math.Round(r), (int)Math.Round(b));
        }
    }
}
