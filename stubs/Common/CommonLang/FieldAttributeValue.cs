// Stand-in for the CommonLang library (outside code): a field found with one of its attributes.
using System;
using System.Reflection;

namespace CommonLang.Property
{
    public class FieldAttributeValue
    {
        public FieldInfo Field { get; private set; }
        public Attribute Attribute { get; private set; }
        public object Owner { get; private set; }

        public FieldAttributeValue(FieldInfo field, Attribute attribute, object owner)
        {
            this.Field = field;
            this.Attribute = attribute;
            this.Owner = owner;
        }
    }
}
