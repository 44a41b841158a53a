using System.IO;
using System.Windows;
using System.Windows.Shell;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.UI.Services;

/// <summary>
/// Fills the taskbar jump list of the application with the recent servers, desktops and
/// applications kept in the preferences; choosing an entry starts the client with its arguments
/// (an evteto-view URI).
/// </summary>
public class JumpListService : IJumpListService
{
    private readonly IApplication app;
    private readonly IL10nAccessor l10n;
    private readonly ILogger logger;

    public JumpListService(IApplication app, IL10nAccessor l10n)
    {
        this.app = app;
        this.l10n = l10n;
        logger = app.GetLogger<JumpListService>();
    }

    /// <summary>
    /// Replaces the jump list with one category per kind of recent item. Call it on the UI thread.
    /// </summary>
    public async Task SetUpAsync()
    {
        var preference = app.Preference;
        var application = app.Current;
        if (preference == null || application == null)
        {
            return;
        }

        var categories = new List<(string Category, IJumpListItem[] Items)>
        {
            (l10n.JumpListRecentServersText, preference.BrokerJumpList?.ToArray()),
            (l10n.JumpListRecentDesktopsText, preference.DesktopJumpList?.ToArray()),
            (l10n.JumpListRecentApplicationsText, preference.ApplicationJumpList?.ToArray()),
        };
        var applicationPath = Environment.ProcessPath;
        var description = l10n.JumpListItemDescriptionText;

        // The icon files are probed off the UI thread; an entry whose icon is missing keeps the
        // application's icon.
        var tasks = await Task.Run(() => categories
            .SelectMany(c => (c.Items ?? Array.Empty<IJumpListItem>())
                .Where(item => !string.IsNullOrEmpty(item?.Name) && !string.IsNullOrEmpty(item.Arguments))
                .Select(item => new JumpTask
                {
                    CustomCategory = c.Category,
                    Title = item.Name,
                    Description = description,
                    ApplicationPath = applicationPath,
                    Arguments = item.Arguments,
                    IconResourcePath = !string.IsNullOrEmpty(item.IconPath) && File.Exists(item.IconPath) ? item.IconPath : applicationPath,
                }))
            .ToList()).ConfigureAwait(true);

        try
        {
            var jumpList = new JumpList(tasks, false, false);
            JumpList.SetJumpList(application, jumpList);
            jumpList.Apply();
            logger.For().Debug("The jump list is set up with {Count} items.", tasks.Count);
        }
        catch (Exception ex)
        {
            logger.For().Warn("The jump list couldn't be set up: {ExceptionMessage}", ex.Message);
        }
    }
}
