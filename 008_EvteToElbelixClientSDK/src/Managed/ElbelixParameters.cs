using System;
using System.Collections.Generic;

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>Named values the native layer reports (e.g. "@QualityState" of a network quality update).</summary>
    public class ElbelixParameters : Dictionary<string, object>
    {
        /// <summary>The value stored under name as T, or default(T) when there is none.</summary>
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
            return (T) (type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type));
        }
    }

    /// <summary>Named values of an authentication request, keyed by ElbelixAuthParamNames.</summary>
    public class ElbelixAuthenticationParameters : ElbelixParameters
    {
    }
}
