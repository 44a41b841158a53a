/*
 * Creates a remote window for the given context and returns the window's data context as the
 * session connection, with the given session assigned to it.
 */
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.Remote.Views;
using System.Windows;

namespace EvteTo.Elbelix.Client.Remote
{
    public class SessionConnectionFactory : ISessionConnectionFactory
    {
        public SessionConnectionFactory()
        {
        }

        public ISessionConnection CreateRemoteConnection(
            ISession session, IElbelixRemoteContext hzRemoteContext)
        {
            var remoteWindow = new RemoteWindow(hzRemoteContext)
            {
                WindowStartupLocation = WindowStartupLocation.Manual
            };
            // If the data context is not an ISessionConnection, the session is never assigned and
            // null is returned.
            var sessionConnection = remoteWindow.DataContext as ISessionConnection;
            if (sessionConnection != null)
            {
                sessionConnection.Session = session;
            }
            remoteWindow.EnsureHandle();
            return sessionConnection;
        }
    }
}
