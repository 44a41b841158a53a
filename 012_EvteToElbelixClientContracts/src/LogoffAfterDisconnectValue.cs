namespace EvteTo.Elbelix.Client.Contracts
{
    /// <summary>
    /// Negative means log off at once, zero means never; positive values are minutes.
    /// </summary>
    public enum LogoffAfterDisconnectValue
    {
        Immediately = -1,
        Never = 0,
        /// <summary>
        /// 1 stands for the 15 minute choice, not one minute.
        /// </summary>
        MinMinutes = 1 // Actual value for 15 minutes.
    }
}
