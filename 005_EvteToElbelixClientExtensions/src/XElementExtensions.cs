/*
 * Reads and builds XML: RequireElement finds or adds a child matched by name and an optional
 * attribute, and GetAttributeValue reads an attribute as a typed value, falling back to a default.
 */
using System;
using System.Xml.Linq;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class XElementExtensions
    {
        /// <summary>
        /// Require an element exists with qualified name and optional matching attribute
        /// </summary>
        public static XElement RequireElement(
            this XElement element, string name, string key = null, string value = null)
        {
            // The first child with the name is returned. When key is given, children whose
            // attribute is missing, or whose value CompareNoCase reports as different, are
            // skipped. If nothing matches, the new child is added, so a repeat call with the same
            // arguments finds it.
            foreach (var child in element.Elements(name))
            {
                if (key != null)
                {
                    var attribute = child.Attribute(key);
                    if (attribute == null || attribute.Value?.CompareNoCase(value) != 0)
                        continue;
                }

                return child;
            }

            // create new
            var newElement = new XElement(name);
            if (key != null)
            {
                newElement.SetAttributeValue(key, value);
            }

            // append child
            element.Add(newElement);
            // return
            return newElement;
        }

        public static T GetAttributeValue<T>(
            this XElement element, string name, T defaultValue = default)
        {
            var attribute = element.Attribute(name);
            if (attribute == null)
            {
                return defaultValue;
            }

            var resultType = typeof(T);
            var strValue = attribute.Value;

            // Enums are tested first because they also implement IConvertible. A name that matches
            // (case-sensitive) or a defined integer is accepted, and an undefined number such as
            // "99" falls through to defaultValue.
            if (resultType.IsEnum)
            {
                if (Enum.IsDefined(resultType, strValue))
                {
                    return (T)Enum.Parse(resultType, strValue);
                }
                if (int.TryParse(strValue, out int num) && Enum.IsDefined(resultType, num))
                {
                    return (T)Enum.ToObject(resultType, num);
                }
            }
            else if (resultType.GetInterface("System.IConvertible") != null)
            {
                // Conversion failures are swallowed, so text like "abc" read as an int gives
                // defaultValue. Types without IConvertible always get defaultValue.
                try
                {
                    return (T)Convert.ChangeType(strValue, resultType);
                }
                catch
                {
                }
            }

            return defaultValue;
        }
    }
}
