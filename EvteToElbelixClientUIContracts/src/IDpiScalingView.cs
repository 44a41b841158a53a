/*
 * One DPI scaling choice, exposed as an integer.
 */
namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IDpiScalingView
    {
        int Scaling { get; }
    }
}
