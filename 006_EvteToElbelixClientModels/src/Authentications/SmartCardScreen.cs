/*
 * Defines an authentication screen whose Name is not a constant but whatever string the
 * constructor received, stored once and returned unchanged afterwards.
 */
namespace EvteTo.Elbelix.Client.Models.Authentications
{
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.SDK;

    internal class SmartCardScreen : AuthenticationScreen
    {
        private string name;

        public SmartCardScreen(IServer server, IElbelixAuthentication authentication, string name)
          : base(server, authentication)
        {
            this.name = name;
        }

        public override string Name { get => this.name; }
    }
}
