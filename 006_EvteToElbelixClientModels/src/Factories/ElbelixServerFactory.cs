/*
 * Turns a server model into an SDK server object. It copies the server URI and appends an mid
 * query parameter when the parametric preference has one. It then creates the SDK server from the
 * resulting string and copies the preference GUID and a launching URI onto it. A null server gives
 * null.
 */
using System;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Models.Contracts;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.WebUtilities;
using Prism.Ioc;

namespace EvteTo.Elbelix.Client.Models.Factories
{
    public class ElbelixServerFactory : IElbelixServerFactory
    {
        private readonly ILogger logger;
        private IContainerExtension unityContainer;

        public ElbelixServerFactory( ILogger logger, IContainerExtension unityContainer )
        {
            this.logger = logger;
            this.unityContainer = unityContainer;
        }

        public IElbelixServer Create( IServer server )
        {
            if ( server == null )
            {
                return null;
            }

            var builder = new UriBuilder( server.Uri );
            // An existing query is kept and mid is appended after it. For example, an empty query
            // becomes ?mid=value, and ?a=1 becomes ?a=1&mid=value, with the value URL-encoded.
            if (!string.IsNullOrEmpty( server.ParametricPreference?.Mid ) )
            {
                builder.Query = QueryHelpers.AddQueryString( builder.Query, "mid", server.ParametricPreference.Mid );
            }

            var hServer = ElbelixClient.Current().CreateElbelixServer( builder.ToString() );
            hServer.Guid = server.ServerPreference.Guid;
            hServer.LaunchingUri = server.ServerPreference.Uri.BuildEvteToViewUri();

            return hServer;
        }
    }
}
