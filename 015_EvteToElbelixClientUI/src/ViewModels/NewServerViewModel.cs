/*
 * Holds the address and description a user types for a new server and turns that address into a
 * connection attempt. The Url setter makes ConnectCommand re-check whether it can run, so the
 * connect button follows the text as it is typed. The command can run only when the trimmed Url
 * builds an HTTPS URI. Running it resolves a server through the server service and calls Connect
 * on it. CancelCommand only publishes NewServerCancelledEvent for whoever listens.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using EvteTo.Elbelix.Client;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

/// <summary>
/// 提供对服务器详细信息的访问。
/// </summary>
public class NewServerViewModel : BindableBase
{
    private IEventAggregator eventAggregator;
    private IServerService serverService;
    private DelegateCommand connectCommand;

    private DelegateCommand cancelCommand;

    private string url;

    private string description;

    public string Url
    {
        get
        {
            return url;
        }
        set
        {
            SetProperty(ref url, value);
            // Without this the bound button would keep the enabled state worked out for the
            // previous text.
            ConnectCommand.RaiseCanExecuteChanged();
        }
    }

    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            SetProperty(ref description, value);
        }
    }

    public DelegateCommand ConnectCommand =>
        connectCommand ?? (connectCommand = new DelegateCommand(delegate {
            // The null-conditional call means that if Resolve yields null, no connection is
            // attempted and nothing is reported.
            serverService.Resolve(UriExtensions.BuildHttpsUri(url.Trim()))?.Connect(null);
        },
                                                                delegate {
                                                                    // The null and empty checks come first, so a null
                                                                    // Url returns false before Trim is ever called on
                                                                    // it.
                                                                    if (Url?.Length > 0 && (UriExtensions.BuildHttpsUri(Url.Trim()) != null)) {
                                                                        return true;
                                                                    }
                                                                    return false;
                                                                }));

    public DelegateCommand CancelCommand =>
        cancelCommand ?? (cancelCommand = new DelegateCommand(delegate {
            eventAggregator.GetEvent<NewServerCancelledEvent>().Publish();
        }));

    public NewServerViewModel(IEventAggregator eventAggregator, IServerFactory serverFactory, IServerService serverService)
    {
        this.eventAggregator = eventAggregator;
        this.serverService = serverService;
    }
}
