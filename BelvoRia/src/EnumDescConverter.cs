/*
 * Lets a type converter show enum members by the text of their DescriptionAttribute and turn that
 * text back into members. The static helpers read the attribute by reflection and fall back to the
 * member name when it is absent. The converter overrides send enum or string input through them to
 * a string, and send strings back through GetEnumValue. The enum type given to the constructor is
 * kept for the string-based lookups.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;



namespace BelvoRia
{
    public class EnumDescConverter : EnumConverter
    {
        public static string GetEnumDescription(Enum value) 
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // Only the first DescriptionAttribute counts, since the array is read at index 0.
            return (attributes.Length > 0) ? attributes[0].Description : value.ToString(); 
        }

        public static string GetEnumDescription(Type enumType, string name) 
        {
            FieldInfo fi = enumType.GetField(name);
            // An unknown name comes back unchanged, e.g. "Foo" for a type with no field Foo.
            if (fi == null)
                return name;

            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return (attributes.Length > 0) ? attributes[0].Description : name; 
        }

        public static object GetEnumValue(Type enumType, string description) 
        {
            FieldInfo[] fis = enumType.GetFields(); 

            // Each field is tested against the description first and then against its own name, so
            // both the shown text and the raw name convert back; the first field in order that
            // matches wins.
            foreach (FieldInfo fi in fis) 
            { 
                DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false); 

                if (attributes.Length > 0) 
                {
                    if (attributes[0].Description == description) 
                    {
                        // Enum members are static fields, so the object handed to GetValue is
                        // ignored when reading them.
                        return fi.GetValue(fi.Name); 
                    }
                }

                if (fi.Name == description) 
                {
                    return fi.GetValue(fi.Name); 
                }
            } 

            // With no match the input string itself is returned, so the result is not always an
            // enum value.
            return description; 
        }


        protected Type enumType;

        public EnumDescConverter(Type type) : base(type)
        {
            enumType = type;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
        { 
            if (value is Enum && destinationType == typeof(string)) 
            {
                return GetEnumDescription((Enum)value); 
            }
            else if (value is string && destinationType == typeof(string))
            {
                return GetEnumDescription(enumType, (string)value); 
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
        { 
            if (value is string)
            {
                return GetEnumValue(enumType, (string)value); 
            }
            else if (value is Enum)
            {
                // An enum passed in comes back as its description string, the same text ConvertTo
                // gives.
                return GetEnumDescription((Enum)value); 
            }
            else
            {
                return base.ConvertFrom(context, culture, value);
            }
        }
    }
}
