/*
 * Lets instances of the client running under the same user find each other and pass argument
 * arrays between them. In StartAsync each instance creates a marker file in the local app-data
 * directory named after its pipe, then starts a NamedPipeServer on that name, so a marker file's
 * name is also the pipe to write to. SetServerConnectionInfo records the instance's current server
 * connections in that file. SendMessage reads the other files, picks an instance whose recorded
 * connection IsReusableBy the caller's, and sends the arguments over its pipe. Stop or Dispose
 * closes the file and stops the server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.InterProcess
{
    public class ProcessIdentity : IProcessIdentity, IDisposable
    {
        /// <summary>
        /// Captured once when the type is initialized; together with the process id it forms the
        /// pipe and marker file name.
        /// </summary>
        private static readonly long CreatedTimestamp = Stopwatch.GetTimestamp();

        private readonly ILogger logger;
        private readonly IApplication app;
        private readonly IFileService fileService;
        private PidFile? pidFile;
        private NamedPipeServer namedPipeServer;
        private NamedPipeClient namedPipeClient;
        private Dictionary<Uri, IServerConnection> serverConnections;
        private bool disposed = false;

        public ProcessIdentity(IApplication app, IFileService fileService)
        {
            this.app = app;
            this.fileService = fileService;
            this.logger = app.GetLogger<ProcessIdentity>();
            // PidFile logs through this shared static, so it is set before any PidFile method can
            // run.
            PidFile.Logger = logger;
            this.namedPipeServer = new NamedPipeServer(app, this);
            this.namedPipeClient = new NamedPipeClient(app);
            this.serverConnections = new Dictionary<Uri, IServerConnection>();
        }

        public int Id => this.app.ProcessId;
        public string PidDir => this.app.LocalAppDataDir;

        /// <summary>
        /// Example: with the default prefix, timestamp 123456 and process id 42, the name is
        /// ".evteto-view.123456.42", which GetAllPidFiles finds because it starts with the prefix.
        /// </summary>
        public string PipeName => $"{PidFile.PidFileNamePrefix}.{CreatedTimestamp}.{this.Id}";

        public Action<string[]> ReceivedMessage { get; private set; }

        public bool CreatePidFile(string pidDir, string fileName)
        {
            try
            {
                // DeleteOnClose ties the file's life to this stream, so the marker disappears when
                // the instance closes it; OwnerShareFlags lets other instances open it for reading
                // and writing.
                pidFile = new PidFile(pidDir, fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, PidFile.OwnerShareFlags, FileOptions.WriteThrough | FileOptions.DeleteOnClose | FileOptions.SequentialScan);
                return true;
            }
            catch (Exception e)
            {
                this.logger.LogError(e, "Failed to create PID file.");
            }
            return false;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (pidFile != null)
                    {
                        pidFile.Dispose();
                        pidFile = null;
                    }
                    if (namedPipeServer != null)
                    {
                        namedPipeServer.Dispose();
                        namedPipeServer = null;
                    }
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        public bool StartAsync(Action<string[]> receivedMessage)
        {
            // If the marker file cannot be created the server is not started and no callback is
            // stored.
            if (!CreatePidFile(this.PidDir, this.PipeName))
            {
                return false;
            }
            // The callback is stored before the server starts, so the first received message
            // already finds it.
            this.ReceivedMessage = receivedMessage;
            // Returns without waiting; the server keeps accepting connections in the background
            // until Stop.
            namedPipeServer.StartAsync(this.PipeName);
            return true;
        }

        public void Stop()
        {
            if (pidFile != null)
            {
                pidFile.Dispose();
                pidFile = null;
            }
            namedPipeServer?.Stop();
        }

        public void BroadcastMessage(string[] args)
        {
            var pidFilePaths = PidFile.GetAllPidFiles(PidDir);
            foreach (var pidFilePath in pidFilePaths)
            {
                // Results are ignored; this instance's own file is skipped by SendMessage.
                SendMessage(pidFilePath, args);
            }
        }

        public IServerConnection GetServerConnection(Uri serverUri)
        {
            // Returns the cached object for a Uri seen before, so callers share one instance per
            // address.
            if (serverConnections.TryGetValue(serverUri, out var conn))
            {
                return conn;
            }
            var item = new ServerConnection { ServerAddress = serverUri };
            serverConnections.Add(serverUri, item);
            return item;
        }

        public bool SetServerConnectionInfo(IServer server)
        {
            // Without a marker file, opened by StartAsync, there is nowhere to record the
            // connection.
            if (server == null || pidFile == null)
            {
                return false;
            }

            IServerConnection? connection = server.ServerConnection;
            XElement? xelement = null;
            var serverAddress = connection?.ServerAddress?.ToString();
            // With no server address, xelement stays null, which makes PidFile remove any entry
            // for server.Uri instead of adding one.
            if (!string.IsNullOrEmpty(serverAddress))
            {
                xelement = new XElement("CurrentConnection", new XAttribute("ServerAddress", serverAddress));
                if (connection?.PrimaryServer != null)
                {
                    xelement.SetAttributeValue("PrimaryServer", connection.PrimaryServer);
                }
                if (connection?.Mid != null)
                {
                    xelement.SetAttributeValue("f5Mid", connection.Mid);
                }
                if (connection?.UserName != null)
                {
                    xelement.SetAttributeValue("UserName", connection.UserName);
                }
                if (connection?.DomainName != null)
                {
                    xelement.SetAttributeValue("DomainName", connection.DomainName);
                }
                // Unattended is written only when true; LoadConnections reads a missing attribute
                // as false.
                if (connection != null && connection.Unattended)
                {
                    xelement.SetAttributeValue("Unattended", "true");
                }
                if (connection?.UnauthenticatedAccessAccount != null)
                {
                    xelement.SetAttributeValue("AnonymousLoginAccount", connection.UnauthenticatedAccessAccount);
                }
            }

            // The entry is looked up by server.Uri, while the stored ServerAddress attribute comes
            // from the connection; PidFile compares the two as strings.
            return this.pidFile.SetServerConnection(server.Uri.ToString(), xelement);
        }

        private bool SendMessage(string pidFile, string[] args)
        {
            // Marker files are named after their owner's pipe, so the file name is the pipe name.
            var pipeName = Path.GetFileName(pidFile);
            // This instance's own pipe is busy with the request being handled: never send to it.
            if (pipeName == PipeName)
            {
                return false;
            }
            logger.For().Info("Find reusable connection from pipe '{PipeName}'", pipeName);
            try
            {
                if (namedPipeClient.SendMessage(pipeName, args))
                {
                    logger.For().Info("Send message to {PipeName} successfully.", pipeName);
                    return true;
                }
            }
            catch (Exception e) when (e is IOException || e is TimeoutException)
            {
                // An IOException or a connect timeout (TimeoutException) deletes the marker file so
                // later lookups skip that instance; other exceptions keep it.
                try
                {
                    fileService.Delete(pidFile);
                }
                finally
                {
                    logger.For().Error("Failed to send message to pipe '{PipeName}': {Message}", pipeName, e.Message);
                }
            }
            catch (Exception ex)
            {
                logger.For().Error("Failed to send message to pipe '{PipeName}': {Message}", pipeName, ex.Message);
            }
            return false;
        }

        public bool SendMessage(string[] args, IServerConnection myConn, bool affinity)
        {
            var pidFilePaths = PidFile.GetAllPidFiles(this.PidDir);
            // First pass: send only to instances that recorded a connection reusable by myConn,
            // stopping at the first that accepts.
            if (myConn != null)
            {
                logger.For().Info("My connection info:\r\n{Connection:l}.", myConn.ToString());

                // The list includes this instance's own marker file, which SendMessage skips.
                foreach (var pidFilePath in pidFilePaths)
                {
                    List<IServerConnection> connections = PidFile.LoadConnections(pidFilePath);
                    if (connections == null)
                    {
                        logger.For().Trace("No connection in {PidFile}.", pidFilePath);
                        continue;
                    }

                    connections.ForEach(conn => logger.For().Trace("Candidate connection info:\r\n{Connection:l}", conn.ToString()));

                    // If sending to a matching instance fails, the search moves on to the next
                    // file.
                    if (connections.Any(conn => conn.IsReusableBy(myConn)))
                    {
                        if (this.SendMessage(pidFilePath, args))
                        {
                            return true;
                        }
                        continue;
                    }
                    logger.For().Trace("No reusable connection found in '{PidFile}'.", pidFilePath);
                }
            }

            // Without affinity, finding no reusable connection ends the search with false.
            if (!affinity)
            {
                return false;
            }

            // Second pass: the first other instance whose pipe accepts gets the message, whatever
            // its connections; the list is not reread, so it still holds files deleted in the
            // first pass.
            foreach (var pidFilePath in pidFilePaths)
            {
                if (SendMessage(pidFilePath, args))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
