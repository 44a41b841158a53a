/*
 * Declares a factory that turns an SDK installation file info into the model-side
 * IInstallationFileInfo.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Models.Contracts
{
    public interface IInstallationFileInfoFactory
    {
        IInstallationFileInfo Create(IElbelixInstallationFileInfo entitlement);
    }
}
