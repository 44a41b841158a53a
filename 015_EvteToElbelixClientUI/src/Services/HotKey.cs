/*
 * Pairs a key code with modifier flags, compared by both fields so it can serve as a dictionary
 * key.
 */
using System.Windows;
using System.Windows.Interop;

namespace EvteTo.Elbelix.Client.UI.Services
{
    internal struct HotKey
    {
        public uint Key;
        public uint Modifier;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (GetType() != obj.GetType()) return false;
            HotKey hotKey = (HotKey)obj;
            return Key == hotKey.Key && Modifier == hotKey.Modifier;
        }

        /// <summary>
        /// Shift binds tighter than XOR: Key 1 and Modifier 2 give 4 ^ 2 = 6.
        /// </summary>
        public override int GetHashCode() => (int)Key << 2 ^ (int)Modifier;
    }
}
