using System;
using System.Threading;

namespace EvteTo.Elbelix.Client.UI;

/// <summary>
/// Single-instance guard: only the process that creates the named mutex sees IsFirst as true.
/// </summary>
internal class ApplicationInstance : IDisposable
{
   private readonly Mutex mutex;
   private readonly bool isFirst;
   private bool disposed;

   /// <summary>
   /// Determines whether it is the first client instance or not.
   /// </summary>
   public bool IsFirst => this.isFirst;

   /// <summary>
   /// Creats a client application instance.
   /// </summary>
   public ApplicationInstance()
   {
      // The Local prefix scopes the mutex to the current user session, so other sessions may run
      // their own instance.
      this.mutex = new Mutex(true, @"Local\evteto-view-CADD7F91-B621-41EC-B5A1-E1D7CDF5163B", out this.isFirst);
   }

   /// <summary>
   /// Releases unmanaged and optionally managed resources.
   /// </summary>
   /// <param name="disposing">Determines whether to release both managed and unmanaged resources.</param>
   protected virtual void Dispose(bool disposing)
   {
      if (!this.disposed)
      {
         if (disposing)
         {
            // Disposing releases the handle; other instances can then become first.
            this.mutex?.Dispose();
         }

         this.disposed = true;
      }
   }

   /// <summary>
   /// Implements IDiposable.Dispose.
   /// </summary>
   public void Dispose()
   {
      this.Dispose(disposing: true);
      GC.SuppressFinalize(this);
   }
}
