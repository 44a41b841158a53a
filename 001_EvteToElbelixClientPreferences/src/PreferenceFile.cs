using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.Preferences
{
    /// <summary>
    /// File access for 'recent servers' and other preferences.
    /// Access is guarded by a Semaphore, forcing serial exclusion.
    /// NOTE: Semaphore use is not cross-process safe on MacOS. This requirement can
    /// be removed if XElement.Load and XElement.Save are used exclusively to read/write the file.
    /// </summary>
    public class PreferenceFile : IDisposable
    {
        /// <summary>
        /// Retry window for the lock file, in milliseconds. Failed opens inside this one second are
        /// retried about every millisecond.
        /// </summary>
        private const int TIMEOUT_MS = 1 * 1000;
        private readonly Microsoft.Extensions.Logging.ILogger logger;
        private bool disposed = false;
        private Semaphore? accessLock;
        private string filePath;

        /// <summary>
        /// Makes the named lock that every PreferenceFile of one file name shares. Named
        /// semaphores exist on Windows only, so a test on another system puts its own lock here.
        /// </summary>
        internal static Func<string, Semaphore> CreateAccessLock = name => new Semaphore(1, 1, name);

        public PreferenceFile(string filePath, Microsoft.Extensions.Logging.ILogger logger)
        {
            this.logger = logger;
            this.filePath = filePath;

            // The semaphore name is built from the file name only. Every PreferenceFile for a file
            // with that name in this session therefore shares one count of 1.
            accessLock = CreateAccessLock("Local\v" + "mware-view.prefs." + Path.GetFileName(filePath));
            // This wait has no timeout and blocks until the current holder disposes. The instance
            // keeps the semaphore for its whole lifetime and gives it back in Dispose.
            accessLock.WaitOne(); // acquire the semaphore
        }

        /// <summary>
        /// Acquires a system-wide exclusive lock to the preference file.
        /// </summary>
        /// <param name="timeout">a number of milliseconds</param>
        /// <returns>a lock file object.</returns>
        /// <exception cref="IOException">throws if the file cannot be accessed within the timeout.</exception>
        /// <exception cref="UnauthorizedAccessException">throws if the file is not accessible.</exception>
        private FileStream AcquireFileLock(int timeout)
        {
            // Elapsed time is checked only after an attempt fails, so at least one open is always
            // tried, even with a zero timeout.
            var sw = System.Diagnostics.Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    // The lock file is opened with no sharing and deleted on close, so the lock
                    // lasts exactly as long as the returned stream. A concurrent opener gets a
                    // sharing violation.
                    return new FileStream((this.filePath + ".lock"), System.IO.FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }
                catch (System.IO.IOException ex)
                {
                    // The low 16 bits of the HResult carry the Win32 error code. Only a sharing
                    // violation (0x20) is retried; any other IO error is rethrown at once.
                    int hRErr = ex.HResult & 0x0000FFFF;
                    if (hRErr == 0x20 /*ERROR_SHARING_VIOLATION*/ && sw.ElapsedMilliseconds <= timeout)
                    {
                        // Blocking here is acceptable because AcquireFileLockAsync runs this loop
                        // on a pool thread.
                        Task.Delay(1).Wait();
                        continue;
                    }
                    logger.For().Warn("unable to access preference file: {error}", ex.Message);
                    throw;
                }
                catch (UnauthorizedAccessException ex)
                {
                    // Access-denied errors are retried within the same timeout window before being
                    // rethrown.
                    if (sw.ElapsedMilliseconds <= timeout)
                    {
                        Task.Delay(1).Wait();
                        continue;
                    }
                    logger.For().Warn("unable to access preference file: {error}", ex.Message);
                    throw;
                }
                catch (Exception ex)
                {
                    logger.For().Warn("unable to access preference file: {error}", ex.Message);
                    throw;
                }
            }
        }

        private async Task<FileStream> AcquireFileLockAsync(int timeout)
        {
            // Moves the blocking retry loop off the caller's thread.
            return await Task.Factory.StartNew(() =>
            {
                return AcquireFileLock(timeout);
            }).ConfigureAwait(false);
        }

        public XElement Load()
        {
            // Task.Run moves the async work to the pool, so blocking on its result here does not
            // wait on the caller's synchronization context.
            return Task.Run( async () => await LoadAsync()).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public async Task<XElement> LoadAsync()
        {
            try
            {
                // Disposing the lock stream at the end of this block deletes the lock file and
                // lets the next reader or writer in.
                using (await AcquireFileLockAsync(TIMEOUT_MS))
                {
                    return XElement.Load(filePath);
                }
            }
            catch (Exception ex)
            {
                // Any failure here yields an empty Root element instead of an exception. That
                // includes a missing file, a lock timeout or malformed XML.
                logger.For().Warn("unable to load {file}: {error}, treat it as an empty file.", filePath, ex.Message);
                return new XElement("Root"); // empty document
            }
        }

        public void Save(XElement preference)
        {
            // Blocks until the save finishes. Failures are logged inside SaveAsync and never reach
            // this caller.
            Task.Run(async () => await SaveAsync(preference)).Wait();
            return;
        }

        public async Task SaveAsync(XElement preference)
        {
            try
            {
                using (await AcquireFileLockAsync(TIMEOUT_MS))
                {
                    preference.Save(filePath);
                }
            }
            catch (Exception ex)
            {
                // The error is swallowed after logging, so callers cannot tell a failed save from
                // a successful one.
                logger.For().Warn("unable to save to {file}: {error}, your new data will be lossed.", filePath, ex.Message);
            }
        }

        /// <summary>
        /// Implement IDisponsable pattern to release system resources
        /// since they are not MANAGED resources handled by CLR.
        /// Plese refer to https://docs.microsoft.com/en-us/dotnet/standard/garbage-collection/implementing-dispose
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the
        /// runtime from inside the finalizer and you should not reference
        /// other objects. Only unmanaged resources can be disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing, so the semaphore is released at most once.
            if (disposed)
                return;

            if (disposing)
            {
                // Returns the count taken in the constructor, so the next instance for the same
                // file name can proceed.
                accessLock?.Release();
                accessLock?.Dispose();
            }
            disposed = true;
        }
    }
}
