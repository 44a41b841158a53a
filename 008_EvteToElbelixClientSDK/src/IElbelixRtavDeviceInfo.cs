/*
 * Declares a device record with a settable string Id and Name.
 */
namespace EvteTo.Elbelix.Client.SDK
{
    public interface IElbelixRtavDeviceInfo
    {
        string Id { get; set; }
        string Name { get; set; }
    }
}
