namespace GALVONIX.DesignerView.PluginForm.ToolExplorerControl {
   using System;
   using System.Collections.Generic;
   using System.Xml;

   using Infragistics.Win.UltraWinListView;
   using Infragistics.Win;

   using GALVONIX.Ressources;
   using GALVONIX.Controls.Grid;
   using GALVONIX.ExtentedControls;

   // This class provides a configuration approach for explorer controls
   internal class ExplorerConfig {
      // -----------------------
      // Constants ---- XML Names
      // -----------------------
      private const string XPathQueryBase = "bar[@name=\"{0}\"]";
      private const string BarTag = "bar";
      private const string ListViewTag = "listview";
      private const string XPathQueryView = "listview[@name=\"{0}\"]";
      private const string SettingsTag = "settings";
      private const string NameAttribute = "name";
      private const string ShowGroupAttribute = "showgroup";
      private const string ViewAttribute = "view";
      private const string SortingAttribute = "sorting";
      private const string ColumnKeyAttribute = "columnkey";

      /////////////////////////////////////////////////////////////////////////
      // For each view of the explorer, we have an entry, with a sub-entry
      // <listview name="name">
      //    <settings showgroup="int" view="int" sorting="int" columnkey="string" />
      // </listview>
      /////////////////////////////////////////////////////////////////////////

      // -----------------------
      // Functions
      // -----------------------   
      public static void SetConfiguration(XmlDocument Configuration, string ExplorerName, string[] ViewKeys, IExtentedBrowse extentedListBar) {
         // we want to retrieve the root for this bar, base on the name of the bar
         XmlNodeList lst = Configuration.DocumentElement.SelectNodes(string.Format(XPathQueryBase, ExplorerName));

         // if we didn't find the associated bar entry, set default configuration
         if (lst.Count == 0) {
            // No entry for this explorer name, so every listed view gets the default layout.
            for (int i = 0; i < ViewKeys.Length; ++i) {
               UltraListView listView = extentedListBar.GetItem(ViewKeys[i]).List;
               SetListViewDefault(listView);
            }
            return;
         }
         // get the first node of the matching query, i.e. the only node, should be the bar entry
         XmlElement currentbar = lst[0] as XmlElement;

         // for each configuration entry
         for (int i = 0; i < ViewKeys.Length; ++i) {
            UltraListView listView = extentedListBar.GetItem(ViewKeys[i]).List;
            // Each view is looked up by its key under this bar; a missing view falls back to
            // defaults inside SetListViewConfig.
            SetListViewConfig(ViewKeys[i], listView, currentbar);
         }
      }

      // this function should set the listview configuration
      // based on the provided current treebar XmlElement
      private static void SetListViewConfig(string ViewKey, UltraListView listView, XmlElement bar) {
         // find the listview node, a listview node has one element, the settings
         XmlNodeList lst = bar.SelectNodes(string.Format(XPathQueryView, ViewKey));

         // if we can't find a node, default the listview
         // this may result in a configuration being overwritten
         // on exit.
         if (lst.Count == 0) {
            SetListViewDefault(listView);
            return;
         }

         // get the listview
         XmlElement currentview = lst[0] as XmlElement;

         // get its valid settings node
         XmlElement settings = currentview.ChildNodes[0] as XmlElement;

         // First, retrieve the ListView style, and see if we can convert it to a listview style
         // we need to stick to Int32 to reference the configuration file, since we may have custom style
         int style;
         // The view style is stored as an int so unparsable or empty values leave the current
         // style unchanged.
         if (int.TryParse(settings.Attributes[ViewAttribute].Value, out style)) {
            listView.View = (UltraListViewStyle)style;
         }

         // An empty sorting attribute, written when no column was sorted, fails to parse and
         // leaves sorting untouched.
         if (int.TryParse(settings.Attributes[SortingAttribute].Value, out style)) {
            string columnkey = settings.Attributes[ColumnKeyAttribute].Value;

            List<UltraListViewColumnBase> columns = MakeColumnList(listView);

            // update sorting on the column matching the saved key
            foreach (UltraListViewColumnBase ulvc in columns) {
               // Only the first column whose key matches gets the saved sort; an unknown key
               // changes nothing.
               if (ulvc.Key == columnkey) {
                  ulvc.Sorting = (Sorting)style;
                  break;
               }
            }
         }

         // Here, since we did not do the int->group thing, we simply need to know if it
         // is different that zero.
         if (listView.Groups != null) {

            // if we can change the style of the show group
            if (int.TryParse(settings.Attributes[ShowGroupAttribute].Value, out style)) {
               // select the expected show group behavor
               listView.ShowGroups = (style == 0) ? false : true;
            }
         }
      }

