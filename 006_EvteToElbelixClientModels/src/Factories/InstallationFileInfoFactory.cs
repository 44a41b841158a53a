/*
 * Wraps an SDK installation file info in a new model InstallationFileInfo on each call.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Models.Factories
{
    public class InstallationFileInfoFactory : IInstallationFileInfoFactory
    {
        public IInstallationFileInfo Create( IElbelixInstallationFileInfo fileInfo )
        {
            return new InstallationFileInfo( fileInfo );
        }
    }
}
