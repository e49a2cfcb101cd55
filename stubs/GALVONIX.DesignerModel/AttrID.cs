// Stand-in for the studio's picture model: the numbers of the attributes every item carries.
namespace GALVONIX.DesignerModel
{
    public static class AttrID
    {
        public const int Name = 0;
        public const int Layer = 1;
        public const int Grafic_Position = 2;
        public const int Grafic_Scale = 3;
        public const int Grafic_Rotation = 4;
        public const int Item_Size = 5;
        public const int Opacity = 6;
        public const int Graphic = 11;
        public const int UseAsTemplate = 13;
    }
    public static class TypeAttributes
    {
        public const int ATTRIB_NAME = AttrID.Name;
    }
    public enum eVisualItemAttribute
    {
        eName = AttrID.Name,
        eOrigin = AttrID.Grafic_Position,
        eScaling = AttrID.Grafic_Scale,
        eRotation = AttrID.Grafic_Rotation,
        eGraphicObject = AttrID.Graphic
    }
}
