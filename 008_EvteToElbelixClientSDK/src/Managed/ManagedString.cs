using EvteTo.Elbelix.Client.SDK.Utils;

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>
    /// A null-terminated UTF-8 string handed over by the native client library.
    /// </summary>
    internal unsafe struct ManagedString
    {
        private readonly sbyte* mValue;

        public ManagedString(sbyte* value)
        {
            mValue = value;
        }

        /// <summary>The text as a .NET string; null for a null pointer.</summary>
        public string UTF8()
        {
            return NativeText.FromUtf8(mValue);
        }
    }
}
