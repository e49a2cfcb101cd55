// Stand-in for the studio's picture model: the dynamic displays (texts, digits, labels, bars, images, symbols, slide-ins).
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using GALVONIX.GraphicEngine;
namespace GALVONIX.DesignerModel
{
    public enum TextAttributeIndecies
    {
        Font, Brush, TextAlign, LineAlign, Value, Multiline, MultilineBounds, Reserved, Style, Unit, TextMargin
    }
    public class DynamicText : DynamicGraphic
    {
        protected DynamicText(string Name, Guid ID, Point Origin, DynamicType Type) : base(Name, ID, Origin, Type)
        {
            SetD(0, new SolidFontAttribute("Arial", 12, FontStyle.Regular));
            SetD(1, new BrushAttribute(Color.Black));
            SetD(4, "");
        }
        public static DynamicText CreateNew(string Name, Guid ID, Point Origin) => new DynamicText(Name, ID, Origin, DynamicType.Text);
        public static DynamicText CreateNew(string Name, Guid ID, Point Origin, StaticText Text) => Init(new DynamicText(Name, ID, Origin, DynamicType.Text), Text);
        protected static T Init<T>(T Item, StaticText Text) where T : DynamicText
        {
            if (Text?.Graphic != null && Text.Graphic.Length > 0 && Text.Graphic[0] is GDIPTextItem t)
            {
                Item.SetD(0, t.Font.Clone());
                Item.SetD(1, t.Brush?.Clone());
                Item.SetD(2, t.TextAlign);
                Item.SetD(3, t.LineAlign);
                Item.SetD(4, t.Text);
                Item.ItemSize = Text.ItemSize;
            }
            return Item;
        }
        public static ItemAction GetItemAction(bool Multiline) => ItemAction.Movement | ItemAction.EditProps | (Multiline ? ItemAction.size : ItemAction.None);
        public override ItemAction CanDo => GetItemAction(Multiline);
        public bool Constant { get; set; }
        public SolidFontAttribute Font => D<SolidFontAttribute>(0);
        public BrushAttribute Brush => D<BrushAttribute>(1);
        public StringAlignment TextAlign => D<StringAlignment>(2);
        public bool Multiline => D<bool>(5);
        public string Text
        {
            get => D<string>(4);
            set
            {
                SetD(4, value);
                RefreshItem();
            }
        }
        protected override void DrawContent(Graphics g, Rectangle r)
        {
            using (Font f = (Font ?? new SolidFontAttribute("Arial", 12, FontStyle.Regular)).SolidFont)
            using (Brush b = new SolidBrush(Brush?.Color ?? Color.Black))
            using (StringFormat sf = new StringFormat { Alignment = TextAlign, LineAlignment = D<StringAlignment>(3) })
                g.DrawString(D<string>(4) ?? "", f, b, r, sf);
        }
    }
    public class DynamicDigit : DynamicText
    {
        public enum NumberSystems
        {
            Metric, Binary, Octal, Hex, Scientific, Time, TimeSubsecond, NumberFixedPoint
        }
        private double _Value;
        private NumberSystems _System;
        private int _Left, _Right;
        private CultureInfo _Culture = CultureInfo.InvariantCulture;
        protected DynamicDigit(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.Digit)
        {
            SetD(4, "0");
        }
        public static new DynamicDigit CreateNew(string Name, Guid ID, Point Origin) => new DynamicDigit(Name, ID, Origin);
        public static new DynamicDigit CreateNew(string Name, Guid ID, Point Origin, StaticText Text) => Init(new DynamicDigit(Name, ID, Origin), Text);
        public bool Numeric { get; set; }
        public string Format { get; set; }
        public double Value
        {
            get => _Value;
            set
            {
                _Value = value;
                SetD(4, FormatValue());
            }
        }
        public void SetFormat(bool LeadingZeros, bool Marker, NumberSystems System, int LeftDigits, int RightDigits, bool SignBlank, string Culture)
        {
            _System = System;
            _Left = LeadingZeros ? LeftDigits : 1;
            _Right = RightDigits;
            _Culture = string.IsNullOrEmpty(Culture) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(Culture);
            if (System != NumberSystems.Time && System != NumberSystems.TimeSubsecond)
                SetD(4, FormatValue());
        }
        private string FormatValue()
        {
            switch (_System)
            {
                case NumberSystems.Binary: return Convert.ToString((long)_Value, 2).PadLeft(_Left, '0');
                case NumberSystems.Octal: return Convert.ToString((long)_Value, 8).PadLeft(_Left, '0');
                case NumberSystems.Hex: return ((long)_Value).ToString("X" + _Left);
                case NumberSystems.Scientific: return _Value.ToString("E" + _Right, _Culture);
                default: return _Value.ToString(new string('0', Math.Max(1, _Left)) + (_Right > 0 ? "." + new string('0', _Right) : ""), _Culture);
            }
        }
    }
    public class DynamicLabel : DynamicText
    {
        protected DynamicLabel(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.Label)
        {
        }
        public static new DynamicLabel CreateNew(string Name, Guid ID, Point Origin) => new DynamicLabel(Name, ID, Origin);
        public static new DynamicLabel CreateNew(string Name, Guid ID, Point Origin, StaticText Text) => Init(new DynamicLabel(Name, ID, Origin), Text);
    }
    public class DynamicBar : DynamicGraphic
    {
        protected DynamicBar(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.Bar)
        {
            SetD(0, new SolidPenAttribute());
            SetD(1, new BrushAttribute(Color.SteelBlue));
            SetD(2, new Rectangle(Point.Empty, ItemSize));
        }
        public static DynamicBar CreateNew(string Name, Guid ID, Point Origin) => new DynamicBar(Name, ID, Origin);
        public static DynamicBar CreateNew(string Name, Guid ID, Point Origin, StaticSymbol Symbol)
        {
            DynamicBar bar = new DynamicBar(Name, ID, Origin);
            if (Symbol?.Graphic != null)
                bar.Rectangle = new Rectangle(Point.Empty, Symbol.ItemSize);
            return bar;
        }
        public static new ItemAction GetItemAction() => ItemAction.Movement | ItemAction.size | ItemAction.EditProps;
        public override ItemAction CanDo => GetItemAction();
        public SolidPenAttribute Pen => D<SolidPenAttribute>(0);
        public Rectangle Rectangle
        {
            get => D<Rectangle>(2);
            set
            {
                SetD(2, value);
                ItemSize = value.Size;
            }
        }
        protected override void DrawContent(Graphics g, Rectangle r)
        {
            using (Brush b = (D<BrushAttribute>(1) ?? new BrushAttribute(Color.SteelBlue)).SolidBrush)
                g.FillRectangle(b, r);
            using (Pen p = (Pen ?? new SolidPenAttribute()).SolidPen)
                g.DrawRectangle(p, r);
        }
    }
    public class DynamicImage : DynamicGraphic
    {
        protected DynamicImage(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.ImageView)
        {
        }
        public static DynamicImage CreateNew(string Name, Guid ID, Point Origin) => new DynamicImage(Name, ID, Origin);
        public ImageData ImageData { get; set; }
        protected override void DrawContent(Graphics g, Rectangle r)
        {
            if (ImageData?.Data == null || ImageData.Data.Length == 0)
            {
                base.DrawContent(g, r);
                g.DrawRectangle(Pens.Gray, r);
                return;
            }
            using (MemoryStream ms = new MemoryStream(ImageData.Data))
            using (Image img = Image.FromStream(ms))
                g.DrawImage(img, r);
        }
    }
    public class DynamicSymbol : DynamicGraphic
    {
        private StaticSymbol _First;
        protected DynamicSymbol(string Name, Guid ID, Point Origin, DynamicType Type) : base(Name, ID, Origin, Type)
        {
        }
        public static DynamicSymbol CreateNew(string Name, Guid ID, Point Origin, StaticSymbol Symbol) => new DynamicSymbol(Name, ID, Origin, DynamicType.Symbol) { First = Symbol };
        public Guid[] SymbolID { get; set; } = new Guid[8];
        public StaticSymbol First
        {
            get => _First;
            set
            {
                _First = value;
                // The look follows the first symbol: derived data, not an attribute change the designer may refuse.
                if (value?.Graphic != null)
                {
                    SetValue(AttrID.Graphic, value.Graphic.Clone());
                    if (value.Graphic.Length > 0)
                        SetAttribute(AttrID.Item_Size, value.Graphic.ItemSize);
                }
            }
        }
        public Guid[] UsedSymbols() => new[] { _First?.ID ?? Guid.Empty }.Concat(SymbolID ?? new Guid[0]).Where(i => i != Guid.Empty).Distinct().ToArray();
        public override void StaticSymbolUpdate(StaticSymbol Updated)
        {
            if (Updated != null && _First != null && Updated.ID == _First.ID)
                First = Updated;
        }
    }
    public class DynamicSlideIn : DynamicSymbol
    {
        protected DynamicSlideIn(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.SlideIn)
        {
        }
        public static new DynamicSlideIn CreateNew(string Name, Guid ID, Point Origin, StaticSymbol Symbol) => new DynamicSlideIn(Name, ID, Origin) { First = Symbol };
    }
}
