/*
 * Checks the text extensions that turn layout and protocol text into DesktopLayout and
 * RemoteProtocol members, and the TryResolve container extension.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra.Services;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Xunit;

namespace EvteTo.Elbelix.Client.Tests
{
    public class ExtensionsTests
    {
        [Fact]
        public void LayoutAndProtocolTextParseToContractMembers()
        {
            // Named layouts match in any letter case, and give no width or height.
            Assert.Equal(DesktopLayout.WindowLarge, "windowLarge".ValueToDesktopLayout(out _, out _));
            Assert.Equal(DesktopLayout.WindowSmall, "WINDOWSMALL".ValueToDesktopLayout(out _, out _));
            Assert.Equal(DesktopLayout.Fullscreen, "FullScreen".ValueToDesktopLayout(out _, out _));
            Assert.Equal(DesktopLayout.MultiMonitor, "multimonitor".ValueToDesktopLayout(out var noWidth, out _));
            Assert.Null(noWidth);

            // Text of the form WxH gives Windowed with both sizes; a zero size or a third part
            // gives null.
            Assert.Equal(DesktopLayout.Windowed, "1280x720".ValueToDesktopLayout(out var width, out var height));
            Assert.Equal((1280, 720), (width, height));
            Assert.Null("0x720".ValueToDesktopLayout(out _, out _));
            Assert.Null("1280x720x2".ValueToDesktopLayout(out _, out _));

            Assert.Equal(RemoteProtocol.PCoIP, "pcoip".ValueToRemoteProtocol());
            Assert.Equal(RemoteProtocol.RDP, "Rdp".ValueToRemoteProtocol());
            Assert.Equal(RemoteProtocol.Blast, "BLAST".ValueToRemoteProtocol());
            // Text naming no known protocol gives null instead of throwing.
            Assert.Null("vnc".ValueToRemoteProtocol());
        }

        [Fact]
        public void TryResolveGivesNullForAnUnregisteredType()
        {
            var container = new UnityContainerExtension(new UnityContainer());
            container.RegisterInstance<IFileService>(new FileService());
            Assert.IsType<FileService>(container.TryResolve<IFileService>());
            // Nothing is registered for IRegistryService, so TryResolve must give null.
            Assert.Null(container.TryResolve<IRegistryService>());
        }
    }
}
