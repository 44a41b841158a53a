/*
 * Builds the view models for sessions, storage drives and USB devices by resolving them from the
 * container. Each constructor argument that the container cannot supply is passed as a (type,
 * instance) pair, so the concrete view models receive the given session, drive or device.
 */
using Prism.Ioc;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.ViewModels.Settings;

namespace EvteTo.Elbelix.Client.UI.Services;

public class SessionViewFactory : ISessionViewFactory
{
    private readonly IContainerProvider container;

    public SessionViewFactory(IContainerProvider container)
    {
        this.container = container;
    }

    public ISessionView CreateSessionStorageView(ISession session)
    {
        return container.Resolve<SessionStorageViewModel>((typeof(ISession), session));
    }

    public ISessionView CreateSessionUsbView(ISession session)
    {
        return container.Resolve<SessionUsbViewModel>((typeof(ISession), session));
    }

    public IStorageDriveView CreateStorageDriveView(IStorageDrive drive, ISession session)
    {
        return container.Resolve<StorageDriveViewModel>((typeof(IStorageDrive), drive), (typeof(ISession), session));
    }

    public IUsbDeviceView CreateUsbDeviceView(IUsbDevice usbDevice, ISession session)
    {
        // Unlike the other factories, this passes the session's Preference registered as
        // ISessionPreference rather than the session itself.
        return container.Resolve<UsbDeviceViewModel>((typeof(IUsbDevice), usbDevice), (typeof(ISessionPreference), session.Preference));
    }
}
