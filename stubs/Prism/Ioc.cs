// Stand-in for the unserved Prism library: only the members that this project calls.
using System;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);

        object Resolve(Type type, string name);

        /// <summary>
        /// Each given instance is injected wherever the constructor asks for its type.
        /// </summary>
        object Resolve(Type type, string name, params (Type Type, object Instance)[] parameters);

        bool IsRegistered(Type type);

        bool IsRegistered(Type type, string name);
    }

    public interface IContainerRegistry
    {
        /// <summary>
        /// A new instance of to for each resolve of from; open generic types are allowed.
        /// </summary>
        IContainerRegistry Register(Type from, Type to, string name = null);

        IContainerRegistry RegisterSingleton(Type from, Type to, string name = null);

        IContainerRegistry RegisterInstance(Type type, object instance, string name = null);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
    }

    /// <summary>
    /// The application's container, set once by PrismApplication when it starts.
    /// </summary>
    public static class ContainerLocator
    {
        public static IContainerExtension Current { get; private set; }

        public static IContainerProvider Container => Current;

        internal static void SetContainerExtension(IContainerExtension containerExtension)
        {
            Current = containerExtension;
        }
    }

    public static class ContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

        public static T Resolve<T>(this IContainerProvider provider, string name) => (T)provider.Resolve(typeof(T), name);

        public static T Resolve<T>(this IContainerProvider provider, params (Type Type, object Instance)[] parameters) =>
            (T)provider.Resolve(typeof(T), null, parameters);

        public static T Resolve<T>(this IContainerProvider provider, string name, params (Type Type, object Instance)[] parameters) =>
            (T)provider.Resolve(typeof(T), name, parameters);

        public static bool IsRegistered<T>(this IContainerProvider provider) => provider.IsRegistered(typeof(T));
    }

    public static class ContainerRegistryExtensions
    {
        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.Register(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance) =>
            registry.RegisterInstance(typeof(T), instance);

        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance, string name) =>
            registry.RegisterInstance(typeof(T), instance, name);

        /// <summary>
        /// The view is resolved by name (its class name unless one is given) when a region
        /// navigates to it.
        /// </summary>
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry registry, string name = null) =>
            registry.Register(typeof(object), typeof(TView), name ?? typeof(TView).Name);

        /// <summary>
        /// The dialog's view is resolved by name (its class name unless one is given) when the
        /// dialog service shows it.
        /// </summary>
        public static IContainerRegistry RegisterDialog<TView>(this IContainerRegistry registry, string name = null) =>
            registry.Register(typeof(object), typeof(TView), name ?? typeof(TView).Name);
    }
}
