/*
 * Runs the browser sign-in hand-off for a server. Authenticate starts a local listener on the
 * first port from a fixed list that will open. It builds a URL to the server's /appblast/endpoint/
 * page that carries the listener's callback URL, the tenant domain, the endpoint's state and
 * optional login fields. It then publishes ServerAuthenticatingEvent and opens that URL. Requests
 * that reach the listener go through HttpListenerCallback, which sends each one to a handler by
 * path. The callback handler checks the returned state and passes the code to the endpoint. The
 * auth-done handler serves the finished page and signals the endpoint, and CancelAuthentication
 * stops the listener.
 */
using System.Drawing;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI.Services;

public class AuthenticationEndpointService : IAuthenticationEndpointService
{
    /// <summary>
    /// Ports are tried in array order, and the first one the endpoint starts on is the only one
    /// used.
    /// </summary>
    private static readonly int[] Ports = [8185, 9186, 10187, 20288, 30289, 40290, 40875, 40876, 40877, 40878];
    private readonly IAuthenticationEndpointFactory authenticationEndpointFactory;
    private readonly IEventAggregator eventAggregator;
    private readonly IElbelixClient elbelixClient;
    private readonly ILogger logger;
    private readonly IUriLauncherService uriLauncherService;

    public AuthenticationEndpointService(IApplication app, IEventAggregator eventAggregator,
        IAuthenticationEndpointFactory authenticationEndpointFactory, IUriLauncherService uriLauncherService,
        IElbelixClient elbelixClient)
    {
        this.eventAggregator = eventAggregator;
        logger = app.GetLogger<AuthenticationEndpointService>();
        this.authenticationEndpointFactory = authenticationEndpointFactory;
        this.uriLauncherService = uriLauncherService;
        this.elbelixClient = elbelixClient;
    }

    /// <summary>
    /// A null endpoint is ignored, so this can be called before Authenticate has returned one.
    /// </summary>
    public void CancelAuthentication(IAuthenticationEndpoint endpoint)
    {
        endpoint?.Stop();
    }

    /// <summary>
    /// Returns the started endpoint as an object, or null when TryStart failed on every port. The
    /// loop returns on the first success, so it starts at most one port.
    /// </summary>
    public object Authenticate(IServer server, string tenantDomain, string prompt, string loginHint, bool domainLocked,
        string ota, string codeChallenge, string codeChallengeMethod)
    {
        var authEndpoint = authenticationEndpointFactory?.Create(server);
        foreach (var port in Ports)
        {
            if (!authEndpoint.TryStart(port))
            {
                continue;
            }

            var builder = new UriBuilder("https://" + server.Uri.Authority + "/appblast/endpoint/");
            // AddQueryString on an empty base gives "?redirect_url=…&domain=…&state=…" with
            // encoded values. A null tenant domain still sends domain as an empty value instead of
            // leaving it out.
            var queryString = QueryHelpers.AddQueryString("", new Dictionary<string, string>
            {
                { "redirect_url", authEndpoint.Callback.ToString() },
                { "domain", tenantDomain ?? "" },
                { "state", authEndpoint.State }
            });
            if (domainLocked)
            {
                queryString = QueryHelpers.AddQueryString(queryString, "auto", "true");
            }

            if (!string.IsNullOrEmpty(prompt))
            {
                queryString = QueryHelpers.AddQueryString(queryString, "prompt", prompt);
            }

            if (!string.IsNullOrEmpty(loginHint))
            {
                queryString = QueryHelpers.AddQueryString(queryString, "login_hint", loginHint);
            }

            if (!string.IsNullOrEmpty(ota))
            {
                queryString = QueryHelpers.AddQueryString(queryString, "ota", ota);
            }

            // code_challenge_method is sent only when a code challenge is present; on its own it
            // is dropped.
            if (!string.IsNullOrEmpty(codeChallenge))
            {
                queryString = QueryHelpers.AddQueryString(queryString, "code_challenge", codeChallenge);
                if (!string.IsNullOrEmpty(codeChallengeMethod))
                {
                    queryString = QueryHelpers.AddQueryString(queryString, "code_challenge_method", codeChallengeMethod);
                }
            }

            queryString = QueryHelpers.AddQueryString(queryString, "client_type", elbelixClient.ClientType);
            queryString = QueryHelpers.AddQueryString(queryString, "client_version", elbelixClient.ProductVersion);
            builder.Query = queryString;

            // The listener is armed before the event is published and the browser is opened, so
            // the browser's first request can be accepted when it arrives.
            authEndpoint?.BeginGetContext(HttpListenerCallback, authEndpoint);

            eventAggregator.GetEvent<ServerAuthenticatingEvent>()?.Publish(new ServerAuthenticatingEventArgs
            {
                Server = server,
                AuthenticationEndpoint = authEndpoint
            });

            uriLauncherService?.Launch(builder.Uri, true);
            return authEndpoint;
        }

        return null;
    }

