// Stand-in for the studio's picture model: a panel item (a filled, framed area) placed on the static layer.
using System;
using System.Drawing;
namespace GALVONIX.DesignerModel
{
    public class Panel : DynamicGraphic
    {
        protected Panel(string name, Guid id, Point origin, Size size) : base(name, id, origin, DynamicType.Panel)
        {
            SetValue(AttrID.Item_Size, size);
        }
        public static Panel CreateNew(string Name, Guid ID, Point Origin, Size Size) => new Panel(Name, ID, Origin, Size);
        public static new ItemAction GetItemAction() => ItemAction.Movement | ItemAction.size | ItemAction.EditProps;
        public override ItemAction CanDo => GetItemAction();
        public override void Draw(Graphics g)
        {
            Rectangle r = Bounds;
            using (Brush b = new SolidBrush(Color.FromArgb(Math.Max(0, Math.Min(255, Opacity * 255 / 100)), SystemColors.Control)))
                g.FillRectangle(b, r);
            g.DrawRectangle(SystemPens.ControlDark, r);
        }
    }
}
