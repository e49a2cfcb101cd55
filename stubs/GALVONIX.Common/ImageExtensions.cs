// Stand-in for the studio's image helpers: turns an image into an icon.
using System.Drawing;
namespace GALVONIX.Common.Utilities
{
    public static class ImageExtensions
    {
        public static Icon ConvertToIcon(this Image image)
        {
            using (var bmp = new Bitmap(image))
                return (Icon)Icon.FromHandle(bmp.GetHicon()).Clone();
        }
    }
}