    /// <summary>
    /// Completes one accepted request and, before handling it, calls BeginGetContext again. This
    /// way preflight, callback, auth-done and favicon requests keep arriving even if handling this
    /// one throws.
    /// </summary>
    private void HttpListenerCallback(IAsyncResult result)
    {
        var endpoint = result.AsyncState as IAuthenticationEndpoint;
        try
        {
            var context = endpoint.EndGetContext(result);
            ArgumentNullException.ThrowIfNull(context);
            endpoint.BeginGetContext(HttpListenerCallback, endpoint);

            logger.For().Debug("Handling request with {Method}: {Url}",
                context.Request.HttpMethod, context.Request.Url);
            // Only GET and OPTIONS go on to routing; any other method is logged and returned from.
            if ("GET".CompareNoCase(context.Request.HttpMethod) != 0 && "OPTIONS".CompareNoCase(context.Request.HttpMethod) != 0)
            {
                logger.For().Warn("Ignore the {HttpMethod} request.",
                    context.Request.HttpMethod);
                return;
            }

            // The path is lower-cased, so route matching ignores case.
            switch (context.Request.Url.LocalPath.ToLower())
            {
                case "/view-client/callback":
                    // An OPTIONS request on the callback path is a CORS preflight and gets only
                    // the CORS headers; a GET carries the sign-in result.
                    if (string.Equals(context.Request.HttpMethod, "OPTIONS"))
                    {
                        HandleOPTIONSPreflight(endpoint, context);
                    }
                    else
                    {
                        HandleAuthCallback(endpoint, context);
                    }

                    break;
                case "/view-client/auth-done":
                    HandleAuthDone(endpoint, context);
                    break;
                case "/favicon.ico":
                    HandleFavicon(endpoint, context);
                    break;
                default:
                    logger.For().Warn("Ignore the Unexpected request: {Url}", context.Request.Url);
                    break;
            }
        }
        catch (Exception ex)
        {
            // Decoding failures rethrown by HandleAuthCallback end here. Listening has already
            // been re-armed, so the endpoint still serves later requests.
            logger.For().Exception(ex, "Failed to handle the HTTP request of authentication {State}.",
                endpoint.State);
        }
    }

    /// <summary>
    /// The state query value is base64 of a JSON object. For example,
    /// {"v":"2","state":"abc","domain":"corp"} decodes to Version 2, State "abc" and Domain "corp".
    /// AllowReadingFromString is what lets v be given as a quoted string.
    /// </summary>
    private void HandleAuthCallback(IAuthenticationEndpoint endpoint, HttpListenerContext context)
    {
        var request = context.Request;
        var response = context.Response;

        // Any non-empty graceful_quit value ends the attempt through OnAuthCallback(true), before
        // the state is read or checked.
        if (!string.IsNullOrEmpty(request.QueryString.Get("graceful_quit")))
        {
            response.Close();
            endpoint.OnAuthCallback(true);
            return;
        }

        var state = request.QueryString.Get("state");
        var options = new JsonSerializerOptions
        {
            NumberHandling = JsonNumberHandling.AllowReadingFromString
        };
        AuthenticationEndpointState statePayload;
        try
        {
            statePayload = JsonSerializer.Deserialize<AuthenticationEndpointState>(
                System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(state)), options);
        }
        catch
        {
            // A missing state, bad base64 or bad JSON closes the response so the browser is not
            // left waiting. The exception is then rethrown to HttpListenerCallback's handler.
            response.Close();
            throw;
        }

        // A state that does not match this endpoint's is ignored and the response is closed
        // without content.
        if (endpoint.State != statePayload.State)
        {
            logger.For().Warn("Ignore the unexpected request state: {State}", statePayload.State);
            response.Close();
            return;
        }

        // The code comes from the raw query and may be null if absent; domain and version come
        // from the decoded state. The browser is then sent to the auth-done page on the same local
        // host and port.
        endpoint.OnAuthCallback(request.QueryString.Get("code"), statePayload.Domain, statePayload.Version);
        response.Redirect("http://" + request.Url.Authority + "/view-client/auth-done");
        SetCORS(context.Response);
        response.Close();
    }

    private void HandleFavicon(IAuthenticationEndpoint endpoint, HttpListenerContext context)
    {
        var response = context.Response;
        // The favicon is the viewclient resource image, turned into bytes by ImageConverter.
        var buffer = (byte[])new ImageConverter().ConvertTo(Resources.viewclient, typeof(byte[]));
        response.ContentLength64 = buffer.Length;
        response.OutputStream.Write(buffer, 0, buffer.Length);
        response.Close();
    }

    private void HandleOPTIONSPreflight(IAuthenticationEndpoint endpoint, HttpListenerContext context)
    {
        SetCORS(context.Response);
        context.Response.Close();
    }

    private void HandleAuthDone(IAuthenticationEndpoint endpoint, HttpListenerContext context)
    {
        var response = context.Response;
        SetCORS(response);

        // Fills the placeholders in the AuthDone HTML template with the localized application
        // name, title and two lines of text.
        var content = Resources.AuthDone.Replace("__TITAN_AUTH_DONE_HEADER_TITLE__", Resources.ApplicationName)
            .Replace("__TITAN_AUTH_DONE_TITLE__", Resources.AuthDone_Title)
            .Replace("__TITAN_AUTH_DONE_CONTENT1__", Resources.AuthDone_SignedIn)
            .Replace("__TITAN_AUTH_DONE_CONTENT2__", Resources.AuthDone_Close);
        var buffer = System.Text.Encoding.UTF8.GetBytes(content);
        response.ContentLength64 = buffer.Length;
        response.OutputStream.Write(buffer, 0, buffer.Length);
        response.Close();
        // The endpoint is told sign-in is done only after the page has been written and the
        // response closed.
        endpoint.OnAuthDone();
    }

    private void SetCORS(HttpListenerResponse response)
    {
        // Allows any origin and advertises only GET and OPTIONS, the two methods
        // HttpListenerCallback accepts.
        response.Headers.Add("Access-Control-Allow-Origin", "*");
        response.Headers.Add("Access-Control-Allow-Headers", "Content-Type,Authorization");
        response.Headers.Add("Access-Control-Allow-Methods", "GET,OPTIONS");
    }
}

/// <summary>
/// The payload inside the callback's base64 state parameter, read with the short JSON names v,
/// state and domain.
/// </summary>
public struct AuthenticationEndpointState
{
    [JsonPropertyName("v")] public int Version { get; set; }

    [JsonPropertyName("state")] public string State { get; set; }

    [JsonPropertyName("domain")] public string Domain { get; set; }
}
