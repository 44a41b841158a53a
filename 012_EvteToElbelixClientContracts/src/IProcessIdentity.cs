/*
 * Process id and pipe name for exchanging string-array messages. StartAsync takes the receive
 * callback, and messages then go out by broadcast or by send.
 */
using System;

namespace EvteTo.Elbelix.Client.Contracts {
   public interface IProcessIdentity {
      int Id { get; }
      string PipeName { get; }

      Action<string[]> ReceivedMessage { get; }

      void BroadcastMessage(string[] args);

      bool SendMessage(string[] args, IServerConnection myConn, bool affinity);

      bool StartAsync(Action<string[]> receivedMessage);

      void Stop();

      IServerConnection GetServerConnection(Uri serverUri);
      bool SetServerConnectionInfo(IServer server);
   }
}
