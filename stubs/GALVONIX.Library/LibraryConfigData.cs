// Stand-in for the studio's library settings, read from the settings folder when present.
using System.IO;
using System.Xml.Serialization;

namespace GALVONIX.Library.UILogicLayer.Config
{
    public class LibraryConfigData
    {
        public const string FileName = "LibraryConfig.xml";

        public bool AllPictureReferences { get; set; }
        public bool AllTagReferences { get; set; }

        public static LibraryConfigData GetConfig(string workingDirectory, string settingsPath)
        {
            string file = Path.Combine(settingsPath ?? workingDirectory ?? string.Empty, FileName);
            if (!File.Exists(file))
                return new LibraryConfigData();
            using (var stream = File.OpenRead(file))
                return (LibraryConfigData)new XmlSerializer(typeof(LibraryConfigData)).Deserialize(stream);
        }
    }
}
