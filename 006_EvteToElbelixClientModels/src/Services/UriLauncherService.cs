/*
 * Opens a URI through the Open extension, forwarding the unescape flag, which defaults to true.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;
using System;

namespace EvteTo.Elbelix.Client.Models.Services
{
    public class UriLauncherService : IUriLauncherService
    {
        public void Launch(Uri uri, bool unescape = true)
        {
            uri.Open( unescape );
        }
    }
}
