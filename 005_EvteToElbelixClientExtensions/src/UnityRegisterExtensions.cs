using System;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace EvteTo.Elbelix.Client.Extensions
{
    /// <summary>
    /// Contains extension methods for Unity container registration.
    /// </summary>
    /// <seealso cref="Unity.IUnityContainer"/>
    public static class UnityRegisterExtensions
    {
        /// <summary>
        /// Register a type with default name if missing
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="container"></param>
        /// <param name="injectionMembers"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterTypeIfMissing<T>(
            this IUnityContainer container,
            params InjectionMember[] injectionMembers)
        {
            // Every overload throws on a null container before touching it, instead of failing
            // inside Unity.
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // Skips registration when T already has a default-name registration, so an earlier
            // explicit registration always wins over these defaults.
            if (container.IsRegistered<T>())
                return container;

            // Passing null as the from-type registers T as a mapping to itself.
            return container.RegisterType(null, typeof(T), null, null, injectionMembers);
        }

        /// <summary>
        /// Register a type with default name if missing
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="container"></param>
        /// <param name="lifetimeManager"></param>
        /// <param name="injectionMembers"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterTypeIfMissing<T>(
            this IUnityContainer container,
            ITypeLifetimeManager lifetimeManager,
            params InjectionMember[] injectionMembers)
        {
            // Same rule as the overload without a lifetime manager, except the caller chooses the
            // lifetime.
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            if (container.IsRegistered<T>())
                return container;

            // A null lifetime manager is never passed here unless the caller passes one; it is
            // forwarded as given.
            return container.RegisterType(null, typeof(T), null, lifetimeManager, injectionMembers);
        }

        /// <summary>
        /// Register a type with specified name if missing
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="container"></param>
        /// <param name="name"></param>
        /// <param name="injectionMembers"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterTypeIfMissing<T>(
            this IUnityContainer container,
            string name,
            params InjectionMember[] injectionMembers)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // The check is by name only, so a named registration does not block a default-name one
            // and vice versa.
            if (container.IsRegistered<T>(name))
                return container;

            // Registers T under the given name with Unity's default lifetime, since the lifetime
            // manager is null.
            return container.RegisterType(null, typeof(T), name, null, injectionMembers);
        }

        /// <summary>
        /// Register a type with specified name if missing
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="container"></param>
        /// <param name="name"></param>
        /// <param name="lifetimeManager"></param>
        /// <param name="injectionMembers"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterTypeIfMissing<T>(
            this IUnityContainer container,
            string name,
            ITypeLifetimeManager lifetimeManager,
            params InjectionMember[] injectionMembers)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // Existing registration under this name is left untouched even when it used a
            // different lifetime.
            if (container.IsRegistered<T>(name))
                return container;

            return container.RegisterType(null, typeof(T), name, lifetimeManager, injectionMembers);
        }

        /// <summary>
        /// Register a type to mapto type with default name if missing
        /// </summary>
        /// <typeparam name="TFrom"></typeparam>
        /// <typeparam name="TTo"></typeparam>
        /// <param name="container"></param>
        /// <param name="injectionMembers"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterTypeIfMissing<TFrom, TTo>(
            this IUnityContainer container,
            params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            // Registration is keyed on TFrom only, so a different TTo already mapped for TFrom is
            // kept and TTo is ignored.
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // The presence check uses TFrom, not TTo, because TFrom is the key callers resolve.
            if (container.IsRegistered<TFrom>())
                return container;

            return container.RegisterType(typeof(TFrom), typeof(TTo), null, null, injectionMembers);
        }

        /// <summary>
        /// Register a type to mapto type with default name if missing
        /// </summary>
        /// <typeparam name="TFrom"></typeparam>
        /// <typeparam name="TTo"></typeparam>
        /// <param name="container"></param>
        /// <param name="lifetimeManager"></param>
        /// <param name="injectionMembers"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterTypeIfMissing<TFrom, TTo>(
            this IUnityContainer container,
            ITypeLifetimeManager lifetimeManager,
            params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            // Same TFrom-keyed check as the other mapping overloads; the lifetime manager only
            // applies when the mapping is new.
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            if (container.IsRegistered<TFrom>())
                return container;

            return container.RegisterType(typeof(TFrom), typeof(TTo), null, lifetimeManager, injectionMembers);
        }

        /// <summary>
        /// Register a type to mapto type with specified name if missing
        /// </summary>
        /// <typeparam name="TFrom"></typeparam>
        /// <typeparam name="TTo"></typeparam>
        /// <param name="container"></param>
        /// <param name="name"></param>
        /// <param name="injectionMembers"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterTypeIfMissing<TFrom, TTo>(
            this IUnityContainer container,
            string name,
            params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // Named mapping: only a registration of TFrom under exactly this name prevents adding
            // it.
            if (container.IsRegistered<TFrom>(name))
                return container;

            return container.RegisterType(typeof(TFrom), typeof(TTo), name, null, injectionMembers);
        }

        /// <summary>
        /// Register a type to mapto type with specified name if missing
        /// </summary>
        /// <typeparam name="TFrom"></typeparam>
        /// <typeparam name="TTo"></typeparam>
        /// <param name="container"></param>
        /// <param name="name"></param>
        /// <param name="lifetimeManager"></param>
        /// <param name="injectionMembers"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterTypeIfMissing<TFrom, TTo>(
            this IUnityContainer container,
            string name,
            ITypeLifetimeManager lifetimeManager,
            params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // With both a name and a lifetime, nothing is changed if TFrom already has that name,
            // whatever its lifetime.
            if (container.IsRegistered<TFrom>(name))
                return container;

            return container.RegisterType(typeof(TFrom), typeof(TTo), name, lifetimeManager, injectionMembers);
        }

        /// <summary>
        /// Register a singleton with default name if missing
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="container"></param>
        /// <param name="injectionMembers"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterSingletonIfMissing<T>(
            this IUnityContainer container,
            params InjectionMember[] injectionMembers)
        {
            // Singleton variants differ only in using ContainerControlledLifetimeManager, so one
            // instance is shared for the container's life.
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            if (container.IsRegistered<T>())
                return container;

            // A fresh lifetime manager is created per call because Unity lifetime managers are
            // bound to a single registration.
            return container.RegisterType(null, typeof(T), null, new ContainerControlledLifetimeManager(), injectionMembers);
        }

        /// <summary>
        /// Register a singleton with specified name if missing
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="container"></param>
        /// <param name="name"></param>
        /// <param name="injectionMembers"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterSingletonIfMissing<T>(
            this IUnityContainer container,
            string name,
            params InjectionMember[] injectionMembers)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // An existing transient registration under this name is not upgraded to a singleton.
            if (container.IsRegistered<T>(name))
                return container;

            return container.RegisterType(null, typeof(T), name, new ContainerControlledLifetimeManager(), injectionMembers);
        }

        /// <summary>
        /// Register a singleton with default name if missing
        /// </summary>
        /// <typeparam name="TFrom"></typeparam>
        /// <typeparam name="TTo"></typeparam>
        /// <param name="container"></param>
        /// <param name="injectionMembers"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterSingletonIfMissing<TFrom, TTo>(
            this IUnityContainer container,
            params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // If TFrom is already registered, its existing lifetime is kept even when it is not a
            // singleton.
            if (container.IsRegistered<TFrom>())
                return container;

            return container.RegisterType(typeof(TFrom), typeof(TTo), null, new ContainerControlledLifetimeManager(), injectionMembers);
        }

        /// <summary>
        /// Register a singleton with specified name if missing
        /// </summary>
        /// <typeparam name="TFrom"></typeparam>
        /// <typeparam name="TTo"></typeparam>
        /// <param name="container"></param>
        /// <param name="name"></param>
        /// <param name="injectionMembers"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterSingletonIfMissing<TFrom, TTo>(
            this IUnityContainer container,
            string name,
            params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            if (container.IsRegistered<TFrom>(name))
                return container;

            // Named singleton mapping from TFrom to TTo, added only when that name is free for
            // TFrom.
            return container.RegisterType(typeof(TFrom), typeof(TTo), name, new ContainerControlledLifetimeManager(), injectionMembers);
        }

        /// <summary>
        /// Register an instance with default name if missing
        /// </summary>
        /// <typeparam name="TInterface"></typeparam>
        /// <param name="container"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterInstanceIfMissing<TInterface>(
            this IUnityContainer container, TInterface instance)
        {
            // Instance registrations follow the same if-missing rule; a supplied instance is
            // dropped when the type is already registered.
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            if (container.IsRegistered<TInterface>())
                return container;

            // The container-controlled lifetime ties the instance to the container, so the
            // container owns its lifetime.
            return container.RegisterInstance(typeof(TInterface), null, instance, new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Register an instance with default name if missing
        /// </summary>
        /// <typeparam name="TInterface"></typeparam>
        /// <param name="container"></param>
        /// <param name="lifetimeManager"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterInstanceIfMissing<TInterface>(
            this IUnityContainer container, TInterface instance, IInstanceLifetimeManager lifetimeManager)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // The instance passed in is not registered when TInterface already exists, so callers
            // should not assume it will be resolved.
            if (container.IsRegistered<TInterface>())
                return container;

            return container.RegisterInstance(typeof(TInterface), null, instance, lifetimeManager);
        }

        /// <summary>
        /// Register an instance with specified name if missing
        /// </summary>
        /// <typeparam name="TInterface"></typeparam>
        /// <param name="container"></param>
        /// <param name="name"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterInstanceIfMissing<TInterface>(
            this IUnityContainer container, string name, TInterface instance)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // Named instance check: only the exact name blocks it, the default-name registration
            // does not.
            if (container.IsRegistered<TInterface>(name))
                return container;

            return container.RegisterInstance(typeof(TInterface), name, instance, new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Register an instance with specified name if missing
        /// </summary>
        /// <typeparam name="TInterface"></typeparam>
        /// <param name="container"></param>
        /// <param name="name"></param>
        /// <param name="lifetimeManager"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static IUnityContainer RegisterInstanceIfMissing<TInterface>(
            this IUnityContainer container, string name, TInterface instance, IInstanceLifetimeManager lifetimeManager)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // As above, with the caller's lifetime manager used only when a registration is
            // actually added.
            if (container.IsRegistered<TInterface>(name))
                return container;

            return container.RegisterInstance(typeof(TInterface), name, instance, lifetimeManager);
        }
    }
}
