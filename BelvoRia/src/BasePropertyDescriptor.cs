/*
 * Localizes what a property grid shows. BasePropertyDescriptor stands in for a property's own
 * descriptor: it replaces only the display name with the LocPropertyAttribute caption and forwards
 * every value, type and converter call unchanged. LocCategoryAttribute turns a category key into
 * its resource string. The grid therefore reads and writes the real component through the wrapped
 * descriptor.
 */
using System;
using System.ComponentModel;

namespace BelvoRia
{
	/// <summary>
	/// 属性表中显示本地化的属性名称：wraps a property's descriptor and shows its LocProperty
	/// caption; everything else is the wrapped descriptor's.
	/// </summary>
	public class BasePropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// Every forwarded member calls this descriptor; the base constructor copies only the name
		/// and attributes, so values must go through it.
		/// </summary>
		private PropertyDescriptor basePropertyDescriptor;

		public BasePropertyDescriptor(PropertyDescriptor basePropertyDescriptor)
			: base(basePropertyDescriptor)
		{
			this.basePropertyDescriptor = basePropertyDescriptor;
		}

		public override string DisplayName
		{
			get
			{
				// The indexer returns null when the property carries no LocPropertyAttribute, and
				// then the wrapped descriptor's own display name is kept.
				LocPropertyAttribute attr = (LocPropertyAttribute)basePropertyDescriptor.Attributes[typeof(LocPropertyAttribute)];
				return attr == null ? basePropertyDescriptor.DisplayName : attr.ChineseChar;
			}
		}

		public override bool CanResetValue(object component) { return basePropertyDescriptor.CanResetValue(component); }
		public override Type ComponentType { get { return basePropertyDescriptor.ComponentType; } }
		public override object GetValue(object component) { return basePropertyDescriptor.GetValue(component); }
		public override bool IsReadOnly { get { return basePropertyDescriptor.IsReadOnly; } }
		public override Type PropertyType { get { return basePropertyDescriptor.PropertyType; } }
		public override void ResetValue(object component) { basePropertyDescriptor.ResetValue(component); }
		public override void SetValue(object component, object value) { basePropertyDescriptor.SetValue(component, value); }
		public override bool ShouldSerializeValue(object component) { return basePropertyDescriptor.ShouldSerializeValue(component); }
		public override TypeConverter Converter { get { return basePropertyDescriptor.Converter; } }
	}

	/// <summary>
	/// 本地化的属性分类：the category text is the resource string of the key.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class LocCategoryAttribute : CategoryAttribute
	{
		public LocCategoryAttribute(string categoryKey)
			: base(categoryKey)
		{
		}

		/// <summary>
		/// CategoryAttribute passes the key here when Category is first read; a key that is missing
		/// from the resources (null) or maps to an empty string is shown as the key itself.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			string s = GUIPublic.rm.GetString(value);
			return s == null || s == "" ? value : s;
		}
	}

	/// <summary>
	/// The property list of ICustomClass.
	/// </summary>
	public class PropertyList : System.Collections.CollectionBase
	{
	}
}
