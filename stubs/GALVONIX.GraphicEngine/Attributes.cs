// Stand-in for the studio's graphic engine: pen, brush, font and gradient attributes of drawn items.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace GALVONIX.GraphicEngine
{
    public interface IColorIndex
    {
        Color GetColor(Guid ID);
        Guid GetColorID(Color color);
        GALVONIX.Common.BusinessObjects.Reference.ReferenceObject CreateReferenceObject(Color color);
    }
    public interface IGradientAccess
    {
        GradientInfo GetGradientFromID(Guid ID);
    }
    public interface IBitmapAccess
    {
        Image GetImageFromID(ref Guid ID);
    }
    public enum FillStyle
    {
        None, Fill, Solid, HatchedSolid, Gradient, HatchedGradient, Erase, Blank, PenBrushGradient, BrushGradient, EmptyArrow, Transparent, NoTransparent
    }
    public enum GradientType
    {
        Linear, Center
    }
    internal static class ColorRef
    {
        public static Color Of(Guid id, Color fallback) => id != Guid.Empty && GraphicsObject.Colors != null ? GraphicsObject.Colors.GetColor(id) : fallback;
        public static Guid IdOf(Color c) => GraphicsObject.Colors != null ? GraphicsObject.Colors.GetColorID(c) : Guid.Empty;
    }
    [Serializable]
    public class SolidPenAttribute : ICloneable
    {
        public SolidPenAttribute() : this(Color.Black, 1, DashStyle.Solid) { }
        public SolidPenAttribute(Color color, int width, DashStyle style) : this(color, width, style, LineCap.Flat, LineCap.Flat) { }
        public SolidPenAttribute(Color color, int width, DashStyle style, LineCap startCap, LineCap endCap)
        {
            Color = color;
            Width = width;
            Style = style;
            StartCap = startCap;
            EndCap = endCap;
        }
        public SolidPenAttribute(Guid colorID, int width, DashStyle style) : this(ColorRef.Of(colorID, Color.Transparent), width, style)
        {
            ExtendedColorID = colorID;
        }
        public Color Color { get; set; }
        public Guid ExtendedColorID { get; private set; }
        public int Width { get; set; }
        public DashStyle Style { get; set; }
        public LineCap StartCap { get; set; }
        public LineCap EndCap { get; set; }
        public void SetColor(Guid colorID)
        {
            ExtendedColorID = colorID;
            Color = ColorRef.Of(colorID, Color.Transparent);
        }
        public Pen SolidPen
        {
            get
            {
                Pen pen = new Pen(Color, Width) { DashStyle = Style, StartCap = StartCap, EndCap = EndCap };
                return pen;
            }
        }
        public object Clone() => MemberwiseClone();
    }
    [Serializable]
    public class BrushAttribute : ICloneable
    {
        public enum Textures
        {
            No, None, Redbrick, Gravel, Metal, Granit, Stone, Wood, Glass
        }
        public BrushAttribute() : this(Color.Transparent) { }
        public BrushAttribute(Color color)
        {
            Color = color;
            BackColor = Color.Transparent;
            SolidStyle = true;
            Style = HatchStyle.Cross;
        }
        public BrushAttribute(Guid colorID) : this(ColorRef.Of(colorID, Color.Transparent))
        {
            ExtendedColorID = colorID;
        }
        public Color Color { get; set; }
        public Color BackColor { get; set; }
        public Guid ExtendedColorID { get; private set; }
        public Guid ExtendedBackColorID { get; private set; }
        public bool SolidStyle { get; set; }
        public HatchStyle Style { get; set; }
        public Textures Texture { get; set; }
        public void SetColor(Guid colorID)
        {
            ExtendedColorID = colorID;
            Color = ColorRef.Of(colorID, Color.Transparent);
        }
        public void SetBackColor(Guid colorID)
        {
            ExtendedBackColorID = colorID;
            BackColor = ColorRef.Of(colorID, Color.Transparent);
        }
        public static Brush CoreBrush(Textures texture)
        {
            if (texture == Textures.No || texture == Textures.None)
                return new SolidBrush(Color.Transparent);
            Color[] tones = { Color.Firebrick, Color.DarkGray, Color.SlateGray, Color.RosyBrown, Color.Gray, Color.BurlyWood, Color.LightCyan };
            Color tone = tones[(int)texture - 2];
            Bitmap tile = new Bitmap(8, 8);
            for (int x = 0; x < 8; x++)
                for (int y = 0; y < 8; y++)
                    tile.SetPixel(x, y, ((x * 7 + y * 3 + (int)texture) % 5) == 0 ? Color.FromArgb(tone.R / 2, tone.G / 2, tone.B / 2) : tone);
            return new TextureBrush(tile);
        }
        public Brush SolidBrush
        {
            get
            {
                if (Texture != Textures.No && Texture != Textures.None)
                    return CoreBrush(Texture);
                if (SolidStyle)
                    return new SolidBrush(Color);
                return new HatchBrush(Style, Color, BackColor);
            }
        }
        public object Clone() => MemberwiseClone();
    }
    [Serializable]
    public class SolidFontAttribute : ICloneable
    {
        private string _Name;
        private float _Size;
        private FontStyle _Style;
        public SolidFontAttribute(string name, float size, FontStyle style)
        {
            _Name = name;
            _Size = size;
            _Style = style;
        }
        public SolidFontAttribute(Font font) : this(font.Name, font.Size, font.Style) { }
        public Font SolidFont => new Font(_Name, _Size, _Style, GraphicsUnit.Pixel);
        public void Scale(float sx, float sy)
        {
            _Size *= sy;
        }
        public object Clone() => MemberwiseClone();
    }
    [Serializable]
    public class GradientInfo
    {
        public GradientInfo(bool isDefault, Guid id, string name) : this(GradientType.Linear, LinearGradientMode.Horizontal, Color.White, Color.Black, 0, 1, isDefault, id, name) { }
        public GradientInfo(GradientType style, LinearGradientMode mode, Color startColor, Color endColor, bool isDefault, Guid id, string name) : this(style, mode, startColor, endColor, 0, 1, isDefault, id, name) { }
        public GradientInfo(GradientType style, LinearGradientMode mode, Color startColor, Color endColor, float startPos, float endPos, bool isDefault, Guid id, string name)
        {
            Style = style;
            Mode = mode;
            StartColor = startColor;
            EndColor = endColor;
            StartPos = startPos;
            EndPos = endPos;
            IsDefault = isDefault;
            ID = id;
            Name = name;
        }
        public GradientType Style { get; }
        public LinearGradientMode Mode { get; }
        public Color StartColor { get; }
        public Color EndColor { get; }
        public float StartPos { get; }
        public float EndPos { get; }
        public bool IsDefault { get; }
        public Guid ID { get; }
        public string Name { get; }
        public bool IsEqual(GradientInfo other) => other != null && other.ID == ID && other.StartColor == StartColor && other.EndColor == EndColor && other.Mode == Mode && other.Style == Style;
        public Brush CreateBrush(RectangleF rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return new SolidBrush(StartColor);
            LinearGradientBrush brush = new LinearGradientBrush(rect, StartColor, EndColor, Mode);
            if (Style == GradientType.Center)
                brush.SetBlendTriangularShape(0.5f);
            return brush;
        }
        public override string ToString() => Name;
    }
    [Serializable]
    public class GradientBaseInfo
    {
        public GradientBaseInfo() { }
        public GradientBaseInfo(Guid gradientID)
        {
            GradientID = gradientID;
        }
        public Guid GradientID { get; }
    }
    [Serializable]
    public class GradientAttribute : ICloneable
    {
        private GradientInfo _Info;
        public GradientAttribute() { }
        public GradientAttribute(Guid gradientID)
        {
            GradientID = gradientID;
        }
        public GradientAttribute(GradientType style, LinearGradientMode mode, Color startColor, Color endColor, bool isDefault, Guid id, string name)
        {
            GradientID = id;
            _Info = new GradientInfo(style, mode, startColor, endColor, isDefault, id, name);
        }
        public Guid GradientID { get; }
        public Guid ID => GradientID;
        public bool IsEmpty => GradientID == Guid.Empty;
        public GradientInfo GradientInfo => _Info ?? (GraphicsObject.Gradients != null && !IsEmpty ? GraphicsObject.Gradients.GetGradientFromID(GradientID) : new GradientInfo(true, GradientID, ""));
        public bool IsDefault => GradientInfo.IsDefault;
        public object Clone() => MemberwiseClone();
    }
    public class BrushInfo
    {
        public BrushInfo(bool solid, HatchStyle style, BrushAttribute.Textures texture)
        {
            Solid = solid;
            Style = style;
            Texture = texture;
        }
        public BrushInfo(BrushAttribute brush) : this(brush.SolidStyle, brush.Style, brush.Texture) { }
        public bool Solid { get; }
        public HatchStyle Style { get; }
        public BrushAttribute.Textures Texture { get; }
        public bool IsEqual(BrushInfo other) => other != null && other.Solid == Solid && other.Style == Style && other.Texture == Texture;
    }
}
