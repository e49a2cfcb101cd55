// Stand-in for the studio's picture model: a static symbol whose graphic is a text.
using System;
using System.Drawing;
namespace GALVONIX.DesignerModel
{
    public class StaticText : StaticSymbol
    {
        protected StaticText(string name, Guid id, Point origin) : base(name, id, origin)
        {
        }
        public static new StaticText CreateNew(string Name, Guid ID, Point Origin) => new StaticText(Name, ID, Origin);
    }
}
