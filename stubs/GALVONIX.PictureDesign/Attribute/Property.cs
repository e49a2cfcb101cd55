// Stand-in for the studio's attribute properties: typed property values held by picture elements.
using System;
using System.Reflection;
namespace GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common
{
    public class PropertyBase
    {
        public virtual PropertyBase Clone()
        {
            var c = (PropertyBase)MemberwiseClone();
            CopyFields(this, c);
            return c;
        }
        public static void CopyFields(object source, object target)
        {
            for (Type t = source.GetType(); t != null && t.Namespace != null && t.Namespace.StartsWith("GALVONIX.PictureDesign"); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(source) is PropertyBase p)
                        f.SetValue(target, p.Clone());
        }
    }
    public class GenericProperty<T> : PropertyBase
    {
        public GenericProperty() { }
        public GenericProperty(T value)
        {
            Value = value;
        }
        private T _Value;
        private GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase _Owner;
        private int _ID;
        public GenericProperty<T> Bind(GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase owner, int id)
        {
            _Owner = owner;
            _ID = id;
            return this;
        }
        public T Value
        {
            get => _Owner == null ? _Value : _Owner.GetProperty(_ID) is T v ? v : default(T);
            set { if (_Owner == null) _Value = value; else _Owner.SetProperty(_ID, value); }
        }
        // A clone owns its own reference list (a copied layout variant does not share the original's containers).
        public override PropertyBase Clone()
        {
            var c = (GenericProperty<T>)base.Clone();
            if (_Value is GALVONIX.Common.BusinessObjects.ReferenceList.ReferenceList list)
                c._Value = (T)(object)list.Copy();
            return c;
        }
    }
    public class ColorProperty : GenericProperty<GALVONIX.Common.BusinessObjects.Reference.ReferenceObject>
    {
        public GALVONIX.ProjectData.BusinessObjects.ColorGradient.IColorGradient GradientValue => Value?.RealObject as GALVONIX.ProjectData.BusinessObjects.ColorGradient.IColorGradient;
        public GALVONIX.ProjectData.BusinessObjects.Colors.ExtendedColor ColorValue => Value?.RealObject as GALVONIX.ProjectData.BusinessObjects.Colors.ExtendedColor ?? new GALVONIX.ProjectData.BusinessObjects.Colors.ExtendedColor(System.Drawing.Color.White, Guid.Empty);
    }
}
namespace GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common
{
    public static class PropertyDependSize
    {
        public static System.Drawing.Size DefaultSize { get; } = new System.Drawing.Size(100, 20);
    }
}
namespace GALVONIX.PictureDesign.BusinessObjects.Attribute.Container
{
    public class PictureList : Property.Common.GenericProperty<GALVONIX.Common.BusinessObjects.ReferenceList.ReferenceList>
    {
        public PictureList() : base(new GALVONIX.Common.BusinessObjects.ReferenceList.ReferenceList()) { }
    }
}
