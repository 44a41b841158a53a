namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// An entitlement action bound to a server and a parsed launch preference.
   /// </summary>
   public interface IServerAction {
      /// <summary>
      /// Gets the server.
      /// </summary>
      /// <value>
      /// The server.
      /// </value>
      IServer Server { get; }

      /// <summary>
      /// Gets the entitlement action.
      /// </summary>
      /// <value>
      /// The entitlement action.
      /// </value>
      IEntitlementAction EntitlementAction { get; }

      /// <summary>
      /// Gets the parametric preference.
      /// </summary>
      /// <value>
      /// The parametric preference.
      /// </value>
      IParametricPreference ParametricPreference { get; }

      /// <summary>
      /// Invokes this instance.
      /// </summary>
      /// <returns></returns>
      bool Invoke();
   }
}
