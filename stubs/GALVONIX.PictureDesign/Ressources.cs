// Stand-in for the studio's fixed IDs of picture business objects.
using System;
namespace GALVONIX.PictureDesign.BusinessObjects.Ressources
{
    public static class DefaultIDs
    {
        public static readonly Guid Type_DefLayoutVariant = new Guid("6a1d1f0e-3c55-4a52-9a55-1b0c2c6f0a01");
        public static readonly Guid Instance_PreviewPictureView = new Guid("6a1d1f0e-3c55-4a52-9a55-1b0c2c6f0a02");
    }
}
