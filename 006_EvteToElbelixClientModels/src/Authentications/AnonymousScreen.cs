/*
 * Defines an authentication screen that passes the server and authentication objects to its base
 * class and always reports the fixed name AnonymousAuth.
 */
namespace EvteTo.Elbelix.Client.Models.Authentications
{
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.SDK;

    internal class AnonymousScreen : AuthenticationScreen
    {
        public AnonymousScreen(IServer server, IElbelixAuthentication authentication)
          : base(server, authentication)
        {
        }

        public override string Name { get => "AnonymousAuth"; }
    }
}
