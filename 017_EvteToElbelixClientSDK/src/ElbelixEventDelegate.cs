/*
 * Generic callback that takes one argument of type TEventArgs and returns nothing.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public delegate void ElbelixEventHandler<TEventArgs>(TEventArgs args);
}
