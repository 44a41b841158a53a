namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// Install state of one custom module or driver, compared with the version on the server.
   /// </summary>
   public interface IInstallationFileInfo {
      bool UpToDate { get; }

      InstallFileFlag InstallFlag { get; }

      string Id { get; }

      string Version { get; }

      string InstalledVersion { get; }

      /// <summary>
      /// Gets the custom module or driver name.
      /// </summary>
      string Name { get; }
   }
}
