// Stand-in for the studio's business-object base: objects keyed by ID with numbered properties and change events.
using System;
using System.Collections.Generic;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Property;
namespace GALVONIX.Common.BusinessObjects.Base
{
    public delegate void PropertyChanged(IPropertyOwner sender, PropertyChangedEventArgs args);
    public delegate void PropertyBeforeChanged(IPropertyOwner sender, PropertyBeforeChangedEventArgs args);
    public class PropertyChangedEventArgs : EventArgs
    {
        public PropertyChangedEventArgs(int property, object oldValue, object newValue)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }
        public int Property { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }
    public class PropertyBeforeChangedEventArgs : PropertyChangedEventArgs
    {
        public PropertyBeforeChangedEventArgs(int property, object oldValue, object newValue) : base(property, oldValue, newValue) { }
        public bool Canceled { get; set; }
    }
    public class ValidationBase
    {
        public virtual bool CheckRule()
        {
            return true;
        }
    }
    public abstract class PropertyOwnerBase : ValidationBase, IPropertyOwner, IReferenceable
    {
        private GALVONIX.Common.BusinessObjects.Reference.Portal _ReferencePortal;
        public Guid ID { get; set; } = Guid.NewGuid();
        public virtual string Name { get; set; }
        public virtual string DisplayTypeValue => GetType().Name;
        public bool IsType { get; set; }
        public bool IsDefault { get; set; }
        public Guid CloneForEditID { get; set; }
        public bool IsCloneForEdit => CloneForEditID != Guid.Empty;
        public GALVONIX.Common.BusinessObjects.Portal.PortalBase Portal { get; set; }
        public PropertyOwnerBase TypeObject { get; set; }
        public List<PropertyOwnerBase> Instances { get; } = new List<PropertyOwnerBase>();
        public Dictionary<int, object> Properties { get; } = new Dictionary<int, object>();
        public GALVONIX.Common.BusinessObjects.Reference.Portal ReferencePortal
        {
            get { return _ReferencePortal ?? Portal?.ReferencePortal ?? GALVONIX.Common.BusinessObjects.Reference.Portal.Shared; }
            set { _ReferencePortal = value; }
        }
        public event PropertyBeforeChanged BeforePropertyChanged;
        public event PropertyChanged AfterPropertyChanged;
        public event PropertyChanged PropertyDeleted;
        public virtual object GetProperty(int property)
        {
            if (Properties.TryGetValue(property, out object value))
                return value;
            return TypeObject?.GetProperty(property);
        }
        public virtual bool SetProperty(int property, object value)
        {
            object old = GetProperty(property);
            if (Properties.ContainsKey(property) && Equals(old, value))
                return true;
            var before = new PropertyBeforeChangedEventArgs(property, old, value);
            BeforePropertyChanged?.Invoke(this, before);
            if (before.Canceled)
                return false;
            Properties[property] = value;
            AfterPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property, old, value));
            return true;
        }
        public virtual bool DeleteProperty(int property)
        {
            if (!Properties.TryGetValue(property, out object old))
                return false;
            Properties.Remove(property);
            PropertyDeleted?.Invoke(this, new PropertyChangedEventArgs(property, old, GetProperty(property)));
            return true;
        }
        protected T Get<T>(int property, T fallback = default(T))
        {
            return GetProperty(property) is T value ? value : fallback;
        }
        public virtual GALVONIX.Common.BusinessObjects.Reference.ReferenceObject GetReferenceObject()
        {
            return new GALVONIX.Common.BusinessObjects.Reference.ReferenceObject(this, GetType().Name);
        }
        public virtual void UpdateItem(PropertyOwnerBase source)
        {
            foreach (var kv in source.Properties)
                SetProperty(kv.Key, kv.Value);
        }
        public List<Guid> GetAllReferencesOfMe()
        {
            return ReferencePortal.GetAllReferencesOf(this);
        }
        public List<PropertyOwnerBase> GetInstancesOfType()
        {
            return new List<PropertyOwnerBase>(Instances);
        }
    }
}
