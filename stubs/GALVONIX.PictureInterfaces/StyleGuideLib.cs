// Stand-in for the studio's style guide helpers: a readable contrast colour for a colour.
using System.Drawing;
namespace GALVONIX.PictureInterfaces
{
    public static class StyleGuideLib
    {
        public static Color ContrastColor(Color color) => (color.R * 299 + color.G * 587 + color.B * 114) / 1000 >= 128 ? Color.Black : Color.White;
    }
}
