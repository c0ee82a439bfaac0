/*
 * Lets a TypeConverter show enum members by their DescriptionAttribute text and parse that text
 * back. The constructor maps each described field name to its description. ConvertTo looks names
 * up in that map, and ConvertFrom searches it in reverse before handing the field name to
 * EnumConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Tekla.Structural.Common
{


    /// <summary>
    /// Converts an Enum Description to an acceptable value to enumerator
    /// </summary>
    public class EnumDescriptionConverter : EnumConverter
    {
        /// <summary>
        /// Maps field name to the text of its first Description attribute; fields without a
        /// DescriptionAttribute have no entry.
        /// </summary>
        private Dictionary<string, string> _displayNames = new Dictionary<string, string>();

        public EnumDescriptionConverter(Type type)
            : base(type)
        {
            FieldInfo[] fields = type.GetFields();
            foreach (FieldInfo fi in fields)
            {
                DescriptionAttribute[] attributes
                  = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length > 0)
                    this._displayNames.Add(fi.Name, attributes[0].Description);
            }
        }


        /// <summary>
        /// A string equal to some description becomes that field's name before the base parse. If
        /// several fields share one description, the first one the loop meets wins. Any other
        /// value, including a plain member name, goes to the base unchanged.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context,
          CultureInfo culture, object value)
        {
            if (value is String)
            {
                string description = value.ToString();
                if (this._displayNames.ContainsValue(description))
                {
                    foreach (KeyValuePair<string, string> kvp in _displayNames)
                    {
                        if (kvp.Value == description)
                        {
                            return base.ConvertFrom(context, culture, kvp.Key);
                        }
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context,
          CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // value.ToString() gives the member name, so a member without a description, or a
                // combined flags value such as "A, B", is returned as that text.
                string stringValue = value.ToString();
                if (!this._displayNames.ContainsKey(stringValue))
                    return stringValue;

                return _displayNames[stringValue];
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
