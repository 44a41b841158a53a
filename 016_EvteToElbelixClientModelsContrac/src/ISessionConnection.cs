/*
 * Defines the callback contract a session connection implements to hear about a remote session:
 * connecting, disconnecting and reconnecting, visibility, file copy progress and errors, folder
 * and geolocation redirection, network quality, display layout, and sign-in or sharing requests.
 * FileCopyType tells which of two copy channels a file copy event concerns.
 */
using System;
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Models.Contracts
{
    public enum FileCopyType
    {
        Clipboard,
        DnD
    }

    public interface ISessionConnection
    {                
        ISession Session { get; set; }        
        void OnConnected();
        void OnDisconnected(string error);
        void OnVisibilityChanged(bool visible);
        void OnReconnected();
        void OnReconnecting();
        void OnFileCopyError(FileCopyType type);
        void OnFileCopyProgress(FileCopyType type,int progress);
        void OnFolderRedirectionReady(ElbelixFolderRedirectionMode mode);
        void OnGeolocationRedirectionRequested();
        void OnNetworkQualityUpdated(IElbelixNetworkQualityState networkQuality);
        void OnShowAppSignInWindow(ElbelixAppSignInWindowRequest request, int timeoutInSeconds);
        /// <summary>
        /// The handler gets a response object; it sets WebrtcSharingPermission and calls
        /// SetWebrtcSharingPerm to send the answer back to the session.
        /// </summary>
        void OnWebrtcSharingPermRequested(WebrtcSharingResponse response);
        void OnGrabStateChanged(bool grabbed);
        void OnScreenCaptureReady();
        void OnDisplayLayoutChanged(DesktopLayout layout, double width, double height, IList<int> monitors);
        void OnNetworkQualitySettingEnableDisplayUpdate(bool enableDisplay);
        void OnNetworkQualitySettingIntervalUpdate(UInt32 interval);
        void OnSwitchTo();
        void OnMinimize();
    }
}
