/*
 * Gives a caller its own registration scope: the constructor wraps a child of the provider's Unity
 * container, so instances registered here do not reach the parent. When GetContainer returns null,
 * scopedContainer stays null, Register does nothing and the Resolve overloads and Provider have no
 * container to use.
 */
using Prism.Ioc;
using Prism.Unity;
using EvteTo.Elbelix.Client.Controls.Mvvm;

namespace EvteTo.Elbelix.Client.UI.Services;

public class ServiceContainer : IServiceContainer
{
    private UnityContainerExtension? scopedContainer = null;
    public IContainerProvider Provider => scopedContainer!;

    public void Register<T>(T instance, string? name = null) where T : class
    {
        // A null name registers the instance unnamed.
        scopedContainer?.RegisterInstance(instance, name!);
    }

    public T Resolve<T>()
    {
        return scopedContainer!.Resolve<T>()!;
    }

    public T Resolve<T>(params (Type Type, object Instance)[] parameters)
    {
        return scopedContainer!.Resolve<T>(parameters)!;
    }

    public T Resolve<T>(string name)
    {
        return scopedContainer!.Resolve<T>(name)!;
    }

    public T Resolve<T>(string name, params (Type Type, object Instance)[] parameters)
    {
        return scopedContainer!.Resolve<T>(name, parameters)!;
    }

    public ServiceContainer(IContainerProvider provider)
    {
        var container = provider.GetContainer();
        if (container != null)
        {
            scopedContainer = new UnityContainerExtension(container.CreateChildContainer());
        }
    }
}
