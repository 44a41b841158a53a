/*
 * Internal contract for whatever holds the SDK remote host. It is paired with mitigation request
 * and release, a ready signal, and show and hide operations for adorned and overlaid content.
 */
using System.Windows;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Remote.Services
{
    interface IRemoteHostContainer
    {
        ElbelixRemoteHost ElbelixRemoteHost { get; }

        void RequestAirspaceMitigation();

        void ReleaseAirspaceMitigation();

        void SetRemoteHostReady();

        void ShowAdornedContent(UIElement adorner);

        void HideAdornedContent();

        void ShowOverlaidContent(UIElement overlay);

        void HideOverlaidContent();
    }
}
