// Stand-in for the studio's graphic engine: the primitive shapes (rectangle, ellipse, arc, lines, image).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
namespace GALVONIX.GraphicEngine
{
    [Serializable]
    public class RectangleItem : GraphicsObject
    {
        public RectangleItem(SolidPenAttribute pen, BrushAttribute brush, Point origin, Size size)
        {
            _Pen = pen;
            _Brush = brush;
            _Gradient = new GradientAttribute();
            SetBox(origin, size);
        }
        protected virtual void Shape(GraphicsPath path, RectangleF r) => path.AddRectangle(r);
        public override GraphicsPath GetPath() => BoxPath(Shape);
        public override void Draw(Graphics g)
        {
            using (GraphicsPath path = GetPath())
                Paint(g, path, true);
        }
    }
    [Serializable]
    public class RRectangleItem : RectangleItem
    {
        public RRectangleItem(SolidPenAttribute pen, BrushAttribute brush, Point origin, Size size) : this(pen, brush, origin, size, 0, 0) { }
        public RRectangleItem(SolidPenAttribute pen, BrushAttribute brush, Point origin, Size size, int cornerSize, int cornerStyle)
            : base(pen, brush, origin, size)
        {
            CornerSize = cornerSize;
        }
        protected override void Shape(GraphicsPath path, RectangleF r)
        {
            float d = Math.Min(Math.Min(CornerSize * 2f, r.Width), r.Height);
            if (d <= 0)
            {
                path.AddRectangle(r);
                return;
            }
            path.AddArc(r.X, r.Y, d, d, 180, 90);
            path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
            path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
            path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
            path.CloseFigure();
        }
    }
    [Serializable]
    public class EllipseItem : RectangleItem
    {
        public EllipseItem(SolidPenAttribute pen, BrushAttribute brush, Point origin, Size size) : base(pen, brush, origin, size) { }
        protected override void Shape(GraphicsPath path, RectangleF r) => path.AddEllipse(r);
    }
    [Serializable]
    public class ArcItem : EllipseItem
    {
        public ArcItem(SolidPenAttribute pen, BrushAttribute brush, Point origin, Size size, float angle, float sweep)
            : base(pen, brush, origin, size)
        {
            Angle = angle;
            Sweep = sweep;
        }
        public float Angle { get; }
        public float Sweep { get; }
        protected override void Shape(GraphicsPath path, RectangleF r)
        {
            if (Math.Abs(Sweep) >= 360)
                path.AddEllipse(r);
            else
                path.AddArc(r, Angle, Sweep);
        }
    }
    [Serializable]
    public class PolyLineItem : GraphicsObject
    {
        public PolyLineItem(SolidPenAttribute pen)
        {
            _Pen = pen;
        }
        public Point[] PolyLine => Array.ConvertAll(_Pts, Point.Round);
        public void Add(Point point)
        {
            List<PointF> pts = new List<PointF>(_Pts) { point };
            _Pts = pts.ToArray();
        }
        protected virtual bool Closed => false;
        public override GraphicsPath GetPath()
        {
            GraphicsPath path = new GraphicsPath();
            if (_Pts.Length > 1)
            {
                if (Closed)
                    path.AddPolygon(_Pts);
                else
                    path.AddLines(_Pts);
            }
            return path;
        }
        public override void Draw(Graphics g)
        {
            using (GraphicsPath path = GetPath())
                Paint(g, path, Closed);
        }
    }
    [Serializable]
    public class PolygonItem : PolyLineItem
    {
        public PolygonItem(SolidPenAttribute pen, BrushAttribute brush) : base(pen)
        {
            _Brush = brush;
            _Gradient = new GradientAttribute();
        }
        protected override bool Closed => true;
    }
    [Serializable]
    public class BitmapItem : GraphicsObject
    {
        public static IBitmapAccess GlobalCache { get; set; }
        public BitmapItem(Guid id, Point origin)
        {
            ID = id;
            Image img = Image;
            SetBox(origin, img?.Size ?? new Size(100, 100));
        }
        public bool TransparentFlag { get; set; }
        public Image Image
        {
            get
            {
                Guid id = ID;
                return GlobalCache?.GetImageFromID(ref id);
            }
        }
        public override GraphicsPath GetPath() => BoxPath((p, r) => p.AddRectangle(r));
        public override void Draw(Graphics g)
        {
            Image img = Image;
            if (img == null)
            {
                using (GraphicsPath path = GetPath())
                    g.DrawPath(Pens.Gray, path);
                return;
            }
            GraphicsState state = g.Save();
            using (Matrix m = BoxMatrix(img.Width, img.Height))
                g.Combine(m);
            using (ImageAttributes attributes = new ImageAttributes())
            {
                Color key = TransparentFlag && img is Bitmap bmp ? bmp.GetPixel(0, 0) : Color.Empty;
                if (TransparentFlag)
                    attributes.SetColorKey(key, key);
                g.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, attributes);
            }
            g.Restore(state);
        }
    }
}
