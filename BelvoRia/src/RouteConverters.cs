/*
 * Type converters and a property descriptor that shape how channel settings appear in a
 * PropertyGrid. The refresh interval offers a fixed drop-down of seconds but stays an
 * Int32Converter. A RouteCollection collapses to a count summary and expands like any expandable
 * object. Each RouteSettings is shown as "name(unit)". RouteCollectionPropertyDescriptor exposes
 * one channel as a read-only property, reading it by index from the collection.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace BelvoRia
{
	/// <summary>
	/// 刷新间隔的下拉选择：common intervals in seconds, any other whole number may be typed.
	/// </summary>
	public class RefreshIntervalConverter : Int32Converter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// GetStandardValuesExclusive is not overridden, and its default of false is what
			// leaves the value editable beyond this list.
			return new StandardValuesCollection(new int[] { 1, 2, 5, 10, 15, 30, 60 });
		}
	}

	/// <summary>
	/// 通道集合：expandable in the property grid, one entry per channel.
	/// </summary>
	public class RouteCollectionConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Only the string shown for a RouteCollection changes, e.g. three channels give "3 "
			// followed by the resource text; the expansion itself comes from the base converter.
			if (destinationType == typeof(string) && value is RouteCollection)
				return ((RouteCollection)value).Count.ToString() + " " + GUIPublic.rm.GetString("TXT_WWD_Route");
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// 单个通道：expandable, shown by its name and unit.
	/// </summary>
	public class RouteSettingsConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is RouteSettings)
			{
				RouteSettings rs = (RouteSettings)value;
				return rs.通道名称 + "(" + rs.度量单位 + ")";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// One channel of a RouteCollection as a property of the collection.
	/// </summary>
	public class RouteCollectionPropertyDescriptor : PropertyDescriptor
	{
		private RouteCollection collection = null;
		private int index = -1;

		public RouteCollectionPropertyDescriptor(RouteCollection coll, int idx)
			: base("#" + idx.ToString(), null)
		{
			this.collection = coll;
			this.index = idx;
		}

		public override AttributeCollection Attributes
		{
			get { return new AttributeCollection(null); }
		}

		public override string DisplayName
		{
			get { return GUIPublic.rm.GetString("TXT_WWD_Route") + (index + 1).ToString(); }
		}

		public override string Description
		{
			// The channel is read from the collection on every call, so the index must stay within
			// the collection for as long as the descriptor is used.
			get { return collection[index].通道名称; }
		}

		public override bool CanResetValue(object component) { return true; }
		public override Type ComponentType { get { return collection.GetType(); } }
		public override object GetValue(object component) { return collection[index]; }
		/// <summary>
		/// Read-only, with SetValue and ResetValue doing nothing, so the grid cannot replace a
		/// channel object; only its sub-properties, exposed by its expandable converter, can be
		/// edited.
		/// </summary>
		public override bool IsReadOnly { get { return true; } }
		public override Type PropertyType { get { return collection[index].GetType(); } }
		public override void ResetValue(object component) { }
		public override bool ShouldSerializeValue(object component) { return true; }
		public override void SetValue(object component, object value) { }
	}
}
