/*
 * Sends a batch of strings to another local process over a named pipe, writing each as UTF-8
 * followed by a newline, the framing NamedPipeServer splits on.
 */
using System.IO.Pipes;
using System.Security.Principal;
using System.Text;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.InterProcess
{
    public class NamedPipeClient
    {
        private ILogger logger;

        public NamedPipeClient(IApplication app)
        {
            this.logger = app.GetLogger<NamedPipeClient>();
        }


        public bool SendMessage(string pipeName, string[] messages)
        {
            using NamedPipeClientStream client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out, PipeOptions.CurrentUserOnly, TokenImpersonationLevel.Anonymous);
            // Waits at most 100 ms; when no server accepts in time, Connect throws
            // TimeoutException, which ProcessIdentity.SendMessage catches.
            client.Connect(100);
            if (client.IsConnected)
            {
                foreach (var message in messages)
                {
                    var content = Encoding.UTF8.GetBytes(message + '\n');
                    client.Write(content, 0, content.Length);
                }
                // True only means every write returned, not that the receiver handled the lines.
                return true;
            }
            else
            {
                this.logger.LogError($"Failed to connect to pipe '{pipeName}'.");
                return false;
            }
        }
    }
}
