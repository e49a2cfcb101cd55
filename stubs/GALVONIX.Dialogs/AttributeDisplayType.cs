// Stand-in for the studio's picture dialog contracts: how the attribute grid shows its items.
namespace GALVONIX.Dialogs.PictureInterfaces.Instance
{
    public enum AttributeDisplayType
    {
        TreeView, Grid, Controlled
    }
}
