// Stand-in for the studio's picture model: the image and ID of a bitmap used by an item or a picture background.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
namespace GALVONIX.DesignerModel
{
    public class ImageData
    {
        public ImageData()
        {
            IsEmpty = true;
        }
        public ImageData(Image data, Guid id, bool isVector)
        {
            Picture = data;
            ID = id;
            IsVector = isVector;
        }
        public Image Picture { get; set; }
        public byte[] Data
        {
            get
            {
                if (Picture == null)
                    return null;
                using (MemoryStream ms = new MemoryStream())
                {
                    Picture.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
        }
        public Guid ID { get; set; }
        public bool IsVector { get; set; }
        public bool IsEmpty { get; set; }
    }
}
