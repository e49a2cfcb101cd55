// Stand-in for the studio's shared colours.
using System.Drawing;
namespace GALVONIX.Ressources
{
    public static class GlobalColors
    {
        public static Color SelectionColor => SystemColors.Highlight;
    }
}
