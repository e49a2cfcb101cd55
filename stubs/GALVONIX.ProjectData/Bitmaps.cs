// Stand-in for the studio's project bitmaps: images kept in memory by ID, their changes announced.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.ProjectData.BusinessObjects.Resources;
namespace GALVONIX.ProjectData.BusinessObjects.Bitmaps
{
    public enum eImageType
    {
        Bitmap, Icone, Vector, SVG, SVGImage
    }
    public enum BitmapProperty
    {
        NAME, DATA, IMAGETYPE
    }
    public class BitmapEventArgs : EventArgs
    {
        public BitmapEventArgs(int property) { Property = property; }
        public int Property { get; }
    }
    public delegate void BitmapEventHandler(IBitmap item, BitmapEventArgs args);
    public interface IBitmap : IReferenceable
    {
        string Name { get; }
        bool IsDefault { get; }
        Image BitmapData { get; set; }
        Svg.SvgDocument SVGData { get; }
        eImageType ImageType { get; }
        int Width { get; }
        int Height { get; }
        ReferenceObject GetReferenceObject();
    }
    public class ProjectBitmap : PropertyOwnerBase, IBitmap
    {
        public Image BitmapData { get => Get<Image>((int)BitmapProperty.DATA); set => SetProperty((int)BitmapProperty.DATA, value); }
        public Svg.SvgDocument SVGData { get; set; }
        public eImageType ImageType { get => Get((int)BitmapProperty.IMAGETYPE, eImageType.Bitmap); set => SetProperty((int)BitmapProperty.IMAGETYPE, value); }
        public int Width => BitmapData?.Width ?? 0;
        public int Height => BitmapData?.Height ?? 0;
    }
    public class BitmapPortal : GALVONIX.Common.BusinessObjects.Portal.PortalBase
    {
        public BitmapPortal()
        {
            Add(new ProjectBitmap { ID = DefaultIDs.DefaultBitmap, Name = "Default", IsDefault = true, BitmapData = new Bitmap(16, 16) });
        }
        public event BitmapEventHandler OnChangedBitmapProperty;
        public override void Add(IStateBase item)
        {
            base.Add(item);
            if (item is ProjectBitmap b)
                b.AfterPropertyChanged += (s, e) => OnChangedBitmapProperty?.Invoke(b, new BitmapEventArgs(e.Property));
        }
        public IBitmap CreateBitmap(Image image, string name)
        {
            return CreateBitmap(image, name, GALVONIX.ProjectData.LogicLayer.ImageTypeHelper.GetImageType(image));
        }
        public IBitmap CreateBitmap(Image image, string name, eImageType imageType)
        {
            var b = new ProjectBitmap { Name = name, BitmapData = image, ImageType = imageType };
            Add(b);
            return b;
        }
        public IBitmap Get(Guid id) => GetIStateBase(id) as IBitmap;
        public IBitmap GetDefault() => Get(DefaultIDs.DefaultBitmap);
        public int GetCount() => Items.Values.OfType<IBitmap>().Count();
    }
}
namespace GALVONIX.ProjectData.LogicLayer
{
    public static class ImageTypeHelper
    {
        public static GALVONIX.ProjectData.BusinessObjects.Bitmaps.eImageType GetImageType(Image image)
        {
            if (image is Metafile)
                return GALVONIX.ProjectData.BusinessObjects.Bitmaps.eImageType.Vector;
            return image != null && image.RawFormat.Guid == ImageFormat.Icon.Guid ? GALVONIX.ProjectData.BusinessObjects.Bitmaps.eImageType.Icone : GALVONIX.ProjectData.BusinessObjects.Bitmaps.eImageType.Bitmap;
        }
    }
}
