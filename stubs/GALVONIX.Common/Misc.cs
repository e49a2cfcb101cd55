// Stand-in for the studio's change log switch, exceptions, project information and meta data owners.
using System;
using System.Collections.Generic;
namespace GALVONIX.Common.BusinessObjects.ChangeLog
{
    public class Portal : GALVONIX.Common.BusinessObjects.Interfaces.IPortal
    {
        public static bool EnableLoggging { get; set; } = true;
    }
}
namespace GALVONIX.Common.BusinessObjects.Exceptions
{
    public class GALVONIXException : Exception
    {
        public GALVONIXException(string message) : base(message) { }
        public GALVONIXException(string message, Exception inner) : base(message, inner) { }
    }
}
namespace GALVONIX.Common.BusinessObjects.ProjectInfo
{
    public class ProjectInfoPortal : GALVONIX.Common.BusinessObjects.Portal.PortalBase
    {
        private static readonly HashSet<string> _Features = new HashSet<string>();
        public string ProjectName { get; set; } = "Project";
        public static void SetFeature(Enum feature, bool enabled)
        {
            if (enabled) _Features.Add(feature.ToString()); else _Features.Remove(feature.ToString());
        }
        public static bool HasFeature(Enum feature) => _Features.Contains(feature.ToString());
    }
}
namespace GALVONIX.Common.BusinessObjects.MetaDaten
{
    public interface IMetaDatenOwner : GALVONIX.Common.BusinessObjects.Interfaces.IStateBase
    {
        string Name { get; }
        // The owner's descriptive data: name/value pairs.
        System.Collections.Generic.Dictionary<string, string> MetaDaten { get; }
    }
}
