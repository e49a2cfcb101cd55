// Stand-in for the studio's picture model: the project's list of static symbols and the manager contract around it.
using System;
using GALVONIX.ProjectData.BusinessObjects.ColorGradient;
namespace GALVONIX.DesignerModel
{
    public class StaticSymbolList : ItemList<StaticSymbol>
    {
        public static StaticSymbolList CreateInstance() => new StaticSymbolList();
        public StaticSymbol FromGraphic(Guid ID) => _List.Find(x => x.Graphic?.ID == ID) ?? this[ID];
        public void RebuildImages()
        {
            foreach (StaticSymbol symbol in _List)
                symbol.RefreshImage();
            OnPropertyChanged("Images");
        }
    }
    public interface IStaticSymbolManager
    {
        void UpdateDynTypes();
        void GradientUpdate(IColorGradient item);
    }
}
