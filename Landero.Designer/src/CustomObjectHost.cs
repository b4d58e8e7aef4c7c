namespace Landero.Designer
{
    using Landero.RuntimeModel;
    using Landero.TypeModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Stands the designed components before the property grid as objects that show their
    /// Landero properties, and keeps the property values the script sets while the design is
    /// built, so the code generator reads what the script wrote.
    /// </summary>
    public class CustomObjectHost : ICustomClassMaker
    {
        /// <summary>
        /// Values set by the script or in the grid, per designed object and property name.
        /// </summary>
        private readonly Dictionary<object, Dictionary<string, object>> m_values = new Dictionary<object, Dictionary<string, object>>();
        private readonly Dictionary<object, CustomObject> m_objects = new Dictionary<object, CustomObject>();

        /// <summary>
        /// 保持しているオブジェクトと設定値をすべて破棄します。
        /// </summary>
        public void Clear()
        {
            this.m_values.Clear();
            this.m_objects.Clear();
        }

        /// <summary>
        /// One wrapper per designed object, so the grid keeps its state across selections.
        /// </summary>
        public IComponent GetCustomObject(IPObject pobject)
        {
            CustomObject customObject;
            if (!this.m_objects.TryGetValue(pobject.ManagedObject, out customObject))
            {
                customObject = new CustomObject(this, pobject);
                this.m_objects.Add(pobject.ManagedObject, customObject);
            }
            return customObject;
        }

        /// <summary>
        /// The value kept for a localizable property (表示, 有効, ドラッグドロップ: the script's value, which the designed object,
        /// shown visible, enabled and drop-enabled by the designer, is not given), none if neither the script nor the grid set
        /// it, or else the object's own value (where the design surface moved it).
        /// </summary>
        public object GetPropertyValue(IPObject pobject, PPropertyInfoPlugin propertyInfo)
        {
            Dictionary<string, object> values;
            object value;
            if (propertyInfo.IsLocalizable)
            {
                return this.m_values.TryGetValue(pobject.ManagedObject, out values) && values.TryGetValue(propertyInfo.Name, out value) ? value : null;
            }
            return propertyInfo.PropertyInfo.GetValue(PTypeManaged.Target(propertyInfo.PropertyInfo.DeclaringType, pobject.ManagedObject), null);
        }

        /// <summary>
        /// Keeps the value as the property's own type; a value that does not convert is not kept.
        /// </summary>
        public void NotifySetPropertyValue(IPObject pobject, PPropertyInfoPlugin propertyInfo, ILanderoValue value)
        {
            object managedValue = null;
            if (value != null && !value.ToManagedValue(propertyInfo.ManagedType, out managedValue))
            {
                return;
            }
            this.SetValue(pobject.ManagedObject, propertyInfo.Name, managedValue);
        }

        private void SetValue(object target, string propertyName, object value)
        {
            Dictionary<string, object> values;
            if (!this.m_values.TryGetValue(target, out values))
            {
                values = new Dictionary<string, object>();
                this.m_values.Add(target, values);
            }
            values[propertyName] = value;
        }

        /// <summary>
        /// A designed object as the property grid sees it: its Landero properties shown on the
        /// designer, under their Landero names.
        /// </summary>
        private class CustomObject : IComponent, ICustomTypeDescriptor
        {
            private readonly CustomObjectHost m_host;
            private readonly IPObject m_pobject;

            public CustomObject(CustomObjectHost host, IPObject pobject)
            {
                this.m_host = host;
                this.m_pobject = pobject;
            }

            public event EventHandler Disposed;

            public IPObject PObject
            {
                get
                {
                    return this.m_pobject;
                }
            }

            public object Target
            {
                get
                {
                    return this.m_pobject.ManagedObject;
                }
            }

            /// <summary>
            /// The designed component's site, so editors and the grid find the designer's
            /// services.
            /// </summary>
            public ISite Site
            {
                get
                {
                    IComponent component = this.Target as IComponent;
                    return (component != null) ? component.Site : null;
                }
                set
                {
                }
            }

            public void Dispose()
            {
                if (this.Disposed != null)
                {
                    this.Disposed(this, EventArgs.Empty);
                }
            }

            public AttributeCollection GetAttributes()
            {
                return TypeDescriptor.GetAttributes(this.Target);
            }

            public string GetClassName()
            {
                return this.m_pobject.LanderoType.Name;
            }

            public string GetComponentName()
            {
                ISite site = this.Site;
                return (site != null) ? site.Name : null;
            }

            public TypeConverter GetConverter()
            {
                return TypeDescriptor.GetConverter(this, true);
            }

            public EventDescriptor GetDefaultEvent()
            {
                return TypeDescriptor.GetDefaultEvent(this.Target);
            }

            public PropertyDescriptor GetDefaultProperty()
            {
                return null;
            }

            public object GetEditor(Type editorBaseType)
            {
                return TypeDescriptor.GetEditor(this.Target, editorBaseType);
            }

            public EventDescriptorCollection GetEvents()
            {
                return TypeDescriptor.GetEvents(this.Target);
            }

            public EventDescriptorCollection GetEvents(Attribute[] attributes)
            {
                return TypeDescriptor.GetEvents(this.Target, attributes);
            }

            public PropertyDescriptorCollection GetProperties()
            {
                return this.GetProperties(null);
            }

            /// <summary>
            /// The Landero properties shown on the designer, each with the attributes (category,
            /// editor, converter ...) of the managed property behind it (on the control's driver for
            /// those of ウィンドウ部品: 内容, 位置と大きさ ...).
            /// </summary>
            public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
                foreach (IPPropertyInfo property in ((PTypePlugin) this.m_pobject.LanderoType).GetAllProperties())
                {
                    PPropertyInfoPlugin propertyInfo = property as PPropertyInfoPlugin;
                    if (propertyInfo == null || !propertyInfo.VisibleOnDesigner)
                    {
                        continue;
                    }
                    PropertyDescriptor managedProperty = TypeDescriptor.GetProperties(PTypeManaged.Target(propertyInfo.PropertyInfo.DeclaringType, this.Target))[propertyInfo.PropertyInfo.Name];
                    if (managedProperty == null)
                    {
                        continue;
                    }
                    PropertyDescriptor descriptor = new LanderoPropertyDescriptor(this.m_host, propertyInfo, managedProperty);
                    if (attributes == null || descriptor.Attributes.Contains(attributes))
                    {
                        properties.Add(descriptor);
                    }
                }
                return new PropertyDescriptorCollection(properties.ToArray(), true);
            }

            public object GetPropertyOwner(PropertyDescriptor pd)
            {
                return this;
            }
        }

        /// <summary>
        /// One Landero property of a designed object. Reads go through the host, writes go to the
        /// object through its managed property, so they reach the undo engine, and are kept.
        /// </summary>
        private class LanderoPropertyDescriptor : PropertyDescriptor
        {
            private readonly CustomObjectHost m_host;
            private readonly PPropertyInfoPlugin m_propertyInfo;
            private readonly PropertyDescriptor m_managedProperty;

            public LanderoPropertyDescriptor(CustomObjectHost host, PPropertyInfoPlugin propertyInfo, PropertyDescriptor managedProperty)
                : base(propertyInfo.Name, GetAttributeArray(managedProperty))
            {
                this.m_host = host;
                this.m_propertyInfo = propertyInfo;
                this.m_managedProperty = managedProperty;
            }

            private static Attribute[] GetAttributeArray(PropertyDescriptor managedProperty)
            {
                Attribute[] attributes = new Attribute[managedProperty.Attributes.Count];
                managedProperty.Attributes.CopyTo(attributes, 0);
                return attributes;
            }

            public override Type ComponentType
            {
                get
                {
                    return typeof(CustomObject);
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return !this.m_propertyInfo.CanWrite;
                }
            }

            public override Type PropertyType
            {
                get
                {
                    return this.m_managedProperty.PropertyType;
                }
            }

            /// <summary>The object the managed property is read and set on: the designed object or its driver.</summary>
            private object Owner(CustomObject component)
            {
                return PTypeManaged.Target(this.m_propertyInfo.PropertyInfo.DeclaringType, component.Target);
            }

            public override bool CanResetValue(object component)
            {
                return this.m_managedProperty.CanResetValue(this.Owner((CustomObject) component));
            }

            public override object GetValue(object component)
            {
                return this.m_host.GetPropertyValue(((CustomObject) component).PObject, this.m_propertyInfo);
            }

            public override void ResetValue(object component)
            {
                CustomObject customObject = (CustomObject) component;
                this.m_managedProperty.ResetValue(this.Owner(customObject));
                this.m_host.SetValue(customObject.Target, this.m_propertyInfo.Name, this.m_managedProperty.GetValue(this.Owner(customObject)));
            }

            public override void SetValue(object component, object value)
            {
                CustomObject customObject = (CustomObject) component;
                this.m_managedProperty.SetValue(this.Owner(customObject), value);
                this.m_host.SetValue(customObject.Target, this.m_propertyInfo.Name, value);
            }

            public override bool ShouldSerializeValue(object component)
            {
                return this.m_managedProperty.ShouldSerializeValue(this.Owner((CustomObject) component));
            }
        }
    }
}
