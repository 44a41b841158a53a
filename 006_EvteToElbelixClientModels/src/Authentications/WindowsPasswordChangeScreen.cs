namespace EvteTo.Elbelix.Client.Models.Authentications
{
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.SDK;

    internal class WindowsPasswordChangeScreen : AuthenticationScreen
    {
        public WindowsPasswordChangeScreen(IServer server, IElbelixAuthentication authentication)
          : base(server, authentication)
        {
        }

        /// <summary>
        /// The name is abbreviated as shown; name matches must use this exact text.
        /// </summary>
        public override string Name { get => "WinPwdChange"; }
    }
}
