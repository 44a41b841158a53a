namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>
    /// This class provides info necessary to determine the state of the network connection.
    /// </summary>
    public interface IElbelixNetworkQualityState
    {  
        /// <summary>
        /// Retrieves the nominal current connection characteristics. Use these parameters to determine the ideal bitrate, FPS, and quality settings.
        /// </summary>
        ElbelixParameters Parameters { get; }
    }
}
