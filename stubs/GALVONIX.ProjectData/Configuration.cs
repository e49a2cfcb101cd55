// Stand-in for the studio's project configuration: folders of configuration nodes kept in memory.
using System.Collections.Generic;
namespace GALVONIX.ProjectData.BusinessObjects
{
    public class ConfigFolder
    {
        private readonly Dictionary<int, object> _Children = new Dictionary<int, object>();
        public object GetChildbyEnum(int node)
        {
            _Children.TryGetValue(node, out object child);
            return child;
        }
        public void SetChild(int node, object value) => _Children[node] = value;
    }
    public class ProjectConfiguration
    {
        private readonly Dictionary<int, ConfigFolder> _Folders = new Dictionary<int, ConfigFolder>();
        public ConfigFolder GetFolderbyEnum(int folder)
        {
            if (!_Folders.TryGetValue(folder, out ConfigFolder f))
                _Folders[folder] = f = new ConfigFolder();
            return f;
        }
    }
}
namespace GALVONIX.ProjectData.BusinessObjects.Portals
{
    public class ProjectConfigPortal : GALVONIX.Common.BusinessObjects.Portal.PortalBase
    {
        private readonly ProjectConfiguration _Configuration = new ProjectConfiguration();
        public ProjectConfiguration Get() => _Configuration;
    }
}
