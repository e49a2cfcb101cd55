// Stand-in for the studio's picture model: a dynamic type made of sub items (a structure type).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALVONIX.GraphicEngine;
namespace GALVONIX.DesignerModel
{
    public class DynamicFlatStruct : DynamicGraphic
    {
        protected List<PictureItem> _SubItems = new List<PictureItem>();
        public DynamicFlatStruct(string Name, Guid ID, Point Origin, DynamicType Type) : base(Name, ID, Origin, Type)
        {
        }
        public ChangedPropertyInfo ChangedInfo { get; set; }
        public override bool IsCollection => true;
        public override ReadOnlyCollection<PictureItem> SubItems => _SubItems.AsReadOnly();
        public override bool TypeUsed(DynamicGraphic Type) => base.TypeUsed(Type) || _SubItems.Exists(i => i is DynamicGraphic d && d.TypeUsed(Type));
        public override void TypeUpdate(DynamicGraphic Type)
        {
            foreach (PictureItem item in _SubItems)
                if (item is DynamicGraphic d && d.TypeUsed(Type))
                    d.TypeUpdate(Type);
            RefreshItem();
        }
        public override void StaticSymbolUpdate(StaticSymbol Updated) => _SubItems.ForEach(i => (i as DynamicGraphic)?.StaticSymbolUpdate(Updated));
        public override PictureItem Clone()
        {
            DynamicFlatStruct c = (DynamicFlatStruct)base.Clone();
            c._SubItems = _SubItems.ConvertAll(i => i.Clone());
            return c;
        }
        // The sub items lie in the structure's own coordinates: they are drawn under its placing matrix.
        public override void Draw(Graphics g)
        {
            GraphicsState state = g.Save();
            using (Matrix m = ItemTranslation())
                g.Combine(m);
            _SubItems.ForEach(i => i.Draw(g));
            g.Restore(state);
        }
    }
}
