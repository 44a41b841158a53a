using System.Windows.Media;



namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// Folder icons, given both as an image source and as a numeric id.
   /// </summary>
   public interface IImageService {
      ImageSource GetFolderIconImageSource(string path);

      /// <summary>
      /// Gets the folder icon identifier.
      /// </summary>
      /// <param name="path">The path.</param>
      /// <returns></returns>
      int GetFolderIconId(string path);
   }
}
