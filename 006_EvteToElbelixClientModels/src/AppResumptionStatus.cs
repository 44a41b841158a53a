namespace EvteTo.Elbelix.Client.Models
{
    /// <summary>
    /// Status of an app session resumption.
    /// </summary>
    public enum AppResumptionStatus
    {
        /// <summary>
        /// Starting state before any resumption is planned.
        /// </summary>
        Init,
        ToDo,
        Ready,
        Done,
    }
}
