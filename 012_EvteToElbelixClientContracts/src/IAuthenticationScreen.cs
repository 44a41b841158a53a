using System.Collections.Generic;



namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// represents the supported types of authentication screen such as CertCheckDomainView, DialogView, LoginDomainView, PortalView, RestListView, StatusView, UsernameDomainView, WorkspaceOneModalView, etc;
   /// </summary>
   public interface IAuthenticationScreen : IParameters, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>>, System.Collections.IEnumerable {
      string Name { get; }

      string Error { get; }

      IServer Server { get; }

      /// <summary>
      /// Null means the re-authentication state is not known.
      /// </summary>
      bool? IsReAuthentication { get; }

      bool? HasPartnerAppCredential { get; }
   }
}
