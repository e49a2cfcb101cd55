// Stand-in for the studio's picture attributes: dimensions, background and kind of a stored picture.
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
namespace GALVONIX.PictureDesign.BusinessObjects.Attribute.Picture
{
    public class Dimensions : AttributeBase
    {
        public Dimensions(PropertyOwnerBase owner)
        {
            SizeX = new GenericProperty<long>().Bind(owner, (int)eTypeProps.PropPictWidth);
            SizeY = new GenericProperty<long>().Bind(owner, (int)eTypeProps.PropPictHeight);
            WindowOriginX = new GenericProperty<long>().Bind(owner, (int)eTypeProps.PropPictPosX);
            WindowOriginY = new GenericProperty<long>().Bind(owner, (int)eTypeProps.PropPictPosY);
        }
        public PropertyBase SizeX { get; }
        public PropertyBase SizeY { get; }
        public PropertyBase WindowOriginX { get; }
        public PropertyBase WindowOriginY { get; }
    }
    public class PictureAttributes : AttributeBase
    {
        public PictureAttributes(PropertyOwnerBase owner)
        {
            BackgroundColor = (ColorProperty)new ColorProperty().Bind(owner, (int)eTypeProps.PropClear);
            BackgroundPicture = new GenericProperty<ReferenceObject>().Bind(owner, (int)eTypeProps.PropBackPicture);
        }
        public ColorProperty BackgroundColor { get; }
        public PropertyBase BackgroundPicture { get; }
    }
    public class PictureType : AttributeBase
    {
    }
}
