/*
 * Stores the toolbox filter state, made of the checked dynamic types, a filter text and a template
 * flag, and round-trips it through an XML file with XmlSerializer. Save writes the whole object
 * and overwrites any existing file. Load returns null when the file is missing or cannot be
 * deserialized. Neither method throws; failures are only logged at error level, so callers must
 * fall back to defaults on null.
 */
namespace GALVONIX.DesignerView.PluginForm.ToolExplorerControl {
   using System;
   using System.Xml.Serialization;
   using System.Collections.Generic;
   using System.Windows.Forms;
   using System.IO;
   using System.Reflection;

   using static GALVONIX.DesignerModel.DynamicGraphic;
   using log4net;


   // -------------------
   // Settings for Toolbox
   // -------------------
   public class ElementListBarConfig {
      private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

      public ElementListBarConfig() {
         // Gives a freshly built or deserialized config a non-null list, so code that reads
         // FilterCheckItems does not have to test for null.
         FilterCheckItems = new List<DynamicType>();
      }

      public List<DynamicType> FilterCheckItems { get; set; }

      public string FilterText { get; set; }

      public bool FilterTemplate { get; set; }

      public void Save(string path) {
         FileStream stream = null;
         try {
            XmlSerializer sw = new XmlSerializer(typeof(ElementListBarConfig));
            // FileMode.Create truncates an existing file, so each save fully replaces the previous
            // settings.
            stream = new FileStream(path, FileMode.Create);
            sw.Serialize(stream, this);
         } catch (Exception ex) {
            if (log.IsErrorEnabled) {
               log.Error("Error saving toolbox settings", ex);
            }
         } finally {
            if (stream != null) {
               stream.Close();
            }
         }
      }

      public static ElementListBarConfig Load(string path) {
         if (File.Exists(path)) {
            FileStream stream = null;
            try {
               XmlSerializer sw = new XmlSerializer(typeof(ElementListBarConfig));
               stream = new FileStream(path, FileMode.Open, FileAccess.Read);
               // The "as" cast yields null if the XML root deserializes to some other type, which
               // callers see the same way as a missing file.
               return sw.Deserialize(stream) as ElementListBarConfig;
            } catch (Exception ex) {
               if (log.IsErrorEnabled) {
                  log.Error("Error loading toolbox settings", ex);
               }
               // A corrupt or unreadable file is logged and reported as null, the same result as a
               // missing file.
               return null;
            } finally {
               if (stream != null) {
                  stream.Close();
               }
            }
         }
         return null;
      }
   }
}
