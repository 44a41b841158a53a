/*
 * Holds the application-wide commands for about, help, update check, settings, the dark and light
 * themes, and copying text. Each property builds its DelegateCommand on first read and caches it
 * in the matching field, so every binding gets the same instance. The update-check and settings
 * commands only publish Prism events through the event aggregator and leave the handling to
 * subscribers. The help command reads a group policy and the client service, and it logs any
 * failure instead of throwing.
 */
using System;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.UI.Contracts;
using System.Windows;
using System.Windows.Input;
using ModernWpf;

namespace EvteTo.Elbelix.Client.UI;

internal class ApplicationCommands : IApplicationCommands
{
   private readonly IClientService clientService;
   private readonly IServerService serverService;
   private readonly IEventAggregator eventAggregator;
   private readonly IAboutViewService aboutViewService;
   private readonly IGroupPolicies groupPolicies;
   private readonly ILogger logger;

   private DelegateCommand aboutCommand;
   private DelegateCommand helpCommand;
   private DelegateCommand checkForUpdatesCommand;
   private DelegateCommand darkModeCommand;
   private DelegateCommand lightModeCommand;
   private DelegateCommand settingsCommand;
   private DelegateCommand<string> copyCommand;

   /// <summary>
   /// When no about view service was supplied, the command does nothing.
   /// </summary>
   public ICommand AboutCommand => aboutCommand ?? (aboutCommand = new DelegateCommand(() => aboutViewService?.NavigateToPage()));
   public ICommand HelpCommand => helpCommand ?? (helpCommand = new DelegateCommand(() =>
   {
      // A help URL set by group policy takes precedence; when that policy is null, the client
      // service's URL is used instead.
      var helpLink = groupPolicies.HelpURL ?? clientService.HelpURL;
      try
      {
         // Errors from opening the link are logged, not rethrown, so a bad URL never crashes the
         // command handler.
         helpLink.OpenUri(unescape: true);
      }
      catch (Exception ex)
      {
         logger.For().Error("Failed to open help link '{HelpLink}' because of error '{ExceptionMessage}'.", helpLink, ex.Message);
      }
   }));

   public ICommand CheckForUpdatesCommand => checkForUpdatesCommand ?? (checkForUpdatesCommand = new DelegateCommand(() => eventAggregator.GetEvent<CheckForAutoUpdateEvent>().Publish()));
   public ICommand SettingsCommand => settingsCommand ?? (settingsCommand = new DelegateCommand(() => eventAggregator.GetEvent<ClientSettingsNavigationEvent>().Publish()));
   /// <summary>
   /// This sets the theme on ModernWpf's ThemeManager, so it applies to the whole application, not
   /// just one window; the light-mode command below does the same with the light theme.
   /// </summary>
   public ICommand DarkModeCommand => darkModeCommand ?? (darkModeCommand = new DelegateCommand(() => ThemeManager.Current.ApplicationTheme = ApplicationTheme.Dark));
   public ICommand LightModeCommand => lightModeCommand ?? (lightModeCommand = new DelegateCommand(() => ThemeManager.Current.ApplicationTheme = ApplicationTheme.Light));
   public ICommand CopyCommand => copyCommand ?? (copyCommand = new DelegateCommand<string>(content =>
   {
      // Null or empty content leaves the clipboard untouched instead of replacing what it holds.
      if (!string.IsNullOrEmpty(content))
      {
         Clipboard.SetText(content);
      }
   }));

   public ApplicationCommands(IEventAggregator eventAggregator, IClientService clientService, IServerService serverService, IAboutViewService aboutViewService, IGroupPolicies groupPolicies, ILogger logger)
   {
      this.eventAggregator = eventAggregator;
      this.clientService = clientService;
      this.serverService = serverService;
      this.aboutViewService = aboutViewService;
      this.groupPolicies = groupPolicies;
      this.logger = logger;
   }
}