      // set a listview with a default configuration
      // this allows enforcing certain propertis.
      private static void SetListViewDefault(UltraListView list) {
         // Defaults: details view, ascending by name column, groups shown when the list has
         // groups.
         list.View = UltraListViewStyle.Details;
         list.MainColumn.Sorting = Sorting.Ascending;
         if (list.Groups != null) {
            list.ShowGroups = true;
         }
      }

      // this function should set the configuration for an xml file
      // based on the current state of a set of treebars
      public static void GetConfiguration(XmlDocument Configuration, string ExplorerName, string[] ViewKeys, IExtentedBrowse extentedListBar) {
         // see if this bar already has an entry
         XmlNodeList lst = Configuration.DocumentElement.SelectNodes(string.Format(XPathQueryBase, ExplorerName));

         // this bar entry doesn't exist, build it, and return
         if (lst.Count == 0) {
            // First save for this explorer builds the whole subtree: bar, then one listview with
            // one settings child per view key.
            XmlElement currentBar = Configuration.CreateElement(BarTag);
            XmlAttribute attr = Configuration.CreateAttribute(NameAttribute);
            attr.Value = ExplorerName;
            currentBar.Attributes.Append(attr);

            for (int i = 0; i < ViewKeys.Length; ++i) {
               XmlElement listview = CreateListViewTag(Configuration, ViewKeys[i]);
               XmlElement settings = CreateSettingsTag(Configuration, ViewKeys[i], extentedListBar);

               listview.AppendChild(settings);
               currentBar.AppendChild(listview);
            }
            // The new bar is added to the document root; writing the document to disk is left to
            // the caller.
            Configuration.DocumentElement.AppendChild(currentBar);
            return;
         }

         // the bar exists, this is an updated configuration
         // get the node that represents the bar (should only be 1)
         XmlElement currentview = lst[0] as XmlElement;

         for (int i = 0; i < ViewKeys.Length; ++i) {
            lst = currentview.SelectNodes(string.Format(XPathQueryView, ViewKeys[i]));

            // we need to add entries
            if (lst.Count == 0) {
               XmlElement listview = CreateListViewTag(Configuration, ViewKeys[i]);
               XmlElement settings = CreateSettingsTag(Configuration, ViewKeys[i], extentedListBar);

               listview.AppendChild(settings);
               currentview.AppendChild(listview);
            } else {
               // An existing entry is updated in place, assuming its first child is the settings
               // element with all four attributes present.
               XmlElement tabpage = lst[0] as XmlElement;
               XmlElement settings = tabpage.ChildNodes[0] as XmlElement;
               UltraListView listView = extentedListBar.GetItem(ViewKeys[i]).List;
               string columnKey;
               string sorting;
               GetListViewSorting(listView, out columnKey, out sorting);
               // Overwrites all four attributes with the list's current state.
               SettingsAttribute(settings, listView, columnKey, sorting);
            }
         }
      }
      private static XmlElement CreateListViewTag(XmlDocument Configuration, string ViewKey) {
         // we don't have the data in file yet, make a blank xml setting
         XmlElement listview = Configuration.CreateElement(ListViewTag);
         XmlAttribute attr = Configuration.CreateAttribute(NameAttribute);
         attr.Value = ViewKey;
         listview.Attributes.Append(attr);
         return listview;
      }
      private static XmlElement CreateSettingsTag(XmlDocument Configuration, string ViewKey, IExtentedBrowse extentedListBar) {
         // All four attributes are created empty first because SettingsAttribute only assigns
         // values and expects them to exist.
         XmlElement settings = Configuration.CreateElement(SettingsTag);
         UltraListView listView = extentedListBar.GetItem(ViewKey).List;
         XmlAttribute attr = Configuration.CreateAttribute(ShowGroupAttribute);
         settings.Attributes.Append(attr);

         attr = Configuration.CreateAttribute(ViewAttribute);
         settings.Attributes.Append(attr);

         attr = Configuration.CreateAttribute(SortingAttribute);
         settings.Attributes.Append(attr);

         attr = Configuration.CreateAttribute(ColumnKeyAttribute);
         settings.Attributes.Append(attr);
         string columnKey;
         string sorting;
         GetListViewSorting(listView, out columnKey, out sorting);

         SettingsAttribute(settings, listView, columnKey, sorting);
         return settings;
      }
      /// <summary>
      /// Both outputs stay empty when no column is sorted; the loader then skips sorting.
      /// </summary>
      private static void GetListViewSorting(UltraListView listView, out string key, out string sorting) {
         key = "";
         sorting = "";
         List<UltraListViewColumnBase> columns = MakeColumnList(listView);

         // next, we need to know what is sorted
         foreach (UltraListViewColumnBase ulvc in columns) {
            // Only the first sorted column in MakeColumnList order is recorded, main column first.
            if (ulvc.Sorting != Sorting.None) {
               sorting = ((int)ulvc.Sorting).ToString();
               key = ulvc.Key;
               break;
            }
         }
      }

