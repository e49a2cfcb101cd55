// Stand-in for the host frame's global settings: the folder where plug-ins keep their settings files.
namespace GALVONIX.Designer.Common.Component
{
    public static class Frame
    {
        public static string SettingsPath { get; set; } = System.IO.Path.GetTempPath();
    }
}
