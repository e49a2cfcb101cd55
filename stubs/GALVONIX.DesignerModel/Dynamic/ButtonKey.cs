// Stand-in for the studio's picture model: the button key control and how it draws its bitmap.
using System;
using System.Drawing;
using GALVONIX.DesignerModel.DynControl;
namespace GALVONIX.DesignerModel.ButtonKey
{
    public enum BitmapDraw
    {
        Fill, Tile, Original
    }
    public class ButtonKeyBase : DynamicBaseButton
    {
        public static Color HiColor = Color.White;
        public static Color LoColor = Color.Gray;
        protected ButtonKeyBase(string Name, Guid ID, Point Origin, DynamicType Type) : base(Name, ID, Origin, Type, 64)
        {
            SetD(0, ItemSize);
        }
        protected override int SizeIndex => 0;
    }
    public class ButtonKey : ButtonKeyBase
    {
        protected ButtonKey(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.ButtonKey)
        {
            SetD(4, new ImageData());
        }
        public static ButtonKey CreateNew(string Name, Guid ID, Point Origin) => CreateNew(Name, ID, Origin, CreateBaseText("Button", true));
        // The caption's text item gives the button's first text (slot 1); the second text (slot 2) starts empty.
        public static ButtonKey CreateNew(string Name, Guid ID, Point Origin, StaticText Text)
        {
            ButtonKey k = new ButtonKey(Name, ID, Origin) { Text = Text };
            if (Text?.Graphic != null && Text.Graphic.Length > 0 && Text.Graphic[0] is GraphicEngine.GDIPTextItem t)
            {
                GraphicEngine.RectTextItem r = new GraphicEngine.RectTextItem(t.Font, t.Brush, new Rectangle(Point.Empty, k.ItemSize), t.TextAlign, t.LineAlign, true);
                r.AllText(t.Text);
                k.SetD(1, r.Clone());
                r.AllText("");
                k.SetD(2, r.Clone());
            }
            return k;
        }
    }
}
