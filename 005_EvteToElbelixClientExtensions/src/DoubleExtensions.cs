/*
 * Rounds to the nearest int with halves away from zero: 2.5 gives 3 and -2.5 gives -3.
 */
namespace EvteTo.Elbelix.Client.Extensions
{
    public static class DoubleExtensions
    {
        public static int ToInt32(this double value)
        {
            return (int)(value > 0 ? value + 0.5 : value - 0.5);
        }
    }
}
