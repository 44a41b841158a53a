namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// Parses command-line args into a preference; isStartupArgs tells first-launch args apart from
   /// forwarded ones.
   /// </summary>
   public interface IParametricLauncher {
      IParametricPreference Invoke(string[] args, bool isStartupArgs);
   }
}
