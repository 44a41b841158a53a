namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// File system access behind an interface so that it can be swapped out.
   /// </summary>
   public interface IFileService {
      bool FileExists(string filePath);

      bool DirectoryExists(string dirPath);

      bool IsDirectoryWritable(string dirPath);

      string ReadAllText(string filePath);

      void Copy(string sourceFileName, string destFileName, bool overwrite);

      void Delete(string filePath);

      /// <summary>
      /// Creates the directory.
      /// </summary>
      /// <param name="dirPath">The dir path.</param>
      /// <returns>true if no error occurred (that is, if the directory was created</returns>
      bool CreateDirectory(string dirPath);
   }
}
