/*
 * Copies one sign-in step's error and flags from the SDK authentication once, at construction, and
 * exposes its parameters as a string-keyed dictionary by forwarding every lookup and edit to the
 * SDK parameter object. Subclasses supply only Name.
 */
namespace EvteTo.Elbelix.Client.Models.Authentications
{
    using System.Collections;
    using System.Collections.Generic;
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.SDK;

    /// <summary>
    /// One sign-in step the server asks for: the error, re-authentication flags and named
    /// parameters of the SDK authentication, and the server to answer. Name keys the screen.
    /// </summary>
    public abstract class AuthenticationScreen : IAuthenticationScreen
    {
        private readonly ElbelixAuthenticationParameters parameters;

        protected AuthenticationScreen(IServer server, IElbelixAuthentication authentication)
        {
            Server = server;
            Error = authentication.Error;
            IsReAuthentication = authentication.IsReAuthentication;
            HasPartnerAppCredential = authentication.HasPartnerAppCredential;
            // A null parameter set is replaced by an empty one, so every member below can use
            // parameters without a null check, and edits then go to that private empty set.
            parameters = authentication.Parameters ?? new ElbelixAuthenticationParameters();
        }

        public abstract string Name { get; }

        public string Error { get; }

        public IServer Server { get; }

        public bool? IsReAuthentication { get; }

        public bool? HasPartnerAppCredential { get; }

        /// <summary>
        /// A missing key yields null, so callers can probe optional parameters without first
        /// calling ContainsKey.
        /// </summary>
        public object this[string key] => parameters.TryGetValue(key, out object value) ? value : null;

        public int Count => parameters.Count;

        public IEnumerable<string> Keys => parameters.Keys;

        public bool ContainsKey(string key) => parameters.ContainsKey(key);

        public T GetValue<T>(string key) => parameters.GetValue<T>(key);

        /// <summary>
        /// Checks the key first, so a missing key returns false with value set to default(T), for
        /// example 0 for int, and GetValue is never called for it.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            bool found = parameters.ContainsKey(key);
            value = found ? parameters.GetValue<T>(key) : default(T);
            return found;
        }

        public void Add(string key, object value) => parameters.Add(key, value);

        public bool Remove(string key) => parameters.Remove(key);

        public void Clear() => parameters.Clear();

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => parameters.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