      /// <summary>
      /// Main column first, then subitem columns in collection order; save and load both depend on
      /// this order.
      /// </summary>
      internal static List<UltraListViewColumnBase> MakeColumnList(UltraListView listView) {
         List<UltraListViewColumnBase> columns = new List<UltraListViewColumnBase>();

         columns.Add(listView.MainColumn);
         foreach (UltraListViewColumnBase column in listView.SubItemColumns) {
            columns.Add(column);
         }

         return columns;
      }
      private static void SettingsAttribute(XmlElement settings, UltraListView listView, string key, string sorting) {

         // Stored as "1" or "0"; loading treats any nonzero number as true.
         settings.Attributes[ShowGroupAttribute].Value = listView.ShowGroups ? "1" : "0";
         settings.Attributes[ViewAttribute].Value = ((int)listView.View).ToString();
         settings.Attributes[SortingAttribute].Value = sorting;
         settings.Attributes[ColumnKeyAttribute].Value = key;
      }

      // this structure contains the data required to save
      // a listview, it flattens the structure. Its mostly
      // an optmiziation for iterating large lists
      public struct ExplorerData {
         // listview settings
         UltraListViewStyle View;
         /// <summary>
         /// Defaults to the main column when no column is sorted, so SetData always has a column to
         /// assign.
         /// </summary>
         UltraListViewColumnBase SortColumn;
         Sorting Sorting;
         bool ShowGroups;

         UltraListView ListView;

         // generate some minimal amount of data based on the prssent
         // state of the listview
         public ExplorerData(UltraListView listView) {
            ListView = listView;
            // save the style, while we can
            View = listView.View;

            // save the state of the groups if we can
            ShowGroups = listView.ShowGroups;

            // check all columns for sorting 
            List<UltraListViewColumnBase> columns = ExplorerConfig.MakeColumnList(listView);

            // Struct fields must all be assigned before the constructor returns, so defaults are
            // set before the loop that may return early.
            Sorting = Sorting.None;
            SortColumn = listView.MainColumn;
            foreach (UltraListViewColumnBase ulvc in columns) {
               if (ulvc.Sorting != Sorting.None) {
                  SortColumn = ulvc;
                  Sorting = ulvc.Sorting;
                  return;
               }
            }
         }

         // this function should return the optimized UPDATE, based
         // on the current state of a listview, with an empty list
         public static ExplorerData OptimizedUpdate(UltraListView listView) {
            ExplorerData e = new ExplorerData(listView);

            // Grouping and sorting are switched off so bulk changes to the list are not regrouped
            // or resorted on every item; SetData restores them.
            listView.ShowGroups = false;

            // destroy all memory of sorting
            e.SortColumn.Sorting = Sorting.None;

            return e;
         }

         // this function should set the explorer configuration
         // from the saved state. Has the advantage of having not
         // generated any data at load, so less GC effect
         public void SetData() {
            ListView.View = View;
            ListView.ShowGroups = ShowGroups;
            // Restores the saved sort, Sorting.None when nothing was sorted, onto the remembered
            // column.
            SortColumn.Sorting = Sorting;
         }
      }
   }
}
