/*
 * Creates a session's storage and USB views, plus one view per storage drive or USB device within
 * that session.
 */
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface ISessionViewFactory
    {
        ISessionView CreateSessionStorageView(ISession session);

        ISessionView CreateSessionUsbView(ISession session);

        IStorageDriveView CreateStorageDriveView(IStorageDrive drive, ISession session);

        IUsbDeviceView CreateUsbDeviceView(IUsbDevice usbDevice, ISession session);
    }
}
