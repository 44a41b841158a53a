/*
 * Integer progress bounds from 0 to 100, plus an Invalid marker of -1.
 */
namespace EvteTo.Elbelix.Client.Remote.ViewModels;
public class ProgressRange
{
    public const int Min = 0;
    public const int Max = 100;
    public const int Invalid = -1;
}
