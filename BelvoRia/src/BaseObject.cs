/*
 * Lets a PropertyGrid list an object's own properties while each one passes through a custom
 * descriptor, which is how the grid can be made to treat them as read-only. Every
 * ICustomTypeDescriptor member except property lookup hands straight to TypeDescriptor with
 * component-level defaults. Property lookup instead rebuilds the collection so that each property
 * the grid sees is a BasePropertyDescriptor.
 */
using System;
using System.ComponentModel;

namespace BelvoRia
{
    /// <summary>
    /// 作为PropertyGrid显示且可控制属性的只读性
    /// </summary>
    [Serializable]
    public class BaseObject : ICustomTypeDescriptor
    {
        #region PropertyGrid 时使用的方法

        public string GetClassName()
		{
            return TypeDescriptor.GetClassName(this, true);
		}

        public AttributeCollection GetAttributes()
		{
            return TypeDescriptor.GetAttributes(this, true);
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
            return TypeDescriptor.GetDefaultProperty(this, true);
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

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
            // The attribute filter the grid passes in is ignored, so a filtered request still
            // returns every property, wrapped.
            return this.GetProperties();
		}

        public PropertyDescriptorCollection GetProperties()
		{
            // A new collection is built on each call, so every refresh of the grid gets freshly
            // made wrappers.
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this, true);
            foreach (PropertyDescriptor pd in pdc)
            {
                // Each wrapper is built from the default descriptor, and the original order of
                // properties is kept.
                pds.Add(new BasePropertyDescriptor(pd));
            }
            return pds;
		}

        public Object GetPropertyOwner(PropertyDescriptor pd)
		{
            // The object is always its own owner, so edits made through the grid land on this same
            // instance.
            return this;
		}
        #endregion
    }
}
