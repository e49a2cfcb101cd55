// Stand-in for the studio's dynamic engine: draws a picture's items and hit-tests and measures them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;
namespace GALVONIX.DynamicEngine
{
    using Picture = GALVONIX.DesignerModel.Picture;
    public class DynEngine
    {
        [Flags]
        public enum SelectionFlags
        {
            None = 0, OutlineSelect = 1, Recurse = 2
        }
        private const int HandleSpace = 4;
        private Simulation _Simulation = new Simulation();
        public static DynEngine Instance { get; } = new DynEngine();
        public static bool MultiSelection { get; set; }
        public bool UseGDITRans { get; set; } = true;
        public bool DrawSpecial { get; set; }
        public IStaticSymbolManager SymbolManager { get; set; }
        public ISimulation Simulation => _Simulation;
        public void OnProjectClose()
        {
            SymbolManager = null;
            _Simulation = new Simulation();
        }
        public void RemoveSimulationPicture(Picture picture) => _Simulation.Exit(picture, null);
        public static Rectangle PictureSelectRectangle(Picture picture) => new Rectangle(Point.Empty, picture.Size);
        public void DrawPicture(Graphics g, Picture picture, Rectangle clip, int layer) => DrawPicture(g, picture, clip, Point.Empty, layer);
        public void DrawPicture(Graphics g, Picture picture, Rectangle clip, Point offset, int layer)
        {
            GraphicsState state = g.Save();
            using (Matrix m = new Matrix(1, 0, 0, 1, offset.X, offset.Y))
                g.Combine(m);
            foreach (PictureItem item in picture.Items)
            {
                if ((layer >= 0 && item.Layer != layer) || !IsVisible(item) || !item.Bounds.IntersectsWith(clip) || Layer.Instance.Layers.Any(l => l.LayerID == item.Layer && !l.Visible))
                    continue;
                item.Draw(g);
                if (DrawSpecial)
                    g.DrawRectangle(Pens.Gray, item.Bounds);
            }
            g.Restore(state);
        }
        public bool IsVisible(PictureItem item) => item != null && !item.IsEmpty;
        public bool ContainerIsVisible(PictureItem item, Picture picture) => IsVisible(item) && item.Bounds.IntersectsWith(PictureSelectRectangle(picture));
        public PictureItem DynamicItem(PictureItem item) => item;
        public Rectangle Border(PictureItem item) => item.Bounds;
        public Rectangle SelectionRect(PictureItem item) => Rectangle.Inflate(item.Bounds, HandleSpace, HandleSpace);
        public void ItemRectangles(PictureItem item, out Rectangle border, out Rectangle band)
        {
            border = Border(item);
            band = SelectionRect(item);
        }
        public Point FindTopLeft(PictureItem[] items) => items.Length == 0 ? Point.Empty : new Point(items.Min(i => i.Bounds.Left), items.Min(i => i.Bounds.Top));
        public bool HitTest(PictureItem item, Point p, SelectionFlags flags)
        {
            if (!IsVisible(item) || !Rectangle.Inflate(item.Bounds, HandleSpace, HandleSpace).Contains(p))
                return false;
            // Outline selection hits the item's outer bounds, not only its drawn shape.
            if (item.Graphic == null || item.Graphic.Length == 0 || (flags & SelectionFlags.OutlineSelect) != 0)
                return true;
            using (GraphicsPath path = item.Graphic.GetPath())
            using (Matrix m = item.ItemTranslation())
            using (Pen pen = new Pen(Color.Black, HandleSpace * 2 + item.Graphic.PenWidth))
            {
                path.Transform(m);
                return path.IsOutlineVisible(p, pen) || path.IsVisible(p);
            }
        }
        public PictureItem SubSelectionHitTest(PictureItem item, ref Point position, SelectionFlags flags)
        {
            // The sub items lie in the item's own coordinates: the position is taken into them.
            Point[] local = { position };
            using (Matrix m = item.ItemTranslation())
            {
                m.Invert();
                m.TransformPoints(local);
            }
            foreach (PictureItem sub in Enumerable.Reverse(item.SubItems))
            {
                PictureItem hit = SubSelectionHitTest(sub, ref local[0], flags);
                if (hit != null)
                    return hit;
            }
            return HitTest(item, position, flags) ? item : null;
        }
        public PictureItem GetItem(Picture picture, Point p, SelectionFlags flags) => GetItemBefore(picture, p, null, flags);
        public PictureItem GetItemBefore(Picture picture, Point p, PictureItem last, SelectionFlags flags)
        {
            PictureItem[] items = picture.Items;
            int start = last == null ? -1 : Array.IndexOf(items, last.RootParent);
            for (int i = (start < 0 ? items.Length : start) - 1; i >= 0; i--)
            {
                if (!HitTest(items[i], p, flags))
                    continue;
                Point pos = p;
                return (flags & SelectionFlags.Recurse) != 0 ? SubSelectionHitTest(items[i], ref pos, flags) ?? items[i] : items[i];
            }
            return null;
        }
        public PictureItem GetItem(Picture picture, PictureItem item) => picture.Items.FirstOrDefault(i => i == item || i.HasItem(item));
        public PictureItem[] GetItems(Picture picture, Rectangle band, bool subSelect)
        {
            List<PictureItem> found = new List<PictureItem>();
            foreach (PictureItem item in picture.Items.Where(IsVisible))
            {
                if (band.Contains(item.Bounds))
                    found.Add(item);
                else if (subSelect)
                    found.AddRange(item.SubItems.Where(s => IsVisible(s) && band.Contains(s.Bounds)));
            }
            return found.ToArray();
        }
        public PictureItem AOHitTest(Picture picture, Point p, SelectionFlags flags) => Enumerable.Reverse(picture.Items).FirstOrDefault(i => i.IsGroup && HitTest(i, p, flags));
        public GraphicOperation.OutRect GetOuterItemsState(Picture picture) => GetOuterItemsState(picture, picture.Items);
        public GraphicOperation.OutRect GetOuterItemsState(Picture picture, PictureItem[] items)
        {
            Rectangle all = Rectangle.Empty;
            foreach (PictureItem item in items.Where(IsVisible))
                all = all.IsEmpty ? item.Bounds : Rectangle.Union(all, item.Bounds);
            Rectangle screen = PictureSelectRectangle(picture);
            return all.IsEmpty ? GraphicOperation.OutRect.Correct : GraphicOperation.OnOrOutRect(ref screen, ref all);
        }
    }
}
