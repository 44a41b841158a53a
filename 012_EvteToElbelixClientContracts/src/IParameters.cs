/*
 * String-keyed, enumerable bag of object values with typed reads, add, remove and clear.
 */
using System.Collections.Generic;



namespace EvteTo.Elbelix.Client.Contracts {
   public interface IParameters : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>>, System.Collections.IEnumerable {
      object this[string key] { get; }

      int Count { get; }

      IEnumerable<string> Keys { get; }

      bool ContainsKey(string key);

      T GetValue<T>(string key);

      /// <summary>
      /// Typed read that reports success through its bool result.
      /// </summary>
      bool TryGetValue<T>(string key, out T value);

      void Add(string key, object value);

      bool Remove(string key);

      void Clear();
   }
}
