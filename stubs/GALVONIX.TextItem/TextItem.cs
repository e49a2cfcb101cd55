// Stand-in for the studio's text store: translatable text items kept in memory, their changes announced.
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;

namespace GALVONIX.TextItem.BusinessObjects
{
    public enum TextItemProperty { ITEM_TEXT }

    public class TextItem : PropertyOwnerBase
    {
        public string TextValue
        {
            get { return GetProperty((int)TextItemProperty.ITEM_TEXT) as string ?? string.Empty; }
            set { SetProperty((int)TextItemProperty.ITEM_TEXT, value); }
        }
    }
}

namespace GALVONIX.TextItem.BusinessObjects.Portal
{
    public delegate void TextItemEventHandler(GALVONIX.TextItem.BusinessObjects.TextItem item, TextItemEventArgs args);

    public class TextItemEventArgs : System.EventArgs
    {
        public TextItemEventArgs(int property) { Property = property; }
        public int Property { get; }
    }

    public class Portal : GALVONIX.Common.BusinessObjects.Portal.PortalBase
    {
        public event TextItemEventHandler OnChangedTextItemProperty;

        public override void Add(IStateBase item)
        {
            base.Add(item);
            if (item is GALVONIX.TextItem.BusinessObjects.TextItem text)
                text.AfterPropertyChanged += (s, e) => OnChangedTextItemProperty?.Invoke(text, new TextItemEventArgs(e.Property));
        }
    }
}
