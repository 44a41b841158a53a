/*
 * Wraps one policy value with its key name, value name, scope and presence. Typed readers return
 * it as a nullable struct with an optional default, a string, a multi-string array or a
 * SecureString.
 */
using System.Collections.Generic;
using System.Security;

namespace EvteTo.Elbelix.Client.Contracts.Preferences
{
    public interface IGroupPolicy
    {
        bool? Present { get; }
        object Data { get; }
        RegScope Scope { get; }
        string KeyName { get; }
        string ValueName { get; }
        T? GetValue<T>(T? defaultValue = null) where T : struct;
        string GetValue();
        string[] GetMultiStringValue();
        SecureString GetSecureValue();

        /// <summary>
        /// Helper to implement a generic method in Contracts
        /// </summary>
        IEnumerable<T> GetValues<T>();
    }
}
