using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>Named values the native layer reports (e.g. "@QualityState" of a network quality update).</summary>
    public class ElbelixParameters : Dictionary<string, object>
    {
        /// <summary>
        /// The value stored under name as T, or default(T) when there is none. The native layer
        /// gives every value as text: a list is its lines, a secret or an enum is made from the text.
        /// </summary>
        public T GetValue<T>(string name)
        {
            if (!TryGetValue(name, out object value) || value == null)
            {
                return default(T);
            }
            if (value is T typed)
            {
                return typed;
            }
            Type type = typeof(T);
            if (value is string text)
            {
                if (type.IsAssignableFrom(typeof(List<string>)))
                {
                    return (T)(object)text.Split('\n', StringSplitOptions.RemoveEmptyEntries).ToList();
                }
                if (type == typeof(SecureString))
                {
                    return (T)(object)new NetworkCredential(string.Empty, text).SecurePassword;
                }
                if (type.IsEnum)
                {
                    return (T)Enum.Parse(type, text, true);
                }
            }
            return (T) (type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type));
        }
    }

    /// <summary>Named values of an authentication request, keyed by ElbelixAuthParamNames.</summary>
    public class ElbelixAuthenticationParameters : ElbelixParameters
    {
    }
}
