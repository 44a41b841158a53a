/*
 * Turns a launch link into client options. The link's user info becomes the user name, its
 * authority the server, its path the desktop and application name, and its query parameters the
 * remaining settings. Resolve marks the result as URI-sourced, stores the parsed options on it,
 * then runs the pipeline and keeps the returned exit code on that same result. ParseOptions logs
 * each query parameter, hiding part of selected values, and ignores keys it does not know.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.NativeMethods;

namespace EvteTo.Elbelix.Client.Parametric;

/// <summary>
/// Reads a launch link given as the last argument and hands the parsed options to the pipeline.
/// </summary>
internal class UriResolver : IParametricResolver
{
    private readonly IApplication app;
    private readonly IClientService clientService;
    private readonly IEventAggregator eventAggregator;
    private readonly IServerService serverService;
    private readonly IProcessIdentity processIdentity;
    private readonly IGroupPolicies groupPolicies;
    private readonly IStringLocalizer localizer;
    private readonly IPreference preference;
    private readonly ILogger logger;
    private readonly IParametricPipeline parametricPipeline;

    public UriResolver(
        IApplication app,
        IClientService clientService,
        IEventAggregator eventAggregator,
        IServerService serverService,
        IProcessIdentity processIdentity,
        IStringLocalizer localizer,
        ILogger logger,
        IParametricPipeline parametricPipeline)
    {
        this.app = app;
        this.clientService = clientService;
        this.eventAggregator = eventAggregator;
        this.serverService = serverService;
        this.processIdentity = processIdentity;
        this.groupPolicies = app.Policies;
        this.preference = app.Preference;
        this.localizer = localizer;
        this.logger = logger;
        this.parametricPipeline = parametricPipeline;
    }

    /// <summary>
    /// args must hold at least one element, because only args[^1] is read and any earlier arguments
    /// are ignored. The result is changed in place: its type, options and exit code are all set
    /// here.
    /// </summary>
    public void Resolve(string[] args, ParametricPreference result)
    {
        result.ParametricType = ParametricType.URI;
        // User info is taken out before parsing so the user name comes back apart from the host; a
        // link that still fails to parse ends with InvalidURIFormat and never reaches the
        // pipeline.
        if (!Uri.TryCreate(UriExtensions.CanonicalizeUserInfo(args[^1], out string userInfo), UriKind.RelativeOrAbsolute, out Uri? uri))
        {
            result.ExitCode = ExitCode.InvalidURIFormat;
            logger.For().Error("Option parsing failed for uri {args}", args);
            return;
        }

        result.ParametricType = ParametricType.URI;
        result.SetOptions(ParseOptions(uri, userInfo));
        result.ExitCode = this.parametricPipeline.Invoke(result);
    }

    /// <summary>
    /// The user name is the extracted user info, or null when none was present. ServerURL is the
    /// authority, meaning the host plus any non-default port, not a full URL.
    /// </summary>
    private Options ParseOptions(Uri uri, string userInfo)
    {
        Options ret = new() { UserName = string.IsNullOrEmpty(userInfo) ? null : userInfo, ServerURL = uri.Authority };

        // LocalPath is unescaped and starts with a slash, which is dropped. Example: a path of
        // /Pool1 sets both DesktopName and AppName to Pool1, while a bare / leaves an empty string
        // and neither is set.
        var path = uri.LocalPath;
        path = path[1..];
        if (!string.IsNullOrWhiteSpace(path))
        {
            ret.DesktopName = path;
            ret.AppName = ret.DesktopName;
        }

        if (!string.IsNullOrEmpty(uri.Query))
        {
            // The leading question mark is removed before ParseQuery. A repeated key arrives as
            // one StringValues entry that holds every value given for it.
            var queries = uri.Query;
            queries = queries[1..];
            foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> kv in QueryHelpers.ParseQuery(queries))
            {
                // Values of SAMLart, ota and launchContext reach the debug log only through
                // MaskMiddle; every other key and value is logged as given.
                if (kv.Key.CompareNoCase("SAMLart") == 0 || kv.Key.CompareNoCase("ota") == 0 || kv.Key.CompareNoCase("launchContext") == 0)
                {
                    logger.LogDebug($"{nameof(UriResolver)}.{nameof(UriResolver.Resolve)} query: {kv.Key} = {kv.Value.ToString().MaskMiddle(4, "****")}");
                }
                else
                {
                    logger.LogDebug($"{nameof(UriResolver)}.{nameof(UriResolver.Resolve)} query: {kv.Key} = {kv.Value}");
                }
                // Keys are matched with CompareNoCase in this chain, the first match wins, and
                // unknown keys are dropped. String fields take the StringValues converted to one
                // string, and boolean fields go through ToBoolen. Example:
                // action=reset&useExisting=true sets Action to reset and sets UseExisting from
                // ToBoolen of "true". filePath alone keeps each value separately: blank values are
                // dropped and the rest are passed through Uri.UnescapeDataString.
                if (kv.Key.CompareNoCase("action") == 0) ret.Action = kv.Value;
                else if (kv.Key.CompareNoCase("domainName") == 0) ret.DomainName = kv.Value;
                else if (kv.Key.CompareNoCase("desktopProtocol") == 0) ret.DesktopProtocol = kv.Value;
                else if (kv.Key.CompareNoCase("appProtocol") == 0) ret.AppProtocol = kv.Value;
                else if (kv.Key.CompareNoCase("elbelixId") == 0) ret.ElbelixId = kv.Value;
                else if (kv.Key.CompareNoCase("tokenUserName") == 0) ret.TokenUserName = kv.Value;
                else if (kv.Key.CompareNoCase("connectUSBOnInsert") == 0) ret.ConnectUsbOnInsert = kv.Value.ToString().ToBoolen();
                else if (kv.Key.CompareNoCase("connectUSBOnStartup") == 0) ret.ConnectUsbOnStartup = kv.Value.ToString().ToBoolen();
                else if (kv.Key.CompareNoCase("suppressClientWindow") == 0) ret.SuppressClientWindow = kv.Value.ToString().ToBoolen();
                else if (kv.Key.CompareNoCase("desktopLayout") == 0) ret.DesktopLayout = kv.Value;
                else if (kv.Key.CompareNoCase("SAMLart") == 0) ret.SamlArtifact = kv.Value;
                else if (kv.Key.CompareNoCase("unattended") == 0) ret.Unattended = kv.Value.ToString().ToBoolen();
                else if (kv.Key.CompareNoCase("launchMinimized") == 0) ret.LaunchMinimized = kv.Value.ToString().ToBoolen();
                else if (kv.Key.CompareNoCase("filePath") == 0) ret.FilePaths = kv.Value.Where(v => !string.IsNullOrWhiteSpace(v)).Select(v => Uri.UnescapeDataString(v)).ToList();
                else if (kv.Key.CompareNoCase("url") == 0) ret.URL = kv.Value;
                else if (kv.Key.CompareNoCase("args") == 0) ret.Args = kv.Value;
                else if (kv.Key.CompareNoCase("useExisting") == 0) ret.UseExisting = kv.Value.ToString().ToBoolen();
                else if (kv.Key.CompareNoCase("isCollabSession") == 0) ret.IsCollabSession = kv.Value.ToString().ToBoolen();
                else if (kv.Key.CompareNoCase("unauthenticatedAccessEnabled") == 0) ret.UnauthenticatedAccessEnabled = kv.Value.ToString().ToBoolen();
                else if (kv.Key.CompareNoCase("unauthenticatedAccessAccount") == 0) ret.UnauthenticatedAccessAccount = kv.Value;
                else if (kv.Key.CompareNoCase("mid") == 0) ret.Mid = kv.Value;
                else if (kv.Key.CompareNoCase("spID") == 0) ret.spID = kv.Value;
                else if (kv.Key.CompareNoCase("vIDMURL") == 0) ret.vIDMURL = kv.Value;
                else if (kv.Key.CompareNoCase("sessionGUID") == 0) ret.SessionGUID = kv.Value;
                else if (kv.Key.CompareNoCase("ticket") == 0) ret.Ticket = kv.Value;
                else if (kv.Key.CompareNoCase("displayName") == 0) ret.DisplayName = kv.Value;
                else if (kv.Key.CompareNoCase("titan") == 0) ret.TitanVersion = kv.Value;
                else if (kv.Key.CompareNoCase("titanBroker") == 0) ret.TitanBroker = kv.Value;
                else if (kv.Key.CompareNoCase("ota") == 0) ret.Ota = kv.Value;
                else if (kv.Key.CompareNoCase("launchContext") == 0) ret.LaunchContext = kv.Value;
            }
        }

        // The parsed options are printed to the logger, tagged as URI, before they are returned.
        ret.PrintOptions(logger, ParametricType.URI);
        return ret;
    }
}
