namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// Starts and cancels browser-based OAuth sign-in for a server.
   /// </summary>
   public interface IAuthenticationEndpointService {
      /// <summary>
      /// Creates an authentication endpoint instance and returns endpoint token.
      /// </summary>
      /// <param name="server">The server to authenticate</param>
      /// <param name="tenantDomain">The tenant domain</param>
      /// <param name="prompt">The authentication prompt</param>
      /// <param name="loginHint">The login hint</param>
      /// <param name="domainLocked">Domain lock</param>
      /// <param name="ota">OAuth token for partner app auto sign-in</param>
      /// <param name="codeChallenge">OAuth code challenge</param>
      /// <param name="codeChallengeMethod">OAuth code challenge method</param>
      /// <returns>The endpoint token to wait uppon</returns>
      object Authenticate(IServer server, string tenantDomain, string prompt, string loginHint, bool domainLocked, string ota, string codeChallenge, string codeChallengeMethod);

      /// <summary>
      /// Cancels an endpoint pending
      /// </summary>
      /// <param name="endpointToken">The endpoint token previously returned by <see cref="Authenticate"/></param>
      void CancelAuthentication(IAuthenticationEndpoint endpointToken);
   }
}
