/*
 * Marks a type that carries its own service container for resolving and registering services.
 */
namespace EvteTo.Elbelix.Client.Controls.Mvvm
{
    public interface IServiceClient
    {
        IServiceContainer Container { get; }
    }
}
