// Stand-in for the studio's graphic engine: a symbol graphic, a list of drawn items kept and stored as one.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
namespace GALVONIX.GraphicEngine
{
    [Serializable]
    public class VisuSymbol : GraphicsItem
    {
        protected List<GraphicsObject> _Items = new List<GraphicsObject>();
        public VisuSymbol()
        {
            ID = Guid.NewGuid();
        }
        public GraphicsObject this[int index] => _Items[index];
        public int Length => _Items.Count;
        public void Add(GraphicsObject item) => _Items.Add(item);
        public override SolidPenAttribute Pen => _Items.Count > 0 ? _Items[0].Pen : null;
        public override BrushAttribute Brush => _Items.Count > 0 ? _Items[0].Brush : null;
        public override GradientAttribute Gradient => _Items.Count > 0 ? _Items[0].Gradient : null;
        public override Rectangle Border
        {
            get
            {
                if (_Items.Count == 0)
                    return Rectangle.Empty;
                Rectangle r = _Items[0].Border;
                foreach (GraphicsObject item in _Items)
                    r = Rectangle.Union(r, item.Border);
                return r;
            }
        }
        public bool HasBitmap => _Items.Any(i => i is BitmapItem);
        public bool HasText => _Items.Any(i => i is GDIPTextItem);
        public bool IsTextItem => _Items.Count > 0 && _Items.All(i => i is GDIPTextItem);
        public bool IsRectangleItem => _Items.Count == 1 && _Items[0].GetType() == typeof(RectangleItem);
        public bool IsRoundRectangleItem => _Items.Count == 1 && _Items[0] is RRectangleItem;
        public bool IsSizeable => !IsTextItem;
        public override int CornerSize
        {
            get => _Items.Count > 0 ? _Items[0].CornerSize : 0;
            set => _Items.ForEach(i => i.CornerSize = value);
        }
        public override Color PenColorEx
        {
            get => _Items.Count > 0 ? _Items[0].PenColorEx : Color.Empty;
            set => _Items.ForEach(i => i.PenColorEx = value);
        }
        public override void Transform(Matrix m, SizeF scale) => _Items.ForEach(i => i.Transform(m, scale));
        public override void Draw(Graphics g) => _Items.ForEach(i => i.Draw(g));
        public override GraphicsPath GetPath()
        {
            GraphicsPath path = new GraphicsPath();
            foreach (GraphicsObject item in _Items)
                using (GraphicsPath p = item.GetPath())
                    path.AddPath(p, false);
            return path;
        }
        public override void SolidPenColorEx(Guid colorID) => _Items.ForEach(i => i.SolidPenColorEx(colorID));
        public override void ForeColorEx(Guid colorID) => _Items.ForEach(i => i.ForeColorEx(colorID));
        public override void BackColorEx(Guid colorID) => _Items.ForEach(i => i.BackColorEx(colorID));
        public override void UpdateGradient(Guid gradientID) => _Items.ForEach(i => i.UpdateGradient(gradientID));
        public override void UpdateGradient(GradientAttribute gradient) => _Items.ForEach(i => i.UpdateGradient(gradient));
        public override void UpdateBrush(BrushInfo info) => _Items.ForEach(i => i.UpdateBrush(info));
        public override void UpdateBrush(BrushAttribute brush) => _Items.ForEach(i => i.UpdateBrush(brush));
        public override void UpdatePen(int width) => _Items.ForEach(i => i.UpdatePen(width));
        public override void UpdatePen(DashStyle style) => _Items.ForEach(i => i.UpdatePen(style));
        public override void UpdateStartCap(LineCap cap) => _Items.ForEach(i => i.UpdateStartCap(cap));
        public override void UpdateEndCap(LineCap cap) => _Items.ForEach(i => i.UpdateEndCap(cap));
    }
    [Serializable]
    public class VisuSymbolEx : VisuSymbol
    {
        public static VisuSymbolEx CreateFromBinaryData(byte[] data)
        {
            bool old = false;
            return CreateFromBinaryData(data, ref old);
        }
        public static VisuSymbolEx CreateFromBinaryData(byte[] data, ref bool isOldFormat)
        {
            isOldFormat = false;
            if (data == null || data.Length == 0)
                return new VisuSymbolEx();
            using (MemoryStream ms = new MemoryStream(data))
                return (VisuSymbolEx)new BinaryFormatter().Deserialize(ms);
        }
        public byte[] GetBinaryData()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, this);
                return ms.ToArray();
            }
        }
        public Image Image
        {
            get
            {
                Rectangle r = Border;
                Bitmap bmp = new Bitmap(Math.Max(r.Width, 1) + 1, Math.Max(r.Height, 1) + 1);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.TranslateTransform(-r.X, -r.Y);
                    Draw(g);
                }
                return bmp;
            }
        }
        public IEnumerable<Guid> GetImageID() => _Items.OfType<BitmapItem>().Select(b => b.ID).Distinct().ToList();
        public IEnumerable<Guid> GetColorID()
        {
            List<Guid> ids = new List<Guid>();
            foreach (GraphicsObject item in _Items)
                ids.AddRange(new[] { item.Pen?.ExtendedColorID ?? Guid.Empty, item.Brush?.ExtendedColorID ?? Guid.Empty, item.Brush?.ExtendedBackColorID ?? Guid.Empty });
            return ids.Where(id => id != Guid.Empty).Distinct().ToList();
        }
        public IEnumerable<GradientBaseInfo> GetGradientID() => _Items.Where(i => i.Gradient != null && !i.Gradient.IsEmpty).Select(i => i.Gradient.GradientID).Distinct().Select(id => new GradientBaseInfo(id)).ToList();
    }
}
