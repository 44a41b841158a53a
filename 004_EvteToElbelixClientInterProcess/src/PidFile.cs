/*
 * Manages per-process marker files that store, as XML, the server connections a process holds, so
 * other processes can find them. The owning process opens its file through the constructor and
 * rewrites the whole document from an in-memory Root element on each SetServerConnection. Other
 * processes list the files with GetAllPidFiles and parse each with LoadConnections. The static
 * Logger must be set before LoadConnections or ClearFile can log an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.InterProcess
{
    public class PidFile : IDisposable
    {
        public static readonly FileShare OwnerShareFlags = FileShare.ReadWrite;
        /// <summary>
        /// Readers share Delete so their open does not conflict with an owner's delete-on-close
        /// handle, and share Write because the owner keeps writing.
        /// </summary>
        public static readonly FileShare ReaderShareFlags = FileShare.Read | FileShare.Write | FileShare.Delete;

        private string pidFileName;
        private FileStream? file;
        private XElement root;
        private bool disposed = false;

        public static ILogger Logger;
        private static string? pidFileNamePrefix = null;

        public static string PidFileNamePrefix
        {
            // Falls back to ".evteto-view" when no prefix has been set; setting null restores that
            // default.
            get => pidFileNamePrefix ?? ".evteto-view";
            set => pidFileNamePrefix = value;
        }

        public string PidFileName => pidFileName;

        public static List<string> GetAllPidFiles(string pidDir)
        {
            List<string> list = new List<string>();
            if (!string.IsNullOrEmpty(pidDir))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(pidDir);
                // Only files directly in pidDir whose names start with the prefix are listed; the
                // sort gives callers a fixed order.
                FileInfo[] files = directoryInfo.GetFiles(PidFileNamePrefix + "*", SearchOption.TopDirectoryOnly);
                foreach (var file in files)
                {
                    list.Add(file.FullName);
                }
                list.Sort();
            }
            return list;
        }

        public static List<IServerConnection> LoadConnections(string pidFile)
        {
            try
            {
                // Open means a vanished file is not recreated; the open fails and yields an
                // empty list.
                using var readStream = new FileStream(pidFile, FileMode.Open, FileAccess.ReadWrite, ReaderShareFlags);
                List<IServerConnection> list = new List<IServerConnection>();
                XElement root = XElement.Load(readStream);
                foreach (var connection in root.Elements("CurrentConnection"))
                {
                    // Entries without a ServerAddress attribute are skipped rather than failing
                    // the whole file.
                    var serverAddress = connection.GetAttributeValue<string>("ServerAddress", null);
                    if (serverAddress != null)
                    {
                        // Attribute names match those written by
                        // ProcessIdentity.SetServerConnectionInfo: f5Mid maps to Mid and
                        // AnonymousLoginAccount to UnauthenticatedAccessAccount; Unattended is
                        // false when absent.
                        ServerConnection item = new ServerConnection
                        {
                            ServerAddress = serverAddress.BuildUri(),
                            PrimaryServer = connection.GetAttributeValue<string>("PrimaryServer")?.BuildUri(),
                            Mid = connection.GetAttributeValue<string>("f5Mid"),
                            UserName = connection.GetAttributeValue<string>("UserName"),
                            DomainName = connection.GetAttributeValue<string>("DomainName"),
                            Unattended = connection.GetAttributeValue<bool>("Unattended", false),
                            UnauthenticatedAccessAccount = connection.GetAttributeValue<string>("AnonymousLoginAccount")
                        };
                        list.Add(item);
                    }
                }
                return list;
            }
            catch (Exception e)
            {
                // Unreadable or malformed XML also ends here and yields an empty list.
                Logger.LogError($"Exception happens when loading connections from '{pidFile}'. {e.Message}");
                return new List<IServerConnection>();
            }
        }

        public PidFile(string pidDir, string filename, FileMode mode, FileAccess access, FileShare share, FileOptions options)
        {
            this.pidFileName = Path.Combine(pidDir, filename);
            file = new FileStream(this.pidFileName, mode, access, share, 4096, options);
            // Root starts empty and is never read from the file, so each save writes only what
            // this instance has set.
            root = new XElement("Root");
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // When the stream was opened with DeleteOnClose, closing it removes the marker
                // file; the disposed flag makes later calls do nothing.
                if (disposing && file != null)
                {
                    file.Close();
                    file = null;
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void ClearFile()
        {
            try
            {
                file.Seek(0, SeekOrigin.Begin);
                // Truncating first stops a shorter new document from leaving stale bytes of the
                // old one after it.
                file.SetLength(0);
            }
            catch (Exception e)
            {
                Logger.LogError($"Exception happens when clearing connections. {e.Message}");
            }
        }

        internal bool SetServerConnection(string serverAddress, XElement? connection)
        {
            ClearFile();
            var element = root.Elements("CurrentConnection").FirstOrDefault(c =>
            {
                var value = c.GetAttributeValue<string>("ServerAddress");
                if (value == null)
                {
                    return false;
                }
                return value.CompareNoCase(serverAddress) == 0;
            });
            if (element != null)
            {
                if (connection == null)
                {
                    element.Remove();
                }
                else
                {
                    element.ReplaceWith(connection);
                }
            }
            else if (connection != null)
            {
                root.Add(connection);
            }
            root.Save(file);
            return true;
        }
    }
}
