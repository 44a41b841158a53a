/*
 * Supplies settings view models for remote entitlements and converts between stored session
 * preferences and them. It holds fixed catalogs of desktop layouts, resolutions, DPI scalings and
 * remote protocols. Each catalog is built once, on first read, and then reused. When a layout is
 * read or written, group policy takes precedence over the user's preference. Layout and display
 * changes are announced through the event aggregator rather than returned. Entitlement item view
 * models are resolved from the container with their entitlement and server injected.
 */
using Microsoft.Extensions.Localization;
using Prism.Events;
using Prism.Ioc;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.ViewModels;
using EvteTo.Elbelix.Client.UI.ViewModels.Settings;

namespace EvteTo.Elbelix.Client.UI.Services;

public class EntitlementItemService : IEntitlementItemService
{
    private readonly IContainerExtension containerExtension;
    private readonly IStringLocalizer localizer;
    private readonly IEventAggregator eventAggregator;
    private readonly IGroupPolicies groupPolicies;

    public EntitlementItemService(IContainerExtension containerExtension, IEventAggregator eventAggregator,
                                  IGroupPolicies groupPolicies, IStringLocalizer localizer)
    {
        this.containerExtension = containerExtension;
        this.localizer = localizer;
        this.eventAggregator = eventAggregator;
        this.groupPolicies = groupPolicies;
    }

