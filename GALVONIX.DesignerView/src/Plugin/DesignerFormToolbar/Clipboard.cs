using System.Windows.Forms;

namespace GALVONIX.DesignerView.Plugin.DesignerFormToolbar
{
    /// <summary>
    /// The clipboard of the toolbars. The data object is kept in the process and handed back, as the
    /// Windows clipboard does for data set by the same process; Mono's clipboard hands back no object
    /// that is not serializable, such as the copied picture items.
    /// </summary>
    internal static class Clipboard
    {
        private static IDataObject _Data;

        public static void Clear()
        {
            _Data = null;
            System.Windows.Forms.Clipboard.Clear();
        }

        public static void SetDataObject(object data)
        {
            Clear();
            _Data = data as IDataObject ?? new DataObject(data);
        }

        public static IDataObject GetDataObject()
        {
            return _Data ?? System.Windows.Forms.Clipboard.GetDataObject();
        }

        public static bool ContainsText()
        {
            return _Data != null ? _Data.GetDataPresent(DataFormats.Text) : System.Windows.Forms.Clipboard.ContainsText();
        }
    }
}
