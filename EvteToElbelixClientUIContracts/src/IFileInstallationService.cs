/*
 * Manages installable files: initialise or update the list, tell whether all are current, install
 * chosen ones by id or delay installation; Start takes the server it works for.
 */
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IFileInstallationService
    {
        bool PluginsAvailable { get; }

        IList<IInstallationFileInfo> Files { get; }

        bool AreFilesUpToDate { get; }

        void InitFiles();

        void UpdateFiles();

        void ShowDialog();

        void DelayInstall(DelayToMethod delayTo);

        bool InstallFiles(IList<string> installationIds);

        void Start(IServer server);

        void Stop();
    }
}
