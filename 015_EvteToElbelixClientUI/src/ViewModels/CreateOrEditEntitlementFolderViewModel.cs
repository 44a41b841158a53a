using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;
using Microsoft.Extensions.Logging;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

/// <summary>
/// Creates a folder ("newCreated" true, empty "name") or edits the folder named by the "name"
/// navigation parameter: the user names it and picks its entitlements among the server's ones, the
/// entitlements passed as "entitlements" being picked at the start. OK saves the folder and
/// publishes AddFolder with the saved name, so the server home page reselects and shows it; Cancel
/// publishes CancelFolder with the name the page was opened with.
/// </summary>
internal class CreateOrEditEntitlementFolderViewModel : NavigationViewModelBase
{
    private readonly IEventAggregator eventAggregator;
    private readonly IEntitlementItemService entitlementItemService;
    private readonly ILogger logger;
    private IServer server;
    private string originalName;
    private string name;
    private bool newCreated;
    private ObservableCollection<EntitlementChoice> entitlements;
    private DelegateCommand okCommand;
    private DelegateCommand cancelCommand;

    public CreateOrEditEntitlementFolderViewModel(IEventAggregator eventAggregator, IEntitlementItemService entitlementItemService, ILogger logger)
    {
        this.eventAggregator = eventAggregator;
        this.entitlementItemService = entitlementItemService;
        this.logger = logger;
    }

    /// <summary>
    /// True when a new folder is being created, false when an existing one is edited.
    /// </summary>
    public bool NewCreated
    {
        get => newCreated;
        private set => SetProperty(ref newCreated, value);
    }

    public string Title => NewCreated ? Resources.NewFolder_Text : Resources.EditFolder_Menu;

    public string SelectEntitlementsText => NewCreated ? Resources.SelectFolderEntitlementCreate_Text : Resources.SelectFolderEntitlementUpdate_Text;

    /// <summary>
    /// The folder name as typed; the folder is saved under the trimmed name.
    /// </summary>
    public string Name
    {
        get => name;
        set
        {
            SetProperty(ref name, value);
            OkCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Every entitlement of the server that may go into a folder, those of the folder being picked.
    /// </summary>
    public ObservableCollection<EntitlementChoice> Entitlements
    {
        get => entitlements;
        private set => SetProperty(ref entitlements, value);
    }

    /// <summary>
    /// Needs a name and at least one picked entitlement: a folder exists only through the
    /// entitlements in it, so an empty one could not be shown after saving.
    /// </summary>
    public DelegateCommand OkCommand => okCommand ??= new DelegateCommand(Save, CanSave);

    public DelegateCommand CancelCommand => cancelCommand ??= new DelegateCommand(Cancel);

    private bool CanSave() => server != null && !string.IsNullOrWhiteSpace(Name) && Entitlements?.Any(item => item.IsSelected) == true;

    private void Save()
    {
        var folderName = Name.Trim();
        var entitlementIds = Entitlements.Where(item => item.IsSelected).Select(item => item.Entitlement.Entitlement.Id).ToList();

        // The folder is rewritten as the picked ids under the new name; a new folder has no old name.
        if (!server.UpdateEntitlementFolder(NewCreated ? null : originalName, folderName, entitlementIds))
        {
            logger.For().Error("Failed to save entitlement folder '{FolderName}'.", folderName);
            return;
        }

        eventAggregator.GetEvent<EntitlementFolderUpdateEvent>()?.Publish(new EntitlementFolderUpdateEventArgs
        {
            EntitlementFolderName = folderName,
            ActionType = EntitlementFolderActions.AddFolder
        });
    }

    /// <summary>
    /// An empty name tells the server home page that a new folder was cancelled.
    /// </summary>
    private void Cancel()
    {
        eventAggregator.GetEvent<EntitlementFolderUpdateEvent>()?.Publish(new EntitlementFolderUpdateEventArgs
        {
            EntitlementFolderName = originalName,
            ActionType = EntitlementFolderActions.CancelFolder
        });
    }

    /// <summary>
    /// The page is reused for every folder, so all state is taken anew from the parameters.
    /// </summary>
    public override void OnNavigatedTo(NavigationContext navigationContext)
    {
        server = navigationContext.Parameters.GetValue<IServer>("server");
        originalName = navigationContext.Parameters.GetValue<string>("name") ?? string.Empty;
        NewCreated = navigationContext.Parameters.GetValue<bool>("newCreated");
        var folderEntitlements = navigationContext.Parameters.GetValue<ObservableCollection<IEntitlementView>>("entitlements");

        // Application sessions are left out, as in the folder lists.
        var choices = new ObservableCollection<EntitlementChoice>();
        if (server != null && server.IsWs1Mode == false)
        {
            foreach (var item in server.GetEntitlements())
            {
                if (item.IsApplicationSession == false)
                {
                    var isSelected = folderEntitlements?.Any(view => view.Entitlement.Id == item.Id) == true;
                    choices.Add(new EntitlementChoice(entitlementItemService.CreateEntitlementView(item, server), isSelected, OkCommand.RaiseCanExecuteChanged));
                }
            }
        }

        Entitlements = choices;
        Name = originalName;
        RaisePropertyChanged(nameof(Title));
        RaisePropertyChanged(nameof(SelectEntitlementsText));
    }

    /// <summary>
    /// One entitlement offered for the folder and whether it is picked.
    /// </summary>
    public class EntitlementChoice : BindableBase
    {
        private readonly Action selectionChanged;
        private bool isSelected;

        public EntitlementChoice(IEntitlementView entitlement, bool isSelected, Action selectionChanged)
        {
            Entitlement = entitlement;
            this.isSelected = isSelected;
            this.selectionChanged = selectionChanged;
        }

        public IEntitlementView Entitlement { get; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (SetProperty(ref isSelected, value))
                {
                    selectionChanged?.Invoke();
                }
            }
        }
    }
}
