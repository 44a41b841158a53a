// Stand-in for the unserved Prism library: only the members that this project calls, backed by
// the served Unity container.
using System;
using System.Linq;
using Prism.Ioc;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace Prism.Unity
{
    public class UnityContainerExtension : IContainerExtension
    {
        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
        }

        public IUnityContainer Instance { get; }

        public object Resolve(Type type) => Instance.Resolve(type);

        public object Resolve(Type type, string name) => Instance.Resolve(type, name);

        public object Resolve(Type type, string name, params (Type Type, object Instance)[] parameters) =>
            Instance.Resolve(type, name, parameters.Select(p => new DependencyOverride(p.Type, p.Instance)).ToArray<ResolverOverride>());

        /// <summary>
        /// True only for a registration without a name.
        /// </summary>
        public bool IsRegistered(Type type) => Instance.IsRegistered(type);

        public bool IsRegistered(Type type, string name) => Instance.IsRegistered(type, name);

        public IContainerRegistry Register(Type from, Type to, string name = null)
        {
            Instance.RegisterType(from, to, name, new TransientLifetimeManager());
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to, string name = null)
        {
            Instance.RegisterType(from, to, name, new ContainerControlledLifetimeManager());
            return this;
        }

        public IContainerRegistry RegisterInstance(Type type, object instance, string name = null)
        {
            Instance.RegisterInstance(type, name, instance, new ContainerControlledLifetimeManager());
            return this;
        }
    }

    public static class PrismIocExtensions
    {
        /// <summary>
        /// The Unity container behind the provider, or null when another container is behind it.
        /// </summary>
        public static IUnityContainer GetContainer(this IContainerProvider containerProvider) =>
            (containerProvider as UnityContainerExtension)?.Instance;
    }
}
