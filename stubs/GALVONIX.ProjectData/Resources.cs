// Stand-in for the studio's fixed IDs of project-data objects.
using System;
namespace GALVONIX.ProjectData.BusinessObjects.Resources
{
    public static class DefaultIDs
    {
        public static readonly Guid NoColorGradient = new Guid("00000001-0000-0000-0012-000000000000");
        public static readonly Guid DefaultBitmap = new Guid("00000001-0000-0000-0013-000000000000");
        public static readonly Guid SystemRootGroup = new Guid("00000001-0000-0000-0011-100000000000");
        public static readonly Guid UserRootGroup = new Guid("00000001-0000-0000-0011-200000000000");
    }
}
