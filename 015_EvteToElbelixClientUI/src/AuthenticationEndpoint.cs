using System;
using System.Net;
using System.Threading;
using Microsoft.Extensions.Logging;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.UI;

/// <summary>
/// Local HTTP endpoint that receives the single sign-on redirect and forwards the code to the
/// server on the UI thread.
/// </summary>
public class AuthenticationEndpoint : IAuthenticationEndpoint
{
   private IEventAggregator eventAggregator;
   private readonly IServerService serverService;
   private ILogger logger;
   private Prism.Events.SubscriptionToken subscription;
   private Timer timeout;
   private bool disposed;
   private HttpListener httpListener;

   /// <summary>
   /// Gets the state for authenticating a view client.
   /// </summary>
   public string State { get; private set; }

   /// <summary>
   /// Gets the listening address for a completed authentication.
   /// </summary>
   public Uri Callback { get; private set; }

   /// <summary>
   /// Gets the server to intialize the authentication.
   /// </summary>
   public IServer Server { get; private set; }

   /// <summary>
   /// Initializes an authentication endpoint for vIDM.
   /// </summary>
   public AuthenticationEndpoint(IServer server, IApplication app, IEventAggregator eventAggregator, IServerService serverService)
   {
      this.eventAggregator = eventAggregator;
      this.serverService = serverService;
      this.logger = app.GetLogger<AuthenticationEndpoint>();

      // State combines process id, ticks and a GUID so each endpoint gets a distinct value, e.g.
      // "1234-638000000000000000-<guid>".
      this.State = $"{app.ProcessId}-{DateTime.Now.Ticks}-{Guid.NewGuid()}";
      this.logger.For().Debug("New authentication endpoint for '{State}'", this.State);


      this.Server = server;
      // The callback event is handled on the UI thread because submitting brings the client window
      // forward.
      this.subscription = this.eventAggregator.GetEvent<ServerOAuthCallbackEvent>().Subscribe(args =>
      {
         this.SubmitAuthentication(args.Code, args.Domain, args.RedirectUri, args.Version);
      }, ThreadOption.UIThread);
   }

   private void SubmitAuthentication(string code, string domain, string redirectUrl, int version)
   {
      // The subscription is dropped first so a repeated callback is submitted at most once.
      subscription?.Dispose();
      this.eventAggregator.GetEvent<ClientShowEvent>().Publish();

      this.logger.For().Debug("Submiting authentication: {State}", State);
      this.Server.SubmitOAuthCode(code, domain, redirectUrl, version);
   }

   /// <summary>
   /// Implements IAuthenticationEndpoint.OnAuthCallback.
   /// </summary>
   public void OnAuthCallback(string code, string domain, int version)
   {
      this.logger.For().Debug("Handling authentication callback: {State}", this.State);

      // The redirect URI must match the one used to start the flow, so the listener's own Callback
      // is sent.
      this.eventAggregator.GetEvent<ServerOAuthCallbackEvent>().Publish(new ServerOAuthCallbackEventArgs
      {
         Code = code,
         Domain = domain,
         RedirectUri = this.Callback.ToString(),
         Version = version,
      });

      // Any pending timer is replaced; the listener stays up 10 seconds so the browser response
      // can finish.
      timeout?.Dispose();
      this.timeout = new Timer(_ => this.Stop(), this, 10_000, Timeout.Infinite);
   }

   /// <summary>
   /// Implements IAuthenticationEndpoint.OnAuthCallback.
   /// </summary>
   /// <param name="gracefulQuit">Determines whether to tell the client to gracefully quit.</param>
   public void OnAuthCallback(bool gracefulQuit = true)
   {
      this.logger.For().Debug("Handling authentication callback to quit client: {gracefulQuit}", gracefulQuit);

      // When gracefulQuit is false nothing happens here.
      if (gracefulQuit) // Graceful exiting the client
      {
         this.Stop();
         this.serverService.Shutdown(true);
      }
   }

   public void OnAuthDone()
   {
      this.logger.For().Debug("Openning authentication done page: {State}", this.State);

      timeout?.Dispose();
      // After the done page is served, the listener shuts down 2 seconds later.
      this.timeout = new Timer(_ => this.Stop(), this, 2_000, Timeout.Infinite);
   }

   /// <summary>
   /// Try to start the HTTP listener. The listener binds the specified 
   /// port and starts a thread to accepts the authentication callback.
   /// </summary>
   /// <param name="port">A port to bind.</param>
   /// <returns>true if the HTTP listener is started successfully, or otherwise false.</returns>
   public bool TryStart(int port)
   {
      try
      {
         // Callback is set only after Start succeeds, so it stays null when binding fails.
         var callback = new UriBuilder(Uri.UriSchemeHttp, "localhost", port, @"/view-client/callback").Uri;
         this.httpListener = new HttpListener();
         // The listener prefix is the site root, covering the callback path and any other pages
         // served.
         this.httpListener.Prefixes.Add(new UriBuilder(callback) { Path = "/" }.ToString());
         this.httpListener.Start();

         this.Callback = callback;
         this.logger.For().Debug("Listening for {Callback}: {State}", this.Callback, State);

         return true;
      }
      catch
      {
         // On any failure the partially created listener is closed so a later try on another port
         // starts clean.
         httpListener?.Close();
         httpListener = null;
         return false;
      }
   }

   /// <summary>
   /// Stop the HTTP listener if it's started.
   /// </summary>
   public void Stop()
   {
      this.logger.For().Debug("Stopping the authentication endpoint.");

      // Stop may run from a timer thread or Dispose, and calling it repeatedly is harmless because
      // every field is null-checked.
      subscription?.Dispose();
      subscription = null;

      timeout?.Dispose();
      timeout = null;

      try
      {
         httpListener?.Stop();
      }
      catch (Exception e)
      {
         this.logger.For().Exception(e, "Failed to stop the HTTP listener.");
      }
      finally
      {
         // The listener is always closed and cleared even if Stop threw.
         httpListener?.Close();
         httpListener = null;
      }
   }

   /// <summary>
   /// Releases unmanaged and optionally managed resources.
   /// </summary>
   /// <param name="disposing">Determines whether to release both managed and unmanaged resources.</param>
   protected virtual void Dispose(bool disposing)
   {
      if (this.disposed)
      {
         return;
      }

      if (disposing)
      {
         Stop();
      }

      this.disposed = true;
   }

   /// <summary>
   /// Implements IDisposable.Dispose
   /// </summary>
   public void Dispose()
   {
      this.Dispose(true);
   }

   /// <summary>
   /// Implements IAuthenticationEndpoint.BeginGetContext.
   /// </summary>
   public IAsyncResult BeginGetContext(AsyncCallback callback, object state)
   {
      // Returns null when the listener isn't running.
      return httpListener?.BeginGetContext(callback, state);
   }

   /// <summary>
   /// Implements IAuthenticationEndpoint.EndGetContext.
   /// </summary>
   public HttpListenerContext EndGetContext(IAsyncResult asyncResult)
   {
      return httpListener?.EndGetContext(asyncResult);
   }
}
