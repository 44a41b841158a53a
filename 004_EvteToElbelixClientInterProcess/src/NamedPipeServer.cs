/*
 * Runs a one-instance, inbound-only named pipe server that reads everything a client writes until
 * it closes. It splits that into newline-terminated UTF-8 lines and hands the trimmed lines as one
 * array to the IProcessIdentity.ReceivedMessage callback. StartAsync loops, recreating the pipe
 * after each client, until Stop cancels the shared token.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipelines;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.InterProcess
{
    public class NamedPipeServer : IDisposable
    {
        private ILogger logger;
        private IProcessIdentity processIdentity;
        private CancellationTokenSource source = new CancellationTokenSource();
        private NamedPipeServerStream? pipeServer;

        public NamedPipeServer(IApplication app, IProcessIdentity processIdentity)
        {
            this.logger = app.GetLogger<NamedPipeServer>();
            this.processIdentity = processIdentity;
        }

        /// <summary>
        /// Returns to the caller at the first await; the loop then keeps running in the background.
        /// </summary>
        public async void StartAsync(string pipeName)
        {
            try
            {
                pipeServer = CreatePipeServer(pipeName);
                while (!source.IsCancellationRequested)
                {
                    await pipeServer.WaitForConnectionAsync(source.Token).ConfigureAwait(false);
                    if (pipeServer.IsConnected)
                    {
                        await ProcessLinesAsync(pipeServer).ConfigureAwait(false);
                        await pipeServer.DisposeAsync().ConfigureAwait(false);
                    }
                    // The served instance was disposed, so a fresh one is created before waiting
                    // for the next client.
                    pipeServer = CreatePipeServer(pipeName);
                }
            }
            catch (Exception ex)
            {
                // Cancellation from Stop arrives here as an exception from WaitForConnectionAsync,
                // as does any other failure; either way the loop ends.
                this.logger.For().Info("{Name} is stopped successfully: {Message}", nameof(NamedPipeServer), ex.Message);
            }
        }

        public void Stop()
        {
            source?.Cancel();
        }

        private NamedPipeServerStream CreatePipeServer(string pipeName)
        {
            // Allowing one instance means one client is served per pipe name at a time;
            // CurrentUserOnly limits connections to the same user account.
            return new NamedPipeServerStream(
                pipeName,
                PipeDirection.In,
                1,
                PipeTransmissionMode.Byte,
                System.IO.Pipes.PipeOptions.WriteThrough | System.IO.Pipes.PipeOptions.CurrentUserOnly | System.IO.Pipes.PipeOptions.Asynchronous);
        }

        private async Task ProcessLinesAsync(Stream stream)
        {
            var pipeReader = PipeReader.Create(stream);
            List<string> args = new List<string>();
            while (true)
            {
                ReadResult result = await pipeReader.ReadAsync().ConfigureAwait(true);
                ReadOnlySequence<byte> buffer = result.Buffer;
                while (TryReadLine(ref buffer, out ReadOnlySequence<byte> line))
                {
                    args.Add(ProcessLine(line));
                }
                // Consumes bytes up to the last newline but marks all as examined, so an
                // incomplete line stays buffered and the next ReadAsync waits for more data.
                pipeReader.AdvanceTo(buffer.Start, buffer.End);
                // Completion means the client closed its end; bytes after the last newline are not
                // added to the list.
                if (result.IsCompleted)
                {
                    break;
                }
            }
            await pipeReader.CompleteAsync().ConfigureAwait(true);

            this.logger.For().Info("Received request from other client instance.");
            processIdentity.ReceivedMessage?.Invoke(args.ToArray());
        }

        private bool TryReadLine(ref ReadOnlySequence<byte> buffer, out ReadOnlySequence<byte> line)
        {
            // Example: buffer "ab\ncd" yields line "ab" and leaves "cd"; a second call finds no
            // newline and returns false.
            SequencePosition? pos = buffer.PositionOf((byte)'\n');
            if (!pos.HasValue)
            {
                line = default;
                return false;
            }
            line = buffer.Slice(0, pos.Value);
            buffer = buffer.Slice(buffer.GetPosition(1, pos.Value));
            return true;
        }

        private string ProcessLine(in ReadOnlySequence<byte> buffer)
        {
            // Trim also removes a trailing carriage return from CRLF-terminated lines.
            return Encoding.UTF8.GetString(buffer.ToArray()).Trim();
        }

        public void Dispose()
        {
            source.Dispose();
            pipeServer?.Dispose();
        }
    }
}
