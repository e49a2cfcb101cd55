// Stand-in for the studio's UI logic contracts: the layout variant selection dialog of a picture.
using GALVONIX.Controls.Dialogs.Selection;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
namespace GALVONIX.PictureDesign.UILogicLayer.Interface
{
    public interface ILayoutDialog : ISelectionDialog
    {
        IPictureView Parent { get; set; }
    }
}
