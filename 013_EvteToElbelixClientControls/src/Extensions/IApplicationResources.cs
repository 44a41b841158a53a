/*
 * Declares keyed access to resources, either raw through the indexer or typed through Lookup.
 */
using System.Windows;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    public interface IApplicationResources
    {
        object this[object key] { get; }
        T Lookup<T>(object key);
    }
}
