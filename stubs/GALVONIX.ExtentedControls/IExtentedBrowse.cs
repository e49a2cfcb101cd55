// Stand-in for the studio's extended controls: a browse bar whose views are list views found by key.
using Infragistics.Win.UltraWinListView;
namespace GALVONIX.ExtentedControls
{
    public interface IExtentedBrowse
    {
        IExtentedBrowseItem GetItem(string key);
    }
    public interface IExtentedBrowseItem
    {
        UltraListView List { get; }
    }
}
