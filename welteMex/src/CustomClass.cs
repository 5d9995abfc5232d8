using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace welteMex
{
    /// <summary>
    /// Ein Objekt für das PropertyGrid, dessen Eigenschaften zur Laufzeit mit AddProperty angelegt
    /// werden (Name, Wert, Beschreibung, Kategorie). Gleiche Namen in verschiedenen Kategorien sind erlaubt.
    /// </summary>
    public class CustomClass : ICustomTypeDescriptor
    {
        private readonly List<CustomPropertyDescriptor> properties = new List<CustomPropertyDescriptor>();

        public void AddProperty(string name, object value, string description, string category, Type type, bool readOnly, bool expandable)
        {
            // The running number becomes the internal name, so equal display names never collide:
            // the first property is "0", the second "1". The number equals the list index because
            // properties are only ever appended.
            properties.Add(new CustomPropertyDescriptor(properties.Count, name, value, description, category, type, readOnly, expandable));
        }

        #region --- ICustomTypeDescriptor ---
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored and every property is returned in the order added.
            // The array is new on each call, so a later AddProperty does not show up in a
            // collection already handed out.
            return new PropertyDescriptorCollection(properties.ToArray());
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public AttributeCollection GetAttributes()
        {
            // Passing true makes TypeDescriptor skip this class's own ICustomTypeDescriptor;
            // without it the call would come back here and recurse.
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            // With no default property, the grid preselects nothing.
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Values are held by the descriptors, so the owner is always this instance.
            return this;
        }
        #endregion

        /// <summary>
        /// Eine Eigenschaft; der interne Name ist die laufende Nummer, angezeigt wird displayName.
        /// </summary>
        private class CustomPropertyDescriptor : PropertyDescriptor
        {
            private readonly string displayName;
            private object value;
            private readonly Type type;
            private readonly bool readOnly;

            /// <summary>
            /// The internal name is the number, not displayName. Expandable adds
            /// ExpandableObjectConverter so the grid can unfold the value's own properties.
            /// </summary>
            public CustomPropertyDescriptor(int number, string displayName, object value, string description, string category, Type type, bool readOnly, bool expandable)
                : base(number.ToString(), expandable
                    ? new Attribute[] { new DescriptionAttribute(description), new CategoryAttribute(category), new TypeConverterAttribute(typeof(ExpandableObjectConverter)) }
                    : new Attribute[] { new DescriptionAttribute(description), new CategoryAttribute(category) })
            {
                this.displayName = displayName;
                this.value = value;
                this.type = type;
                this.readOnly = readOnly;
            }

            public override string DisplayName { get { return displayName; } }
            public override Type ComponentType { get { return typeof(CustomClass); } }
            public override bool IsReadOnly { get { return readOnly; } }
            public override Type PropertyType { get { return type; } }
            public override bool CanResetValue(object component) { return false; }
            /// <summary>
            /// The value lives in the descriptor and the component argument is ignored; each
            /// descriptor belongs to one CustomClass because only AddProperty creates it.
            /// </summary>
            public override object GetValue(object component) { return value; }
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { this.value = value; }
            /// <summary>
            /// Returning false means the grid never shows the value in bold as changed.
            /// </summary>
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }
}
