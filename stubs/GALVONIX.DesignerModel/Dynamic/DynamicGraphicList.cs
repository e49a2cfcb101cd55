// Stand-in for the studio's picture model: the list of dynamic types kept by ID and by name.
namespace GALVONIX.DesignerModel
{
    public class DynamicGraphicList : ItemList<DynamicGraphic>
    {
        public static DynamicGraphicList CreateInstance() => new DynamicGraphicList();
        public void RebuildImages()
        {
            foreach (DynamicGraphic item in ToArray())
                item.RefreshItem();
            OnPropertyChanged("Images");
        }
        public void StaticSymbolUpdate(StaticSymbol Updated)
        {
            foreach (DynamicGraphic item in ToArray())
                item.StaticSymbolUpdate(Updated);
        }
    }
}
