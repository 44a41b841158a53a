using Microsoft.Extensions.Localization;
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    /// <summary>
    /// Provides extension methods for localizing and formatting enum values.
    /// </summary>
    public static class EnumLocalizerExtensions
    {
        /// <summary>
        /// Returns the localized display name of an enumeration value.
        /// </summary>
        /// <param name="localizer">The string localizer.</param>
        /// <param name="value">The enumeration value.</param>
        /// <param name="type">The type of the enumeration.</param>
        /// <returns>The localized display name of the enumeration value.</returns>
        public static string GetDisplayName(this IStringLocalizer localizer, object value, Type type)
        {
            // A value with no field of that name, such as a combined flag, makes fieldInfo null
            // and this throws.
            var fieldInfo = type.GetField(value.ToString());
            var attr = fieldInfo.GetCustomAttribute<DisplayAttribute>();
            // The Display Name is used as the resource key, not as literal text; without the
            // attribute the field name is the key.
            return localizer.GetString(attr?.Name ?? fieldInfo.Name);
        }

        /// <summary>
        /// Returns the localized display name of an enumeration value.
        /// </summary>
        /// <typeparam name="T">The type of the enumeration.</typeparam>
        /// <param name="localizer">The string localizer.</param>
        /// <param name="value">The enumeration value.</param>
        /// <returns>The localized display name of the enumeration value.</returns>
        public static string GetDisplayName<T>(this IStringLocalizer localizer, T value) where T : Enum
        {
            return localizer.GetDisplayName(value, typeof(T));
        }

        /// <summary>
        /// Retrieves an array of display names for the enumeration type with optional filtering.
        /// </summary>
        /// <param name="localizer">The string localizer.</param>
        /// <param name="type">The type of the enumeration.</param>
        /// <param name="filter">An optional filter predicate.</param>
        /// <returns>An array of display names.</returns>
        public static string[] GetDisplayNames(this IStringLocalizer localizer, Type type, Predicate<FieldInfo> filter = null)
        {
            var list = new System.Collections.Generic.List<string>();
            foreach (var item in type.GetFields())
            {
                // Skips the value__ backing field of the enum.
                if (item.IsSpecialName) 
                    continue;

                // The filter sees each field, so entries can be excluded while keeping declaration
                // order for the rest.
                if (filter == null || filter(item))
                {
                    var attr = item.GetCustomAttribute<DisplayAttribute>();
                    list.Add(localizer.GetString(attr?.Name ?? item.Name));
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Retrieves an array of display names for the enumeration type with optional filtering.
        /// </summary>
        /// <typeparam name="T">The type of the enumeration.</typeparam>
        /// <param name="localizer">The string localizer.</param>
        /// <param name="filter">An optional filter predicate.</param>
        /// <returns>An array of display names.</returns>
        public static string[] GetDisplayNames<T>(this IStringLocalizer localizer, Predicate<FieldInfo> filter = null) where T : Enum
        {
            return localizer.GetDisplayNames(typeof(T), filter);
        }
    }
}
