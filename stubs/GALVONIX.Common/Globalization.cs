// Stand-in for the studio's globalization helpers: property grid names, descriptions and categories read from a resource file.
using System;
using System.ComponentModel;
using System.Resources;
namespace GALVONIX.Common.Utilities.Globalization
{
    [AttributeUsage(AttributeTargets.Class)]
    public class GlobalizedObjectAttribute : Attribute
    {
        public GlobalizedObjectAttribute(string baseName)
        {
            BaseName = baseName;
        }
        public GlobalizedObjectAttribute(Type resourceType)
        {
            ResourceType = resourceType;
        }
        public string BaseName { get; }
        public Type ResourceType { get; }
        public ResourceManager GetResourceManager(Type owner)
        {
            return ResourceType != null ? new ResourceManager(ResourceType) : new ResourceManager(BaseName, owner.Assembly);
        }
    }
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedPropertyAttribute : Attribute
    {
        public GlobalizedPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedDescriptionAttribute : Attribute
    {
        public GlobalizedDescriptionAttribute(string name) { Name = name; }
        public string Name { get; }
    }
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedCategoryAttribute : Attribute
    {
        public GlobalizedCategoryAttribute(string name) { Name = name; }
        public string Name { get; }
    }
    public class GlobalizedPropertyDescriptor : PropertyDescriptor
    {
        private readonly PropertyDescriptor _Base;
        private readonly ResourceManager _Resources;
        public GlobalizedPropertyDescriptor(PropertyDescriptor basePd, ResourceManager resources) : base(basePd)
        {
            _Base = basePd;
            _Resources = resources;
        }
        private string Lookup<T>(Func<T, string> key, string fallback) where T : Attribute
        {
            var attr = (T)_Base.Attributes[typeof(T)];
            if (attr == null || _Resources == null)
                return fallback;
            try { return _Resources.GetString(key(attr)) ?? fallback; }
            catch (MissingManifestResourceException) { return fallback; }
        }
        public override string DisplayName => Lookup<GlobalizedPropertyAttribute>(a => a.Name, _Base.DisplayName);
        public override string Description => Lookup<GlobalizedDescriptionAttribute>(a => a.Name, _Base.Description);
        public override string Category => Lookup<GlobalizedCategoryAttribute>(a => a.Name, _Base.Category);
        public override Type ComponentType => _Base.ComponentType;
        public override bool IsReadOnly => _Base.IsReadOnly;
        public override Type PropertyType => _Base.PropertyType;
        public override bool CanResetValue(object component) => _Base.CanResetValue(component);
        public override object GetValue(object component) => _Base.GetValue(component);
        public override void ResetValue(object component) => _Base.ResetValue(component);
        public override void SetValue(object component, object value) => _Base.SetValue(component, value);
        public override bool ShouldSerializeValue(object component) => _Base.ShouldSerializeValue(component);
    }
    public class GlobalizedObject : ICustomTypeDescriptor
    {
        private ResourceManager _Resources;
        public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        public string GetClassName() => TypeDescriptor.GetClassName(this, true);
        public string GetComponentName() => TypeDescriptor.GetComponentName(this, true);
        public TypeConverter GetConverter() => TypeDescriptor.GetConverter(this, true);
        public EventDescriptor GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
        public PropertyDescriptor GetDefaultProperty() => TypeDescriptor.GetDefaultProperty(this, true);
        public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        public EventDescriptorCollection GetEvents() => TypeDescriptor.GetEvents(this, true);
        public EventDescriptorCollection GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
        public PropertyDescriptorCollection GetProperties() => GetProperties(null);
        public object GetPropertyOwner(PropertyDescriptor pd) => this;
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (_Resources == null)
            {
                var attr = (GlobalizedObjectAttribute)Attribute.GetCustomAttribute(GetType(), typeof(GlobalizedObjectAttribute), true);
                _Resources = attr?.GetResourceManager(GetType());
            }
            var result = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(this, attributes, true))
                result.Add(new GlobalizedPropertyDescriptor(pd, _Resources));
            return result;
        }
    }
}
