/*
 * Exposes keyed resource lookup, untyped through the indexer or typed through Lookup.
 */
namespace EvteTo.Elbelix.Extensions.MVVM;
public interface IApplicationResources
{
	object this[object key] { get; }
	T? Lookup<T>(object key);
}
