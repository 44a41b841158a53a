/*
 * Lists the properties of a type that carry attribute T; by default only public instance
 * properties are listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

public static class PropertyExtension
{
    public static IEnumerable<PropertyInfo> GetProperties<T>(this Type type, BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty) where T : Attribute
    {
        // A property that carries T more than once makes GetCustomAttribute throw
        // AmbiguousMatchException.
        return type.GetProperties(bindingFlags).Where(pi => pi.GetCustomAttribute<T>() != null);
    }
}
