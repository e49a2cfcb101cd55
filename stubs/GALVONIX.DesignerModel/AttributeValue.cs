// Stand-in for the studio's picture model: one attribute value of a designer item.
using System;
namespace GALVONIX.DesignerModel
{
    public class AttributeValue
    {
        public AttributeValue(object value)
        {
            Value = value;
        }
        public object Value { get; set; }
        public T CValue<T>()
        {
            return Value is T t ? t : default(T);
        }
    }
}
