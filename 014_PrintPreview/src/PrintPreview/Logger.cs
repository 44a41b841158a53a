/*
 * Appends timestamped lines to one log file shared by the whole process through a single lazily
 * created instance. Initialize must open the file before Error, Info or WriteEntry run, because
 * WriteEntry uses the writer without checking it; Close or the finalizer releases it.
 */
using System;
using System.IO;

namespace PrintPreview
{
   public class Logger
   {
      private static StreamWriter file;
      private static Logger mLogger;
      public static Logger Instance
      {
         get
         {
            if(mLogger == null)
            {
               mLogger = new Logger();
            }
            return mLogger;
         }
      }

      private Logger()
      {
         
      }

      ~Logger()
      {
         if (file != null)
         {
            file.Close();
            file = null;
         } 
      }

      public void Initialize(string filename)
      {
         // The true argument appends to an existing file instead of overwriting it.
         file = new StreamWriter(filename, true);
      }

      public void Close()
      {
         if (file != null)
         {
            file.Close();
            file = null;
         }
      }

      #region Public Methods
      public static void Error(string msg)
      {
         Instance.WriteEntry(msg, "error");
      }
      public static void Info(string msg)
      {
         Instance.WriteEntry(msg, "info");
      }
      #endregion
      #region Private Methods
      public void WriteEntry(string msg, string type)
      {
         // Each line reads time, type and message separated by commas, with a 24-hour timestamp.
         file.WriteLine(string.Format("{0},{1},{2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), type, msg));
         // Flushing after each entry puts it on disk without waiting for Close.
         file.Flush();
      }
      #endregion
   }
}
