// Stand-in for the studio's picture attributes: attribute owners and their dynamic attributes.
using System;
using System.Collections.Generic;
using GALVONIX.Common.BusinessObjects.Property;
namespace GALVONIX.PictureDesign.BusinessObjects.Attribute
{
    public interface IAttributeOwner : IPropertyOwner
    {
        string Name { get; set; }
        List<AttributeBase> Attributes { get; }
    }
    public class AttributeBase : Property.Common.PropertyBase
    {
        public string Name { get; set; }
        public bool IsDynamic { get; set; }
        public IAttributeOwner Owner { get; private set; }
        public void SetIAttributeOwner(IAttributeOwner owner)
        {
            Owner = owner;
        }
        public string AttributeDescriptionFormatted => IsDynamic ? $"{Owner?.Name}.{Name}; " : string.Empty;
    }
}
