/*
 * Thin System.IO wrapper for the file service contract; only the two bool-returning probes catch
 * exceptions, while the rest let System.IO exceptions through.
 */
using System;
using System.IO;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Infra.Services
{
    /// <summary>
    /// The file system as the program uses it, through System.IO.
    /// </summary>
    public class FileService : IFileService
    {
        public bool FileExists(string filePath) => File.Exists(filePath);

        public bool DirectoryExists(string dirPath) => Directory.Exists(dirPath);

        /// <summary>
        /// Writable when a temporary file can be created in the directory.
        /// </summary>
        public bool IsDirectoryWritable(string dirPath)
        {
            try
            {
                // Creates a randomly named file with a one-byte buffer and DeleteOnClose, so the
                // probe file is removed when disposed; a missing directory, denied access or bad
                // path ends in the catch and returns false.
                using (File.Create(Path.Combine(dirPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string ReadAllText(string filePath) => File.ReadAllText(filePath);

        public void Copy(string sourceFileName, string destFileName, bool overwrite) => File.Copy(sourceFileName, destFileName, overwrite);

        public void Delete(string filePath) => File.Delete(filePath);

        /// <summary>
        /// Returns false instead of throwing; an existing directory still counts as success, since
        /// Directory.CreateDirectory accepts it.
        /// </summary>
        public bool CreateDirectory(string dirPath)
        {
            try
            {
                Directory.CreateDirectory(dirPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
