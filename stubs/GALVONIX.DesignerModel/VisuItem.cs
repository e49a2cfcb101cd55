// Stand-in for the studio's picture model: the base of every designer object (ID, name, numbered attributes, events, connector).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GALVONIX.DesignerModel.ItemEvents;
namespace GALVONIX.DesignerModel
{
    public class VisuItem : INotifyPropertyChanged, IDisposable
    {
        public const int ImageSize = 32;
        public enum Column
        {
            Name = AttrID.Name,
            Layer = AttrID.Layer,
            Origin = AttrID.Grafic_Position,
            Scaling = AttrID.Grafic_Scale,
            Rotation = AttrID.Grafic_Rotation,
            Size = AttrID.Item_Size
        }
        private List<AttributeValue> _Data = new List<AttributeValue>();
        public VisuItem()
        {
        }
        public VisuItem(string name, Guid id)
        {
            ItemName = name;
            ID = id;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private ItemEventList _Events = new ItemEventList();
        public ItemEventList Events => _Events;
        public IItemConnector Connector { get; set; }
        public Guid ID { get; set; }
        public bool IsDisposed { get; private set; }
        public string ItemName
        {
            get => CValue<string>(AttrID.Name);
            set => SetAttribute(AttrID.Name, value);
        }
        public List<AttributeValue> Data
        {
            get => _Data;
            set => _Data = value ?? new List<AttributeValue>();
        }
        public object GetAttribute(int AttribID) => AttribID < _Data.Count ? _Data[AttribID]?.Value : null;
        public T CValue<T>(int AttribID) => GetAttribute(AttribID) is T t ? t : default(T);
        public bool SetAttribute(int AttribID, object Value)
        {
            if (Equals(GetAttribute(AttribID), Value))
                return true;
            // Scaling and rotation (parts of the item's placing matrix) and the graphic (kept by its symbol) are no
            // announced attributes: they are set without the checks before the change and only reported after it.
            if (AttribID != AttrID.Grafic_Scale && AttribID != AttrID.Grafic_Rotation && AttribID != AttrID.Graphic && !Events.BeforeAttributeChanged(this, AttribID, Value))
                return false;
            SetValue(AttribID, Value);
            Events.AfterAttributeChanged(this, AttribID, Value);
            OnPropertyChanged("Attribute" + AttribID);
            return true;
        }
        protected void SetValue(int AttribID, object Value)
        {
            while (_Data.Count <= AttribID)
                _Data.Add(new AttributeValue(null));
            _Data[AttribID] = new AttributeValue(Value);
        }
        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        public void UnConnect()
        {
            Connector?.Dispose();
            Connector = null;
        }
        public virtual void Dispose()
        {
            UnConnect();
            IsDisposed = true;
        }
        protected VisuItem CloneBase()
        {
            VisuItem c = (VisuItem)MemberwiseClone();
            c._Events = new ItemEventList();
            c.PropertyChanged = null;
            c.Connector = null;
            c._Data = _Data.ConvertAll(a => new AttributeValue(a?.Value is ICloneable v && !(v is string) ? v.Clone() : a?.Value));
            return c;
        }
        public virtual System.Drawing.Image Image => null;
        public override string ToString() => ItemName;
    }
}
