/*
 * A USB device's two auto-connect settings: on client startup and on insertion.
 */
namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IUsbDeviceView
    {
        bool AutoConnectUsbOnStartup { get; set; }

        bool AutoConnectUsbOnInsert { get; set; }
    }
}
