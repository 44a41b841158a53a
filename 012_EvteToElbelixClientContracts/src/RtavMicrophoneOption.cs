namespace EvteTo.Elbelix.Client.Contracts
{
    /// <summary>
    /// Which microphones are redirected for RTAV.
    /// </summary>
    public enum RtavMicrophoneOption
    {
        All,
        Default,    // Only the Client Local Default Microphone is redirected.
        Preferred   // Only the Preferred Microphone is redirected.
    }
}
