/*
 * Support text path is write-only; the text itself is read-only.
 */
namespace EvteTo.Elbelix.Client.Contracts
{
    public interface ISupportInformation
    {
        string SupportTextFile { set; }
        string SupportText { get; }
    }
}
