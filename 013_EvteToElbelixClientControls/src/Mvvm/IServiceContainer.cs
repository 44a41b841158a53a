/*
 * Wraps a Prism container provider behind calls that resolve by type or by name and register
 * instances.
 */
using Prism.Ioc;
using System;

namespace EvteTo.Elbelix.Client.Controls.Mvvm
{
    public interface IServiceContainer
    {
        IContainerProvider Provider { get; }

        T Resolve<T>();
        /// <summary>
        /// The type and instance pairs are handed to resolution as explicit parameter values for
        /// the requested type.
        /// </summary>
        T Resolve<T>(params (Type Type, object Instance)[] parameters);

        T Resolve<T>(string name);
        T Resolve<T>(string name, params (Type Type, object Instance)[] parameters);

        /// <summary>
        /// The name is optional; leaving it null registers the instance without a name.
        /// </summary>
        void Register<T>(T instance, string? name = null) where T : class;
    }
}
