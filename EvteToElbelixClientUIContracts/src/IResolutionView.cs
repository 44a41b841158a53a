/*
 * One screen resolution choice, as an integer width and height.
 */
namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IResolutionView
    {
        int Width { get; }

        int Height { get; }
    }
}
