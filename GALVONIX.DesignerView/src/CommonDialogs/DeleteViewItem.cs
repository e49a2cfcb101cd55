using System.Drawing;

namespace GALVONIX.DesignerView.CommonDialogs
{
    /// <summary>
    /// One row in the delete dialog, carrying caller data back through Tag.
    /// </summary>
    public class DeleteViewItem
    {
        #region Member Attributes

        /// <summary>
        /// Compared with Equals to keep check states across a list rebuild, so tags should have
        /// stable equality.
        /// </summary>
        private object _Tag;    // User defined data to pass to the caller
        private Image _Icon;    // Icon to display next to the item.
        private string _Text;   // Name of the item.
        /// <summary>
        /// Value i goes to sub column i + 1; must be non-null when the item is added.
        /// </summary>
        private object[] _Values; // Values for each subitem.
        /// <summary>
        /// Read-only rows show as Indeterminate and are still returned by Checked.
        /// </summary>
        private bool _ReadOnly; // Whether or not the item is read only.

        #endregion // Member Attributes

        #region Properties

        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        public Image Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        public object[] Values
        {
            get { return _Values; }
            set { _Values = value; }
        }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        #endregion // Properties

        #region Constructers

        public DeleteViewItem()
        {
            // Text starts empty, not null, so AddItem accepts a default item.
            _Text = "";
            _Icon = null;
            _Tag = null;
            _Values = null;
        }

        /// <summary>
        /// ReadOnly is left false here.
        /// </summary>
        public DeleteViewItem(string Text, object[] values, Image Icon, object Tag)
        {
            _Text = Text;
            _Icon = Icon;
            _Tag = Tag;
            _Values = values;
        }

        #endregion // Constructors
    }
}
