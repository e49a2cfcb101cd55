// Stand-in for the studio's picture model: the editable view of one picture item (geometry, layer, pen, graphic) and the picture checks.
using System.Drawing;
using GALVONIX.GraphicEngine;
namespace GALVONIX.DesignerModel
{
    public interface ISymbol
    {
        Point Origin { get; set; }
        float ScalingX { get; set; }
        float ScalingY { get; set; }
        float Rotation { get; set; }
        Size ItemSize { get; set; }
        int Layer { get; set; }
        int CornerSize { get; set; }
        int PenWidth { get; set; }
        VisuSymbolEx Graphic { get; }
        Image Image { get; }
        PictureItem.ItemAction CanDo { get; }
    }
    public static class ItemCans
    {
        public const PictureItem.ItemAction CAN_PLACE = PictureItem.ItemAction.Movement;
        public const PictureItem.ItemAction CAN_SCALE = PictureItem.ItemAction.Scaling;
        public const PictureItem.ItemAction CAN_ROTATE = PictureItem.ItemAction.Rotate;
    }
    public interface ICheckPicture
    {
        bool CheckPictureType(PictureTypes newtype);
        bool CheckSize(Size NewSize);
        bool CheckOrigin(Point Pos);
        bool CheckNumber(int NewNumber);
        bool CheckName(string NewName);
    }
}
