/*
 * Builds the launch preferences from raw process arguments. The constructor registers named URI
 * and command-line resolvers and pipelines only if they are not already present, so earlier
 * registrations win. Invoke decides between a URI and a command-line launch from the argument
 * shape, resolves the matching resolver with its matching pipeline injected, and lets it fill a
 * new ParametricPreference. The last result is kept, and the IsFrom and Is flag properties read
 * it. Before the first Invoke they are all false.
 */
using Microsoft.Extensions.Logging;
using System;
using Unity;
using Unity.Resolution;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Parametric
{
   public class ParametricLauncher : IParametricLauncher
   {
      private readonly IUnityContainer container;
      private readonly ILogger logger;
      private IParametricPreference preference;

      public ParametricLauncher(IUnityContainer container, ILogger logger)
      {
         this.container = container;
         this.logger = logger;
         container.RegisterTypeIfMissing<IParametricResolver, UriResolver>("UriResolver");
         container.RegisterTypeIfMissing<IParametricResolver, CommandLineResolver>("CommandLineResolver");
         container.RegisterTypeIfMissing<IParametricPipeline, UriParametricPipeline>("UriParametricPipeline");
         container.RegisterTypeIfMissing<IParametricPipeline, CommandLineParametricPipeline>("CommandLineParametricPipeline");
      }

      /// <summary>
      /// Each call replaces the stored preference; the flag properties reflect only the most recent
      /// arguments.
      /// </summary>
      public IParametricPreference Invoke(string[] args, bool isStartup)
      {
         var preference = new ParametricPreference(args, isStartup);
         CreateResolver(args).Resolve(args, preference);
         // The raw arguments are dropped once parsed, so the returned preference no longer carries
         // them, including any secrets typed on the command line.
         preference.StartArgs = null;
         this.preference = preference;
         return preference;
      }

      /// <summary>
      /// Overload that treats the call as not being a startup launch.
      /// </summary>
      public IParametricPreference Invoke(string[] args) => Invoke(args, false);

      public bool IsFromURI => preference?.ParametricType == ParametricType.URI;

      public bool IsFromCLI => preference?.ParametricType == ParametricType.CLI;

      public bool IsLaunchMinimized => preference?.LaunchMinimized == true;

      public bool IsUnattended => preference?.Unattended == true;

      private IParametricResolver CreateResolver(string[] args)
      {
         var isUriLaunch = IsURILaunch(args);
         if (isUriLaunch)
         {
            // The ParameterOverride fills the resolver's IParametricPipeline constructor parameter
            // with the pipeline of the same kind, so URI parsing never runs through the
            // command-line pipeline and vice versa.
            return container.Resolve<IParametricResolver>("UriResolver", new ParameterOverride(typeof(IParametricPipeline), container.Resolve<IParametricPipeline>("UriParametricPipeline")));
         }
         else
         {
            return container.Resolve<IParametricResolver>("CommandLineResolver", new ParameterOverride(typeof(IParametricPipeline), container.Resolve<IParametricPipeline>("CommandLineParametricPipeline")));
         }
      }

      private bool IsURILaunch(string[] args)
      {
         string first = null;
         if (args.Length == 2)
         {
            if (args[0].CompareNoCase("evteto-view") == 0 || args[0].CompareNoCase("evteto-view.exe") == 0)
            {
               first = args[1];
            }
         }
         else if (args.Length == 1)
         {
            first = args[0];
         }

         return first?.StartsWith("evteto-view://", StringComparison.OrdinalIgnoreCase) == true;
      }
   }
}
