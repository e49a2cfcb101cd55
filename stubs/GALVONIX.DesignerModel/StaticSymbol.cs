// Stand-in for the studio's picture model: a static symbol, a named drawn graphic placed in a picture.
using System;
using System.Drawing;
using GALVONIX.GraphicEngine;
namespace GALVONIX.DesignerModel
{
    public class StaticSymbol : PictureItem
    {
        public StaticSymbol()
        {
        }
        protected StaticSymbol(string name, Guid id, Point origin) : base(name, id, origin)
        {
        }
        public static StaticSymbol CreateNew(string Name, Guid ID, Point Origin) => new StaticSymbol(Name, ID, Origin);
        public static StaticSymbol Default()
        {
            VisuSymbolEx graphic = new VisuSymbolEx();
            graphic.Add(new RectangleItem(new SolidPenAttribute(), new BrushAttribute(), Point.Empty, new Size(20, 20)));
            StaticSymbol symbol = CreateNew("DefaultSymbol", Guid.Empty, Point.Empty);
            symbol.Graphic = graphic;
            return symbol;
        }
        public StaticSymbol CreateClone()
        {
            StaticSymbol clone = (StaticSymbol)Clone();
            clone.ID = Guid.NewGuid();
            return clone;
        }
        public void RefreshImage() => RefreshItem();
    }
}
