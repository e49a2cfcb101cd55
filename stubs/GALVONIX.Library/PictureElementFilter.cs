// Stand-in for the studio's selection filter that limits a selection to one kind of picture element.
using GALVONIX.Controls.Dialogs.Selection;

namespace GALVONIX.Library.UILogicLayer.Helper
{
    public class PictureElementFilter : Filter
    {
        public GALVONIX.PictureDesign.BusinessObjects.PictureElement.eTypes ElementType { get; set; }
    }
}
