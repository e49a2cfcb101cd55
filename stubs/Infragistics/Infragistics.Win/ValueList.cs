// Stand-in for the control library's value lists: items with a data value, display text and check state.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
namespace Infragistics.Win
{
    public class ValueListItem
    {
        private CheckState _CheckState;
        public ValueListItem()
        {
        }
        public ValueListItem(object dataValue, string displayText)
        {
            DataValue = dataValue;
            DisplayText = displayText;
        }
        public object DataValue { get; set; }
        public string DisplayText { get; set; }
        public Appearance Appearance { get; } = new Appearance();
        public CheckState CheckState
        {
            get => _CheckState;
            set
            {
                if (_CheckState == value)
                    return;
                _CheckState = value;
                Owner?.OnCheckStateChanged(this);
            }
        }
        internal ValueList Owner { get; set; }
        public override string ToString() => DisplayText ?? DataValue?.ToString() ?? string.Empty;
    }
    public class ValueList
    {
        public ValueList()
        {
            Items = new ValueListItemsCollection(this);
        }
        internal ValueListItemsCollection Items { get; }
        public event EditorCheckedListSettings.CheckStateChangedHandler CheckStateChanged;
        public ValueListItem FindByDataValue(object dataValue) => Items.FirstOrDefault(i => Equals(i.DataValue, dataValue));
        public void SetCheckState(CheckState state)
        {
            foreach (ValueListItem item in Items.ToList())
                item.CheckState = state;
        }
        internal void OnCheckStateChanged(ValueListItem item) => CheckStateChanged?.Invoke(this, new EditorCheckedListSettings.CheckStateChangedEventArgs(item));
    }
    public class ValueListItemsCollection : Collection<ValueListItem>
    {
        internal ValueListItemsCollection(ValueList owner)
        {
            ValueList = owner;
        }
        public ValueList ValueList { get; }
        internal event EventHandler Changed;
        protected override void InsertItem(int index, ValueListItem item)
        {
            item.Owner = ValueList;
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }
        protected override void SetItem(int index, ValueListItem item)
        {
            item.Owner = ValueList;
            base.SetItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }
        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
    public class EditorCheckedListSettings
    {
        public delegate void CheckStateChangedHandler(object sender, CheckStateChangedEventArgs e);
        public class CheckStateChangedEventArgs : EventArgs
        {
            public CheckStateChangedEventArgs(ValueListItem item)
            {
                Item = item;
            }
            public ValueListItem Item { get; }
        }
        public CheckStyle CheckBoxStyle { get; set; }
        public EditorWithComboValueSource EditorValueSource { get; set; }
        public string ListSeparator { get; set; } = ", ";
    }
}
