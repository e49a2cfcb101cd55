// Stand-in for the control library's toolbar tools: tools by key with shared properties, value combos, galleries and popups.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
namespace Infragistics.Win.UltraWinToolbars
{
    public class ToolAppearances
    {
        public Appearance Appearance { get; set; } = new Appearance();
    }
    public class SharedProps
    {
        private string _Caption;
        private bool _Enabled = true;
        // A new image in the small appearance changes the tool's display as well.
        public SharedProps() => AppearancesSmall.Appearance.Changed += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
        internal event EventHandler Changed;
        public string Caption { get => _Caption; set { _Caption = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public bool Enabled { get => _Enabled; set { _Enabled = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public ToolAppearances AppearancesSmall { get; } = new ToolAppearances();
        public ToolAppearances AppearancesLarge { get; } = new ToolAppearances();
    }
    public class ToolBase
    {
        public ToolBase(string key)
        {
            Key = key;
        }
        public string Key { get; }
        public object Tag { get; set; }
        public SharedProps SharedProps { get; } = new SharedProps();
        public Control Control { get; set; }
    }
    public class PopupControlContainerTool : ToolBase
    {
        public PopupControlContainerTool(string key) : base(key)
        {
        }
        // Closes the drop-down in which the frame shows the tool's control.
        public void ClosePopup()
        {
            for (Control c = Control; c != null; c = c.Parent)
                if (c is ToolStripDropDown dropDown)
                {
                    dropDown.Close();
                    return;
                }
        }
    }
    public class ComboBoxTool : ToolBase
    {
        private object _Value;
        public ComboBoxTool(string key) : base(key)
        {
        }
        public object Value
        {
            get => _Value;
            set
            {
                if (Equals(_Value, value))
                    return;
                _Value = value;
                ToolValueChanged?.Invoke(this, new ToolEventArgs(this));
            }
        }
        public event EventHandler<ToolEventArgs> ToolValueChanged;
        public event EventHandler<ToolDropdownEventArgs> AfterToolDropdown;
        // Called by the frame when the tool's list has been dropped down.
        public void PerformDropdown() => AfterToolDropdown?.Invoke(this, new ToolDropdownEventArgs(this));
    }
    public class FontListTool : ComboBoxTool
    {
        public FontListTool(string key) : base(key)
        {
        }
    }
    public class GalleryToolItem
    {
        public GalleryToolItem(string key)
        {
            Key = key;
        }
        public string Key { get; }
        public object Tag { get; set; }
    }
    public class GalleryToolItemCollection : KeyedCollection<string, GalleryToolItem>
    {
        protected override string GetKeyForItem(GalleryToolItem item) => item.Key;
    }
    public class PopupGalleryTool : ToolBase
    {
        public PopupGalleryTool(string key) : base(key)
        {
        }
        public GalleryToolItemCollection Items { get; } = new GalleryToolItemCollection();
        public GalleryToolItem SelectedItem { get; set; }
        public void ResetSelectedItem() => SelectedItem = null;
        public event EventHandler<GalleryToolItemEventArgs> GalleryToolItemClick;
        // Called by the frame when an item of the gallery is clicked: selects it and reports the click.
        public void PerformItemClick(string key)
        {
            SelectedItem = Items[key];
            GalleryToolItemClick?.Invoke(this, new GalleryToolItemEventArgs(SelectedItem));
        }
    }
    public class ToolEventArgs : EventArgs
    {
        public ToolEventArgs(ToolBase tool)
        {
            Tool = tool;
        }
        public ToolBase Tool { get; }
    }
    public class ToolClickEventArgs : ToolEventArgs
    {
        public ToolClickEventArgs(ToolBase tool) : base(tool)
        {
        }
    }
    public class ToolDropdownEventArgs : ToolEventArgs
    {
        public ToolDropdownEventArgs(ToolBase tool) : base(tool)
        {
        }
    }
    public class GalleryToolItemEventArgs : EventArgs
    {
        public GalleryToolItemEventArgs(GalleryToolItem item)
        {
            Item = item;
        }
        public GalleryToolItem Item { get; }
    }
    public class BeforeShortcutKeyProcessedEventArgs : CancelEventArgs
    {
        public BeforeShortcutKeyProcessedEventArgs(ToolBase tool)
        {
            Tool = tool;
        }
        public ToolBase Tool { get; }
    }
}
