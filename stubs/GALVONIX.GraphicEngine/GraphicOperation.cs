// Stand-in for the studio's graphic engine: geometry helpers (corners, bounds, angles, font units).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace GALVONIX.GraphicEngine
{
    public static class GraphicOperation
    {
        [Flags]
        public enum OutRect
        {
            None = 0, Empty = 0, Top = 1, Bottom = 2, Left = 4, Right = 8, Correct = 16, OnScr = 16,
            UpOverflow = Top, DownOverflow = Bottom, LeftOverflow = Left, RightOverflow = Right
        }
        public static Point[] GetBorderPoints(Rectangle r) => new[] { r.Location, new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) };
        public static Rectangle GetBorderRectangle(Point[] pts)
        {
            if (pts.Length == 0)
                return Rectangle.Empty;
            int l = pts[0].X, t = pts[0].Y, r = l, b = t;
            foreach (Point p in pts)
            {
                l = Math.Min(l, p.X);
                t = Math.Min(t, p.Y);
                r = Math.Max(r, p.X);
                b = Math.Max(b, p.Y);
            }
            return Rectangle.FromLTRB(l, t, r, b);
        }
        public static OutRect OnOrOutRect(ref Rectangle outer, ref Rectangle inner)
        {
            OutRect state = OutRect.None;
            if (inner.Top < outer.Top) state |= OutRect.Top;
            if (inner.Bottom > outer.Bottom) state |= OutRect.Bottom;
            if (inner.Left < outer.Left) state |= OutRect.Left;
            if (inner.Right > outer.Right) state |= OutRect.Right;
            return state == OutRect.None ? OutRect.OnScr : state;
        }
        public static float Rotation(PointF from, PointF to) => NormalizeAngle((float)(Math.Atan2(to.Y - from.Y, to.X - from.X) * 180 / Math.PI));
        public static float NormalizeAngle(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }
        public static float FontPointToWorldSize(float points) => points * 96f / 72f;
        public static float FontWorldToPointSize(float world) => world * 72f / 96f;
        public static Font FontToWorld(Font font) => new Font(font.FontFamily, FontPointToWorldSize(font.SizeInPoints), font.Style, GraphicsUnit.Pixel);
        // Puts an item's matrix before the Graphics' transform. Mono's MultiplyTransform and TranslateTransform clip
        // what follows wrongly when the transform already scales below 1 (a zoomed canvas); setting Transform does not.
        internal static void Combine(this Graphics g, Matrix m)
        {
            using (Matrix t = g.Transform)
            {
                t.Multiply(m);
                g.Transform = t;
            }
        }
    }
}
