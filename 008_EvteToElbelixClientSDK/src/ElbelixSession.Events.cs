/*
 * Turns the native session event callback into managed events. The native side calls
 * OnEventCallback with an event kind and an untyped argument pointer, and each case reads that
 * pointer in the layout its event uses: one byte, a 32-bit int, a native char string or two uints.
 * Events that only mark a state change raise with the session itself.
 */
using evteto.elbelix.client;

namespace EvteTo.Elbelix.Client.SDK
{
    internal partial class ElbelixSession
    {
        /// <summary>
        /// Always returns 0; event kinds without a case are ignored. The meaning of args depends on
        /// the event, so each case reads it in its own layout before raising.
        /// </summary>
        private unsafe int OnEventCallback(NativeTypes.SizedBlock16AQ* session, HzEvent @event, void* args, ulong argSize, void* clientData)
        {
            // Event kinds with no case fall out of the switch without reading args at all.
            switch (@event)
            {
                case HzEvent.EventSessionConnected:
                    Connected.Raise(this);
                    break;
                case HzEvent.EventSessionVisibilityChanged:
                    // The argument is a single byte; any nonzero value raises true and zero raises
                    // false.
                    VisibilityChanged.Raise(*(byte*)args != 0);
                    break;
                case HzEvent.EventSessionReconnecting:
                    Reconnecting.Raise(this);
                    break;
                case HzEvent.EventSessionReconnected:
                    Reconnected.Raise(this);
                    break;
                case HzEvent.EventSessionDisconnected:
                    // Here args is read as a pointer to a native char string, which is turned into
                    // a managed string for the event.
                    Disconnected.Raise(new ManagedString((sbyte*)args).UTF8());
                    break;
                case HzEvent.EventFileCopyPasteProgress:
                    FileCopyPasteProgress.Raise(*(int*)args);
                    break;
                case HzEvent.EventFileCopyPasteError:
                    // The code arrives as a 32-bit int and is cast as is, so a value the enum does
                    // not name still reaches handlers as that number.
                    FileCopyPasteError.Raise((ElbelixFileCopyPasteResult)(*(int*)args));
                    break;
                case HzEvent.EventFileDragDropProgress:
                    FileDragDropProgress.Raise(*(int*)args);
                    break;
                case HzEvent.EventFileDragDropError:
                    FileDragDropError.Raise((ElbelixFileDragDropResult)(*(int*)args));
                    break;
                case HzEvent.EventFolderRedirectionReady:
                    FolderRedirectionReady.Raise((ElbelixFolderRedirectionMode)(*(int*)args));
                    break;
                case HzEvent.EventGeolocationRedirectionRequested:
                    GeolocationRedirectionRequested.Raise(this);
                    break;
                case HzEvent.EventHookedHotKeyPressed:
                    // The key at offset 0 and the modifier at offset 4, as RegisterHookedHotKey takes them.
                    if (args != null)
                    {
                        HookedHotKeyPressed.Raise(new ElbelixHotKey { key = *(uint*)args, modifier = *(uint*)((nint)args + 4) });
                    }
                    break;
            }
            return 0;
        }
    }
}
