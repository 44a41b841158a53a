using System;
using System.Threading.Tasks;
using System.Windows;
using EvteTo.Elbelix.Client.Remote.Services;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Remote.Views
{
    /// <summary>
    /// Interaction logic for RemoteWindow.xaml
    /// </summary>
    public partial class RemoteWindow : EvteTo.Elbelix.Client.Controls.ModernWindow, IRemoteHostContainer
    {
        /// <summary>
        /// Counts overlay and adorner users. Offscreen mode turns on at the first request and off
        /// only when the count returns to zero, so each request needs one matching release.
        /// </summary>
        private int airspaceMitigation = 0;

        private int adornerGeneration = 0;

        public ElbelixRemoteHost ElbelixRemoteHost { get; private set; }

        public RemoteWindow(IElbelixRemoteContext hzRemoteContext)
        {
            this.InitializeComponent();

            // The size starts at zero, so the window shows no content area until the remote host
            // is embedded by SetRemoteHostReady.
            this.Width = 0;
            this.Height = 0;

            this.ElbelixRemoteHost = new ElbelixRemoteHost(hzRemoteContext)
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
            };
        }

        /// <summary>
        /// The host needs the window handle, which exists only once the source is initialized.
        /// Creating it in the constructor would have no handle to use.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // Create the elbelix remote host control after received window source initialized callback.
            this.ElbelixRemoteHost.Create(this.Handle());
        }

        public void RequestAirspaceMitigation() 
        {
            // Only the transition from 0 to 1 switches modes, so nested requests do not toggle the
            // host again.
            if (++airspaceMitigation == 1) 
            {
                // Convert the host control to offscreen mode to avoid airspace issues.
                this.ElbelixRemoteHost.IsOffscreenMode = true;
            }
        }

        public void ReleaseAirspaceMitigation() 
        {
            // A release with no matching request drives the count below zero. Later requests then
            // never reach 1 and never switch offscreen.
            if (--airspaceMitigation == 0) 
            {
                // Convert the host control to normal mode when all airspace users have completed their action.
                this.ElbelixRemoteHost.IsOffscreenMode = false;
            }
        }

        public void ShowAdornedContent(UIElement adorner)
        {
            this.RequestAirspaceMitigation();

            this.adornerGeneration++;
            this.RemoteHostOverlay.SetAdorner(adorner);
        }

        public void HideAdornedContent()
        {
            // Offscreen mode ends at once, but the adorner stays for 600 ms so its closing
            // animation can finish.
            this.ReleaseAirspaceMitigation();

            // Delay the removal of the adorner to complete the animation
            var generation = this.adornerGeneration;
            Task.Delay(600).ContinueWith((task, _) =>
            {
                // The continuation runs on a pool thread, so the adorner is cleared through the
                // dispatcher. IsWindow skips the clear if the window is gone by then.
                SafeDispatcher.BeginInvoke(this, () =>
                {
                    if (this.IsWindow() && generation == this.adornerGeneration)
                    {
                        this.RemoteHostOverlay.SetAdorner(null);
                    }
                });
            }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public void ShowOverlaidContent(UIElement overlay)
        {
            this.RequestAirspaceMitigation();

            this.RemoteHostOverlay.SetContent(overlay);
        }

        public void HideOverlaidContent()
        {
            this.ReleaseAirspaceMitigation();
            this.RemoteHostOverlay.SetContent(null);
        }

        /// <summary>
        /// Repeated ready notifications are harmless because the host is only assigned when it is
        /// not already the child.
        /// </summary>
        public void SetRemoteHostReady()
        {
            // Embed the elbelix remote hosy control into the window when view model notify it.
            if (this.RemoteHost.Child != this.ElbelixRemoteHost)
            {
                this.RemoteHost.Child = this.ElbelixRemoteHost;
            }
        }
    }
}
