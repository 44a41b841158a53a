/*
 * Declares one method that cancels a file copy of the given type.
 */
using EvteTo.Elbelix.Client.Models.Contracts;

namespace EvteTo.Elbelix.Client.Remote.Services
{
    public interface IFileCopyService
    {
        void CancelFileCopy(FileCopyType fileCopyType);
    }
}
