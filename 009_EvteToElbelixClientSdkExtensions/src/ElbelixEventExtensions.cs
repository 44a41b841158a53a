/*
 * Fires an SDK event from outside by finding its non-public instance Raise method through
 * reflection and invoking it with a single argument.
 */
using System.Linq;
using System.Reflection;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class ElbelixEventExtensions
    {
        public static void CallRaise<T>(this ElbelixEventT<T> @event, T arg)
        {
            // The search must find exactly one method named Raise with one parameter of type T; if
            // none matches, method is null and nothing is raised.
            var method = typeof(ElbelixEventT<T>).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(method => method.Name == "Raise")
                .Where(method => method.GetParameters().Length == 1)
                .Where(method => method.GetParameters()[0].ParameterType == typeof(T))
                .SingleOrDefault();
            method?.Invoke(@event, new object[] { arg });
        }
    }
}