    /// <summary>
    /// Windowed appears once without a size and many times with a fixed size. An entry is therefore
    /// identified by its layout, custom width and custom height together, not by layout alone.
    /// </summary>
    private List<IDesktopLayoutView>? desktopLayouts;
    public IList<IDesktopLayoutView> FullDesktopLayouts => desktopLayouts ??= new List<IDesktopLayoutView>
    {
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer),
        new DesktopLayoutViewModel(DesktopLayout.WindowLarge, localizer),
        new DesktopLayoutViewModel(DesktopLayout.WindowSmall, localizer),
        new DesktopLayoutViewModel(DesktopLayout.MultiMonitor, localizer),
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 640, CustomHeight = 480},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 800, CustomHeight = 600},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 1024, CustomHeight = 768},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 1280, CustomHeight = 720},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 1280, CustomHeight = 800},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 1280, CustomHeight = 1024},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 1600, CustomHeight = 900},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 1600, CustomHeight = 1200},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 1920, CustomHeight = 1080},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 1920, CustomHeight = 1200},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 2048, CustomHeight = 1536},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 2560, CustomHeight = 1080},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 2560, CustomHeight = 1440},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 3840, CustomHeight = 2160},
        new DesktopLayoutViewModel(DesktopLayout.Windowed, localizer){CustomWidth = 7680, CustomHeight = 4320},
    };
    /// <summary>
    /// A new filtered list on every read: only the Windowed entries with a positive custom width,
    /// kept in catalog order.
    /// </summary>
    public IList<IDesktopLayoutView> CustomDesktopLayouts => FullDesktopLayouts.Where(d => d.DesktopLayout == DesktopLayout.Windowed && d.CustomWidth > 0).ToList();

    private List<IResolutionView>? resolutions;
    /// <summary>
    /// Built lazily like the layouts. A 0 by 0 entry comes first, followed by concrete sizes in
    /// ascending width order.
    /// </summary>
    public IList<IResolutionView> Resolutions => resolutions ??= new List<IResolutionView>
    {
        new ResolutionViewModel(0, 0, localizer),
        new ResolutionViewModel(640, 480, localizer),
        new ResolutionViewModel(800, 600, localizer),
        new ResolutionViewModel(1024, 768, localizer),
        new ResolutionViewModel(1280, 720, localizer),
        new ResolutionViewModel(1280, 800, localizer),
        new ResolutionViewModel(1280, 1024, localizer),
        new ResolutionViewModel(1600, 900, localizer),
        new ResolutionViewModel(1600, 1200, localizer),
        new ResolutionViewModel(1920, 1080, localizer),
        new ResolutionViewModel(1920, 1200, localizer),
        new ResolutionViewModel(2048, 1536, localizer),
        new ResolutionViewModel(2560, 1080, localizer),
        new ResolutionViewModel(2560, 1440, localizer),
        new ResolutionViewModel(3840, 2160, localizer),
        new ResolutionViewModel(7680, 4320, localizer),
    };

    private List<IDpiScalingView>? scalings;
    /// <summary>
    /// Built lazily, with a 0 entry ahead of the values 100 through 500.
    /// </summary>
    public IList<IDpiScalingView> Scalings => scalings ??= new List<IDpiScalingView>
    {
        new DpiScalingViewModel(0, localizer),
        new DpiScalingViewModel(100, localizer),
        new DpiScalingViewModel(125, localizer),
        new DpiScalingViewModel(150, localizer),
        new DpiScalingViewModel(175, localizer),
        new DpiScalingViewModel(200, localizer),
        new DpiScalingViewModel(250, localizer),
        new DpiScalingViewModel(300, localizer),
        new DpiScalingViewModel(350, localizer),
        new DpiScalingViewModel(400, localizer),
        new DpiScalingViewModel(450, localizer),
        new DpiScalingViewModel(500, localizer),
    };


    /// <summary>
    /// Keyed by protocol, so the named accessors and CreateRemoteProtocolViews hand out the same
    /// view instance for a given protocol.
    /// </summary>
    private Dictionary<RemoteProtocol, IRemoteProtocolView>? protocols;
    private IDictionary<RemoteProtocol, IRemoteProtocolView> ProtocolMap => protocols ??= new Dictionary<RemoteProtocol, IRemoteProtocolView>
    {
        {RemoteProtocol.Blast, new RemoteProtocolViewModel(RemoteProtocol.Blast, localizer)},
        {RemoteProtocol.PCoIP, new RemoteProtocolViewModel(RemoteProtocol.PCoIP, localizer)},
        {RemoteProtocol.RDP, new RemoteProtocolViewModel(RemoteProtocol.RDP, localizer)}
    };

    /// <summary>
    /// A fresh list on each read, but its items are the shared instances held in the map.
    /// </summary>
    public IList<IRemoteProtocolView> Protocols => ProtocolMap.Values.ToList();

    public IRemoteProtocolView BlastProtocol => ProtocolMap[RemoteProtocol.Blast];
    public IRemoteProtocolView PCoIPProtocol => ProtocolMap[RemoteProtocol.PCoIP];
    public IRemoteProtocolView RDPProtocol => ProtocolMap[RemoteProtocol.RDP];

    public IEntitlementView CreateEntitlementView(IEntitlement entitlement, IServer server)
    {
        // Resolves the concrete EntitlementItem, passing the entitlement and server as typed
        // overrides so the container fills in any other constructor dependencies.
        return containerExtension.Resolve<EntitlementItem>((typeof(IEntitlement), entitlement), (typeof(IServer), server));
    }

    public IDesktopLayoutView GetPreferredDesktopLayout(ISessionPreference preference)
    {
        // A policy layout wins over the user's choice; the custom size then counts as zero, so a
        // policy of Windowed gives the plain Windowed entry, the first.
        var layout = groupPolicies.DesktopLayout ?? preference.DesktopLayout;
        var customWidth = groupPolicies.DesktopLayout == null ? preference.CustomWidth : 0;
        var customHeight = groupPolicies.DesktopLayout == null ? preference.CustomHeight : 0;
        var result = FullDesktopLayouts.FirstOrDefault(d => d.DesktopLayout == layout &&
                                                         d.CustomWidth == customWidth &&
                                                         d.CustomHeight == customHeight);
        // Fallback when nothing matches. For example, a preference of Windowed at 1366 by 768 is
        // not in the catalog, so the first entry, plain Windowed, is returned.
        return result ?? FullDesktopLayouts.First();
    }

    public void SetPreferredDesktopLayout(IEntitlement entitlement, ISessionPreference preference,
                                          IDesktopLayoutView? desktopLayout)
    {
        // While a policy fixes the layout, the user's choice is ignored and no event is published.
        // A null selection is also ignored.
        if (groupPolicies.DesktopLayout is null &&
            desktopLayout is not null)
        {
            preference.DesktopLayout = desktopLayout.DesktopLayout;
            preference.CustomHeight = desktopLayout.CustomHeight;
            preference.CustomWidth = desktopLayout.CustomWidth;

            // The event reads its values back from preference, so the three assignments above must
            // happen first.
            NotifyDesktopLayoutChanged(entitlement, preference);
        }
    }

    /// <summary>
    /// Can also be called on its own. It publishes whatever the preference currently holds, without
    /// checking group policy.
    /// </summary>
    public void NotifyDesktopLayoutChanged(IEntitlement entitlement, ISessionPreference preference)
    {
        eventAggregator
            .GetEvent<DesktopLayoutChangedEvent>()
            .Publish(new()
            {
                Entitlement = entitlement,
                DesktopLayout = preference.DesktopLayout,
                CustomHeight = preference.CustomHeight,
                CustomWidth = preference.CustomWidth
            });
    }

    public void NotifyApplicationDisplayChanged()
    {
        // Publishes with no payload, so subscribers learn only that the display changed.
        eventAggregator
            .GetEvent<ApplicationDisplayChangedEvent>()
            .Publish();
    }

    public IEnumerable<IRemoteProtocolView> CreateRemoteProtocolViews(IEnumerable<RemoteProtocol> protocols)
    {
        // The sequence is lazy, so each lookup runs only when it is enumerated. A protocol other
        // than Blast, PCoIP or RDP throws KeyNotFoundException at that point, not when this method
        // is called.
        return protocols.Select(protocol => ProtocolMap[protocol]);
    }
}
