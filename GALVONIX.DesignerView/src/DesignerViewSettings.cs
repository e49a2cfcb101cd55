/*
 * Keeps the designer's view settings in one XML file, named after the assembly, inside the given
 * directory. The file is loaded on construction and written back by SaveConfiguration. A missing
 * file yields an empty document with a DesignerViewSettings root, and load and save errors are
 * logged, not thrown.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;

namespace GALVONIX.DesignerView
{
  internal class DesignerViewSettings
  {
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    private string _SettingsPath;
    private XmlDocument _Doc;

    public DesignerViewSettings(string SettingsDir)
    {
      // Example: directory C:\S gives C:\S\ followed by the assembly name and .xml; a directory
      // ending in a backslash gives a doubled separator.
      _SettingsPath = SettingsDir + @"\" + Assembly.GetAssembly(typeof(DesignerViewSettings)).GetName().Name + ".xml";

      loadConfiguration();
    }

    private void loadConfiguration()
    {
      // check if settings file exists
      if (File.Exists(_SettingsPath))
      {
        // retrieved previousely saved configuration settings
        try
        {
          XmlDocument doc = new XmlDocument();
          doc.XmlResolver = null;
          // Assigned before Load, so Configuration is non-null even when loading fails.
          _Doc = doc;
          _Doc.Load(_SettingsPath);
        }
        catch (Exception e)
        {
          log.Error("failed to load designer settings", e);
        }
      }
      else
      {
      // create new settings
        try
        {
          XmlDocument doc = new XmlDocument();
 
          XmlNode root = doc.CreateNode(XmlNodeType.Element, typeof(DesignerViewSettings).Name, null);
          doc.AppendChild(root);

          _Doc = doc;
        }
        catch (Exception e)
        {
          log.Error("failed to create designer settings", e);
        }
      }
     }

    public XmlDocument Configuration
    {
      get
      {
        return _Doc;
      }
    }

    public void SaveConfiguration()
    {
      try
      {
        _Doc.Save(_SettingsPath);
      }
      catch (Exception e)
      {
        log.Error("failed to save designer settings", e);
      }
    }
  }
}
