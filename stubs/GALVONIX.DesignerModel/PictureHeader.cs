// Stand-in for the studio's picture model: the header data (name, number, type, size, ID) of a picture.
using System;
using System.Drawing;
namespace GALVONIX.DesignerModel
{
    public class PictureHeader
    {
        public PictureHeader(string name, int number, PictureTypes pictureType, Size size, Guid id)
        {
            Name = name;
            Number = number;
            PictureType = pictureType;
            Size = size;
            ID = id;
        }
        public string Name { get; set; }
        public int Number { get; set; }
        public PictureTypes PictureType { get; set; }
        public Size Size { get; set; }
        public Guid ID { get; set; }
    }
}
