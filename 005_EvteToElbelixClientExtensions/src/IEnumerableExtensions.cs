/*
 * Null-tolerant sequence helpers: OrEmpty substitutes an empty sequence for null so callers can
 * iterate without a guard, and AddRange appends items one at a time to any collection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EvteTo.Elbelix.Client.Extensions;

public static class IEnumerableExtensions
{
    public static IEnumerable<T?> OrEmpty<T>(this IEnumerable<T?>? @this)
    {
        return @this ?? Enumerable.Empty<T>();
    }

    public static IEnumerable OrEmpty(this IEnumerable? @this)
    {
        return @this ?? Enumerable.Empty<object>();
    }

    public static void AddRange<T>(this ICollection<T> @this, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            @this.Add(item);
        }
    }
}
