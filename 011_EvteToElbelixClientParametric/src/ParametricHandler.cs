/*
 * Chain of responsibility over one options object. Each handler's Handle either returns an exit
 * code to stop the chain or null to pass control on. Then and Follow link handlers, and Invoke
 * walks the links in order. If no handler stops the chain, Invoke returns null.
 */
using Microsoft.Extensions.Logging;
using System;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Parametric
{
   abstract class ParametricHandler<T>
   {
      private ParametricHandler<T> then;

      private protected abstract ExitCode? Handle(T options);

      /// <summary>
      /// Sets this handler's successor and returns that successor, so a.Then(b).Then(c) builds a →
      /// b → c. Calling it again replaces the earlier link.
      /// </summary>
      public ParametricHandler<T> Then(ParametricHandler<T> then)
      {
         this.then = then;
         return then;
      }

      /// <summary>
      /// Mirror image of Then: links the leader to this handler and returns the leader.
      /// </summary>
      public ParametricHandler<T> Follow(ParametricHandler<T> leader)
      {
         leader.then = this;
         return leader;
      }

      public ExitCode? Invoke(T options)
      {
         var exitCode = Handle(options);
         if (exitCode != null)
         {
            return exitCode;
         }

         // Reaching the last handler with no exit code returns null, meaning "continue normally".
         return then?.Invoke(options);
      }

      /// <summary>
      /// Writes to the console as well as the log, so an error is visible even when no log is being
      /// watched.
      /// </summary>
      protected void OutputError(ILogger logger, string error)
      {
         Console.WriteLine(error);
         logger.LogError(error);
      }

      protected void OutputWarning(ILogger logger, string warning)
      {
         Console.WriteLine(warning);
         logger.LogWarning(warning);
      }
   }
}
