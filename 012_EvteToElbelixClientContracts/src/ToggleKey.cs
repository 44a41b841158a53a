namespace EvteTo.Elbelix.Client.Contracts
{
    /// <summary>
    /// Indicates the type of toggle key state that is auto-synced
    /// from server end to client end.
    /// </summary>
    public enum ToggleKey
    {
        /// <summary>No toggle keys enabled for auto-sync.</summary>
        None = 0x0,

        /// <summary>Scroll lock enabled for auto sync.</summary>
        ScrollLock = 0x1,

        /// <summary>Num lock enabled for auto sync.</summary>
        NumLock = 0x2,

        /// <summary>Caps lock enabled for auto sync.</summary>
        CapsLock = 0x4,

        /// <summary>All available to-keys enabled for auto sync.</summary>
        All = ScrollLock | NumLock | CapsLock,
    }
}
