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
        public static ButtonKey CreateNew(string Name, Guid ID, Point Origin) => new ButtonKey(Name, ID, Origin) { Text = CreateBaseText("Button", true) };
        public static ButtonKey CreateNew(string Name, Guid ID, Point Origin, StaticText Text) => new ButtonKey(Name, ID, Origin) { Text = Text };
    }
}
