/*
 * Resolves a type from the Prism container only when it is registered, and gives null otherwise.
 */
using Prism.Ioc;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class ContainerExtension
    {
        public static T? TryResolve<T>(this IContainerProvider containerProvider) where T : class
        {
            return containerProvider.IsRegistered<T>() ? containerProvider.Resolve<T>() : null;
        }
    }
}
