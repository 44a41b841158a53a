/*
 * Backs the view of one entitlement folder. On each navigation it reads the folder name, a region
 * manager and a server from the parameters. It then rebuilds the displayed list from the server's
 * entitlements, keeping only those in that folder, and restores a selection. Commands launch the
 * selected item, ask for a refresh, open the edit view, or remove an item after confirmation and
 * write the remaining ids back to the server. Event aggregator subscriptions rebuild the list when
 * a folder is added, select a browsed entitlement and refresh icons. The icons subscription is
 * opened in OnNavigatedTo and closed in OnNavigatedFrom, so those calls must alternate.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Microsoft.Extensions.Localization;
using ModernWpf.Controls;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;
using EvteTo.Elbelix.Client.UI.Views;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

/// <summary>
/// Most members need a server set by OnNavigatedTo, so commands used before the first navigation
/// have no list or server to work with.
/// </summary>
internal class FolderEntitlementsViewModel : BindableBase, INavigationAware
{
    private readonly IContentDialogService contentDialogService;
    private readonly IEventAggregator eventAggregator;
    private readonly IEntitlementItemService entitlementItemService;
    private readonly IGroupPolicies groupPolicies;
    private readonly IPreference preference;
    private readonly IApplicationService applicationService;
    private IRegionManager regionManager;
    private IServer server;
    private IEntitlementView selectedItem;
    private DelegateCommand refreshEntitlementsCommand;
    private DelegateCommand editFolderCommand;
    private DelegateCommand<IEntitlementView> removeCommand;
    private DelegateCommand<IEntitlementView> toggleLaunchItemFavoriteCommand;
    private DelegateCommand defaultCommand;
    /// <summary>
    /// UpdateDisplayEntitlementItems replaces this collection with a new instance each time. Only
    /// RemoveCommand changes it in place.
    /// </summary>
    private ObservableCollection<IEntitlementView> displayEntitlementItems;
    private bool selectedItemAutoFocused;
    /// <summary>
    /// Created lazily. The view attaches its ListView here, and the browse handler uses it to
    /// scroll the selected item into view.
    /// </summary>
    private AttachableBehavior<ListView> entitlementsListView;
    /// <summary>
    /// Token for the icons-ready subscription made in OnNavigatedTo.
    /// </summary>
    private SubscriptionToken iconsReadyToken;
    private string name;
    public string RegionName => "ServerHomeViewRegion";

    public IAttachableBehavior EntitlementsListView => entitlementsListView ?? (entitlementsListView = new AttachableBehavior<ListView>());

    public string Name
    {
        get => name;
        set => SetProperty(ref name, value);
    }

    public bool SelectedItemAutoFocused
    {
        get => selectedItemAutoFocused;
        set => SetProperty(ref selectedItemAutoFocused, value);
    }

    /// <summary>
    /// True when the server is anonymously authenticated or the policy value is exactly true. A
    /// missing server counts as not anonymous.
    /// </summary>
    public bool IsFavoriteModeDisabled => (server?.IsAnonymousAuthenticated ?? false) || groupPolicies.HideFavoriteInToolbar == true;

    public ObservableCollection<IEntitlementView> DisplayEntitlementItems
    {
        get => displayEntitlementItems;
        private set => SetProperty(ref displayEntitlementItems, value);
    }

    public IEntitlementView SelectedItem
    {
        get => selectedItem;
        set => SetProperty(ref selectedItem, value);
    }

    /// <summary>
    /// Runs the selected item's launch command. Nothing happens when no item is selected.
    /// </summary>
    public DelegateCommand DefaultCommand => defaultCommand ?? (defaultCommand = new DelegateCommand(() => SelectedItem?.LaunchCommand.Execute()));

    /// <summary>
    /// Asks the current server to refresh its launch item list, passing false. Nothing happens
    /// before a server is known.
    /// </summary>
    public DelegateCommand RefreshEntitlementsCommand => refreshEntitlementsCommand ?? (refreshEntitlementsCommand = new DelegateCommand(() => server?.RequestRefreshLaunchItemList(false)));

    /// <summary>
    /// Navigates the region to the edit view, then announces an EditFolder action. The parameters
    /// carry this same collection instance and name, with newCreated set to false.
    /// </summary>
    public DelegateCommand EditEntitlements => editFolderCommand ?? (editFolderCommand = new DelegateCommand(async () =>
    {
        regionManager.RequestNavigate(RegionName, nameof(CreateOrEditEntitlementFolderView), CreateNavigationParametersForEditFolder(displayEntitlementItems, Name, newCreated: false));

        eventAggregator.GetEvent<EntitlementFolderUpdateEvent>()?.Publish(new EntitlementFolderUpdateEventArgs { ActionType = EntitlementFolderActions.EditFolder });
    }));

    public DelegateCommand<IEntitlementView> RemoveCommand => removeCommand ?? (removeCommand = new DelegateCommand<IEntitlementView>(async (IEntitlementView item) =>
    {
        // Only the Primary button result goes on. ConfigureAwait(true) keeps the rest on the UI
        // thread, which the bound collection and selection need.
        if (await ShowContentDialogAsync(Resources.DeleteEntitlement_Text,
                                         Resources.DeleteEntitlementDesc_Text,
                                         Resources.YES_Text,
                                         Resources.Cancel_Text,
                                         ContentDialogButton.Primary).ConfigureAwait(true) == ContentDialogResult.Primary)
        {
            // The id is captured before removal so the selection can be found again after the list
            // is rebuilt.
            var selectedId = SelectedItem?.Entitlement.Id;
            DisplayEntitlementItems.Remove(item);

            // The remaining ids, in display order, become the folder's new contents.
            var folderItemIds = DisplayEntitlementItems.Select(a => a.Entitlement.Id).ToList();

            // The name is passed as both arguments, so the folder keeps its name.
            var editRet = server.UpdateEntitlementFolder(name, name, folderItemIds);

            // Rebuilds from the server so the list reflects the stored folder rather than the
            // local removal, which a failed update brings back. The rebuilt list holds new items,
            // so the selection is found again by id; the removed item falls back.
            UpdateDisplayEntitlementItems();
            SelectedItem = DisplayEntitlementItems.FirstOrDefault(a => a.Entitlement.Id == selectedId);
            // If the removed item was the selection, this falls back to the last used desktop,
            // then to the first item.
            UpdateSelectedItem(server.LastUsedDesktop);

            if (editRet)
            {
                // The list only reaches this check after a successful update. If no ids remain,
                // the folder is now empty and a DeleteFolder action is announced.
                if (folderItemIds?.Any() != true)
                {
                    eventAggregator.GetEvent<EntitlementFolderUpdateEvent>()?.Publish(new EntitlementFolderUpdateEventArgs { ActionType = EntitlementFolderActions.DeleteFolder });
                }
            }
        }
    }));

    /// <summary>
    /// Builds a readable dialog with the given button texts and default button, then shows it over
    /// the main window with this view model as context.
    /// </summary>
    public Task<ContentDialogResult> ShowContentDialogAsync(string title, string content, string? primaryButton = null, string? secondaryButton = null, ContentDialogButton defaultButton = ContentDialogButton.Primary)
    {
        var dialog = contentDialogService.CreateReadableContentDialog(title, content);
        dialog.PrimaryButtonText = primaryButton;
        dialog.SecondaryButtonText = secondaryButton;
        dialog.DefaultButton = defaultButton;

        return contentDialogService.ShowAsync(dialog, System.Windows.Application.Current.MainWindow, this);
    }

    /// <summary>
    /// An existing selection is kept. Otherwise the item whose id equals lastUsedDesktop is chosen,
    /// then the first item. For example, with no selection and "d1" not in the list, the first item
    /// is chosen. On an empty list the selection stays null.
    /// </summary>
    public void UpdateSelectedItem(string lastUsedDesktop = null)
    {
        if (SelectedItem == null && !string.IsNullOrEmpty(lastUsedDesktop))
        {
            SelectedItem = DisplayEntitlementItems.FirstOrDefault(a => a.Entitlement.Id == lastUsedDesktop);
        }

        if (SelectedItem == null)
        {
            SelectedItem = DisplayEntitlementItems.FirstOrDefault();
        }
    }

    public FolderEntitlementsViewModel(IApplicationService applicationService, IEventAggregator eventAggregator, IPreference preference, IGroupPolicies groupPolicies, IContentDialogService contentDialogService, IEntitlementItemService entitlementItemService)
    {
        this.applicationService = applicationService;
        this.eventAggregator = eventAggregator;
        this.preference = preference;
        this.groupPolicies = groupPolicies;
        this.contentDialogService = contentDialogService;
        this.entitlementItemService = entitlementItemService;

        // Only AddFolder actions are handled, on the UI thread. EditFolder and DeleteFolder, which
        // this class publishes, are ignored here.
        this.eventAggregator.GetEvent<EntitlementFolderUpdateEvent>()?.Subscribe(args =>
        {
            if (args.ActionType == EntitlementFolderActions.AddFolder)
            {
                OnAddFolderEvent(args.EntitlementFolderName!);
            }
        }, ThreadOption.UIThread);


        // Browse events are subscribed only when the main window can be shown. The handler brings
        // the client up, then selects, focuses and scrolls to the browsed entitlement.
        if (applicationService.CanShowMainWindow)
        {
            eventAggregator.GetEvent<EntitlementBrowseEvent>().Subscribe(args =>
            {
                applicationService.OnClientShow();

                var entitlement = args?.Server.LookupEntitlement(args.Entitlement);
                // This returns when the lookup fails or the list has not been built yet, such as
                // before the first navigation.
                if (entitlement == null || DisplayEntitlementItems == null)
                {
                    return;
                }

                var item = DisplayEntitlementItems.FirstOrDefault(item => item.Entitlement.Id == entitlement.Id);
                if (item != null)
                {
                    SelectedItem = item;
                    ForceSelectedItemGetFocus();
                    EntitlementsListView.GetAssociatedObject<ListView>().ScrollIntoView(SelectedItem);
                }
            }, ThreadOption.UIThread);
        }
    }

    private void OnAddFolderEvent(string folderName)
    {
        // No server means no navigation has happened yet, so there is nothing to rebuild from.
        if (server == null)
        {
            return;
        }

        UpdateDisplayEntitlementItems();
        // Both notifications are raised so bindings re-read the list and the name after the
        // rebuild.
        RaisePropertyChanged(nameof(DisplayEntitlementItems));
        RaisePropertyChanged(nameof(Name));
    }

    public bool IsNavigationTarget(NavigationContext navigationContext) => true;

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
        // Closes the icons-ready subscription opened by the last OnNavigatedTo.
        iconsReadyToken.Dispose();
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        Name = navigationContext.Parameters.GetValue<string>("name");
        regionManager = navigationContext.Parameters.GetValue<IRegionManager>("regionManager");
        // nameof(server) yields the key "server", the same key
        // CreateNavigationParametersForEditFolder writes.
        server = navigationContext.Parameters.GetValue<IServer>(nameof(server));
        preference.Load();

        if (server != null)
        {
            // This repeats the restore steps of RemoveCommand. On a first visit no item is
            // selected, so the last used desktop or the first item is chosen and then given focus.
            var selectedId = SelectedItem?.Entitlement.Id;
            UpdateDisplayEntitlementItems();
            SelectedItem = DisplayEntitlementItems.FirstOrDefault(a => a.Entitlement.Id == selectedId);
            UpdateSelectedItem(server.LastUsedDesktop);
            ForceSelectedItemGetFocus();
        }

        iconsReadyToken = eventAggregator
            .GetEvent<EntitlementIconsReadyEvent>()
            ?.Subscribe(s =>
            {
                // Only icon events for this server's Uri refresh the displayed items.
                if (server != null && s.Uri == server.Uri)
                {
                    foreach (var item in DisplayEntitlementItems)
                    {
                        item.UpdateIcon();
                    }
                }
            }, ThreadOption.UIThread);
    }

    /// <summary>
    /// Needs a non-null server. It creates a view for every entitlement that is not an application
    /// session, then keeps those in the folder called name. Each call makes new view objects, so
    /// callers restore the selection by id, not by reference.
    /// </summary>
    private void UpdateDisplayEntitlementItems()
    {
        var entitlementViews = new ObservableCollection<IEntitlementView>();
        foreach (var item in server.GetEntitlements())
        {
            if (!item.IsApplicationSession)
            {
                entitlementViews.Add(entitlementItemService.CreateEntitlementView(item, server));
            }
        }

        DisplayEntitlementItems = new ObservableCollection<IEntitlementView>(entitlementViews.Where(item => item.Entitlement.IsItemInEntitlementFolder(name)));
    }

    private void ForceSelectedItemGetFocus()
    {
        // Setting false before true ensures a change notification even when the value is already
        // true, so the view refocuses every time.
        SelectedItemAutoFocused = false;
        SelectedItemAutoFocused = true;
    }

    /// <summary>
    /// Builds the edit view's parameters under the keys "server", "entitlements", "name" and
    /// "newCreated".
    /// </summary>
    protected NavigationParameters CreateNavigationParametersForEditFolder(ObservableCollection<IEntitlementView> entitlements, string name, bool newCreated)
    {
        var navigationParameters = new NavigationParameters();
        navigationParameters.Add(nameof(server), server);
        navigationParameters.Add("entitlements", entitlements);
        navigationParameters.Add("name", name);
        navigationParameters.Add("newCreated", newCreated);
        return navigationParameters;
    }
}
