// Stand-in for the studio's picture model: the base of every drawn picture item, its geometry and its drawing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using GALVONIX.GraphicEngine;
namespace GALVONIX.DesignerModel
{
    public abstract class PictureItem : VisuItem
    {
        [Flags]
        public enum ItemAction
        {
            None = 0,
            Movement = 1,
            size = 2,
            Rotate = 4,
            Scaling = 8,
            EditProps = 16,
            All = 31
        }
        public enum Attributes
        {
            Name = AttrID.Name,
            PictureItem_Location = AttrID.Grafic_Position,
            PictureItem_Size = AttrID.Item_Size,
            PictureItem_GenericItems = 12,
            PictureItemID = 14,
            PictureItem_Reference = 16,
            Description = 17,
            PictureItem_NamedColor = 18,
            PictureItem_ReferenceList = 19
        }
        public enum Attribs
        {
            attrib_ValueUseAsTemplate = AttrID.UseAsTemplate
        }
        public static class AttributeID
        {
            public const int Origin = AttrID.Grafic_Position;
            public const int Scaling = AttrID.Grafic_Scale;
            public const int Rotation = AttrID.Grafic_Rotation;
            public const int Size = AttrID.Item_Size;
        }
        protected PictureItem()
        {
            SetValue(AttrID.Grafic_Scale, new PointF(1, 1));
            SetValue(AttrID.Opacity, 100);
        }
        protected PictureItem(string name, Guid id, Point origin) : this()
        {
            ID = id;
            SetValue(AttrID.Name, name);
            SetValue(AttrID.Grafic_Position, origin);
        }
        public static ItemAction GetItemAction() => ItemAction.All;
        public virtual ItemAction CanDo => ItemAction.All;
        public bool CanSize => (CanDo & ItemAction.size) != 0;
        public bool CanScale => (CanDo & ItemAction.Scaling) != 0;
        public int Layer
        {
            get => CValue<int>(AttrID.Layer);
            // The layer places the item, it is no announced attribute: the commands set it without the attribute checks.
            set
            {
                SetValue(AttrID.Layer, value);
                OnPropertyChanged("Attribute" + AttrID.Layer);
            }
        }
        public Point Origin
        {
            get => CValue<Point>(AttrID.Grafic_Position);
            set => SetAttribute(AttrID.Grafic_Position, value);
        }
        public PointF Scaling
        {
            get => CValue<PointF>(AttrID.Grafic_Scale);
            set => SetAttribute(AttrID.Grafic_Scale, value);
        }
        public float ScalingX
        {
            get => Scaling.X;
            set => Scaling = new PointF(value, Scaling.Y);
        }
        public float ScalingY
        {
            get => Scaling.Y;
            set => Scaling = new PointF(Scaling.X, value);
        }
        public float Rotation
        {
            get => CValue<float>(AttrID.Grafic_Rotation);
            set => SetAttribute(AttrID.Grafic_Rotation, value);
        }
        public int Opacity
        {
            get => GetAttribute(AttrID.Opacity) is int o ? o : 100;
            set => SetAttribute(AttrID.Opacity, value);
        }
        public VisuSymbolEx Graphic
        {
            get => CValue<VisuSymbolEx>(AttrID.Graphic);
            set
            {
                SetAttribute(AttrID.Graphic, value);
                if (value != null && value.Length > 0)
                    SetAttribute(AttrID.Item_Size, value.ItemSize);
            }
        }
        public int CornerSize
        {
            get => Graphic?.CornerSize ?? 0;
            set
            {
                if (Graphic != null)
                    Graphic.CornerSize = value;
                RefreshItem();
            }
        }
        public int PenWidth
        {
            get => Graphic?.PenWidth ?? 0;
            set
            {
                for (int i = 0; Graphic != null && i < Graphic.Length; i++)
                    if (Graphic[i].Pen != null)
                        Graphic[i].Pen.Width = value;
                RefreshItem();
            }
        }
        public override Image Image
        {
            get
            {
                Rectangle r = Bounds;
                Bitmap bmp = new Bitmap(Math.Max(r.Width, 1) + 1, Math.Max(r.Height, 1) + 1);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.TranslateTransform(-r.X, -r.Y);
                    Draw(g);
                }
                return bmp;
            }
        }
        public Size ItemSize
        {
            get => CValue<Size>(AttrID.Item_Size);
            set
            {
                VisuSymbolEx g = Graphic;
                Rectangle r = g?.Border ?? Rectangle.Empty;
                if (r.Width > 0 && r.Height > 0 && value != r.Size)
                {
                    using (Matrix m = new Matrix())
                    {
                        m.Translate(r.X, r.Y);
                        m.Scale((float)value.Width / r.Width, (float)value.Height / r.Height);
                        m.Translate(-r.X, -r.Y);
                        g.Transform(m, new SizeF((float)value.Width / r.Width, (float)value.Height / r.Height));
                    }
                }
                SetAttribute(AttrID.Item_Size, value);
            }
        }
        public Rectangle Bounds
        {
            get
            {
                Size s = ItemSize;
                Point[] p = { Point.Empty, new Point(s.Width, 0), new Point(s.Width, s.Height), new Point(0, s.Height) };
                using (Matrix m = LocalTranslation())
                    m.TransformPoints(p);
                int l = Math.Min(Math.Min(p[0].X, p[1].X), Math.Min(p[2].X, p[3].X)), t = Math.Min(Math.Min(p[0].Y, p[1].Y), Math.Min(p[2].Y, p[3].Y));
                int r = Math.Max(Math.Max(p[0].X, p[1].X), Math.Max(p[2].X, p[3].X)), b = Math.Max(Math.Max(p[0].Y, p[1].Y), Math.Max(p[2].Y, p[3].Y));
                return Rectangle.FromLTRB(l, t, r, b);
            }
        }
        public Size Size
        {
            get => Bounds.Size;
            set => ItemSize = new Size((int)Math.Round(value.Width / (ScalingX == 0 ? 1 : ScalingX)), (int)Math.Round(value.Height / (ScalingY == 0 ? 1 : ScalingY)));
        }
        private Matrix LocalTranslation()
        {
            Size s = ItemSize;
            Matrix m = new Matrix();
            m.Rotate(Rotation);
            m.Scale(ScalingX, ScalingY);
            PointF[] p = { PointF.Empty, new PointF(s.Width, 0), new PointF(s.Width, s.Height), new PointF(0, s.Height) };
            m.TransformPoints(p);
            float l = Math.Min(Math.Min(p[0].X, p[1].X), Math.Min(p[2].X, p[3].X)), t = Math.Min(Math.Min(p[0].Y, p[1].Y), Math.Min(p[2].Y, p[3].Y));
            Matrix r = new Matrix();
            r.Translate(Origin.X - l, Origin.Y - t);
            r.Multiply(m);
            m.Dispose();
            return r;
        }
        public Matrix ItemTranslation()
        {
            Matrix m = LocalTranslation();
            Rectangle r = Graphic?.Border ?? Rectangle.Empty;
            m.Translate(-r.X, -r.Y);
            return m;
        }
        public virtual void Draw(Graphics g)
        {
            GraphicsState state = g.Save();
            using (Matrix m = ItemTranslation())
                g.Combine(m);
            if (Graphic != null)
                Graphic.Draw(g);
            else
                g.DrawRectangle(Pens.Gray, new Rectangle(Point.Empty, ItemSize));
            g.Restore(state);
        }
        public bool HitTest(Point p) => Bounds.Contains(p);
        // The studio's renderer redraws a refreshed item where it shows: the stand-in repaints the open windows.
        public virtual void RefreshItem()
        {
            OnPropertyChanged("Graphic");
            foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
                Repaint(form);
        }
        private static void Repaint(System.Windows.Forms.Control control)
        {
            control.Invalidate();
            foreach (System.Windows.Forms.Control child in control.Controls)
                Repaint(child);
        }
        // Every item drops onto the picture's bitmap; none needs a container parent.
        public DynamicGraphic.DynamicType DropType => DynamicGraphic.DynamicType.BitmapItem;
        public virtual bool IsDynamic => false;
        public virtual bool IsControl => false;
        public virtual bool IsGroup => false;
        public virtual bool IsCollection => false;
        public virtual bool IsContainer => false;
        public virtual bool IsLayoutVariant => false;
        // Dynamic elements other than controls and groups may become parts of a structure (assembly object).
        public virtual bool CanBeAOSubElement => IsDynamic && !IsControl && !IsGroup;
        public bool IsEmpty { get; set; }
        public bool IsCollectionItem => CollectionItemParent != null;
        public PictureItem CollectionItemParent { get; set; }
        public PictureItem RootParent => CollectionItemParent == null ? this : CollectionItemParent.RootParent;
        public virtual ReadOnlyCollection<PictureItem> SubItems => new ReadOnlyCollection<PictureItem>(new PictureItem[0]);
        public ReadOnlyCollection<PictureItem> TopSubItems => SubItems;
        public bool HasItem(PictureItem Item)
        {
            foreach (PictureItem sub in SubItems)
                if (sub == Item || sub.HasItem(Item))
                    return true;
            return false;
        }
        public Size GetMaxItemSize()
        {
            Rectangle r = Bounds;
            return new Size(r.Right, r.Bottom);
        }
        public Guid TypeID { get; set; }
        public object CloneBO { get; set; }
        public Guid BOCloneParentID { get; set; }
        public bool IsBOTypeClone => BOCloneParentID != Guid.Empty;
        public virtual bool IsRenderContainer => IsContainer;
        public bool UseAsTemplate
        {
            get => CValue<bool>(AttrID.UseAsTemplate);
            set => SetAttribute(AttrID.UseAsTemplate, value);
        }
        public virtual void UpdateCollectionByItem(PictureItem Item) => RefreshItem();
        public CultureInfo Localize { get; set; }
        // A copy is an item of its own: it gets a new ID.
        public virtual PictureItem Clone()
        {
            PictureItem c = (PictureItem)CloneBase();
            c.ID = Guid.NewGuid();
            return c;
        }
        public void GroupFromStatic(PictureItem[] Items)
        {
            VisuSymbolEx all = new VisuSymbolEx();
            foreach (PictureItem item in Items)
            {
                VisuSymbolEx g = (VisuSymbolEx)(item.Graphic ?? new VisuSymbolEx()).Clone();
                using (Matrix m = item.ItemTranslation())
                    g.Transform(m, new SizeF(item.ScalingX, item.ScalingY));
                all.Add(g);
            }
            Rotation = 0;
            Scaling = new PointF(1, 1);
            Graphic = all;
            Origin = all.Border.Location;
        }
        public PictureItem[] UngroupToStatic()
        {
            Rectangle own = Graphic?.Border ?? Rectangle.Empty;
            List<PictureItem> list = new List<PictureItem>();
            for (int i = 0; Graphic != null && i < Graphic.Length; i++)
            {
                VisuSymbolEx g = Graphic[i] as VisuSymbolEx;
                if (g == null)
                {
                    // A drawn primitive of the symbol becomes a symbol of its own with a copy of it.
                    g = new VisuSymbolEx();
                    g.Add((GraphicsObject)Graphic[i].Clone());
                }
                Rectangle r = g.Border;
                StaticSymbol item = StaticSymbol.CreateNew(ItemName + i, Guid.NewGuid(), new Point(Origin.X + r.X - own.X, Origin.Y + r.Y - own.Y));
                item.Graphic = g;
                list.Add(item);
            }
            return list.ToArray();
        }
    }
}
