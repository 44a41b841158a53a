/*
 * Disposable sign-in callback listener tied to a server and started on a given port.
 */
using System.Net;
using System;



namespace EvteTo.Elbelix.Client.Contracts {
   public interface IAuthenticationEndpoint : System.IDisposable {
      string State { get; }
      Uri Callback { get; }
      IServer Server { get; }

      /// <summary>
      /// Begin/End pair: hand the IAsyncResult from BeginGetContext to EndGetContext to get the
      /// HttpListenerContext.
      /// </summary>
      IAsyncResult BeginGetContext(AsyncCallback callback, object state);

      HttpListenerContext EndGetContext(IAsyncResult asyncResult);

      void OnAuthCallback(string code, string domain, int version);
      void OnAuthCallback(bool gracefulQuit = true);
      void OnAuthDone();

      bool TryStart(int port);

      void Stop();
   }
}
