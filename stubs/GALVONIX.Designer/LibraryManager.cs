// Stand-in for the host frame's library access: the open project, the open library and the settings folder.
using GALVONIX.Common.BusinessObjects.Dialog;

namespace GALVONIX.Designer.Common.Library
{
    public class LibraryManager
    {
        public static LibraryManager Instance { get; } = new LibraryManager();

        public IComponent Component { get; set; }
        public IProjectData PrjData { get; set; }
        public IProjectData LibData { get; set; }
        public string SettingsPath { get; set; } = System.IO.Path.GetTempPath();
        public bool LibIsOpen => LibData != null;
    }
}
