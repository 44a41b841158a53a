using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    /// <summary>
    /// Provides extension methods for obtaining the string representation of an enum value from its description attribute.
    /// </summary>
    public static class EnumDescription
    {
        /// <summary>
        /// Retrieves the string representation of an enum value from its description attribute.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>The string representation of the enum value.</returns>
        public static string GetDescription(this Enum value)
        {
            // The plain name is the fallback for values with no Description attribute, and for
            // combined or undefined values whose ToString has no matching field, where GetField
            // returns null and the exception is swallowed.
            string result = value.ToString();

            try
            {
                if (value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false) is DescriptionAttribute[] attributes && attributes.Length > 0)
                    result = attributes[0].Description;
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Retrieves an array of descriptions for all fields of an enum type.
        /// </summary>
        /// <param name="enumType">The enum type.</param>
        /// <returns>An array of descriptions for the enum fields.</returns>
        public static string[] GetDescriptions(Type enumType)
        {
            List<string> list = new List<string>();

            try
            {
                // GetFields returns the value__ backing field as a special name, which is skipped;
                // order follows field declaration.
                foreach (FieldInfo field in enumType.GetFields())
                {
                    if (!field.IsSpecialName)
                    {
                        string description = field.Name;
                        if (field.GetCustomAttributes(typeof(DescriptionAttribute), false) is DescriptionAttribute[] descAttrs && descAttrs.Length > 0)
                            description = descAttrs[0].Description;

                        list.Add(description);
                    }
                }
            }
            catch { }

            return list.ToArray();
        }
    }
}
