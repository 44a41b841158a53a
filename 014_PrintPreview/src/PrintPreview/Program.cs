/*
 * Starts the print preview process: it sets up a log file, reads a data file name and a printer
 * name from the command line, and shows the preview dialog for them. The log is set up before the
 * arguments are checked, so a missing argument is still recorded. Failures in setup or in the
 * dialog are logged rather than thrown, and the log is closed before Main returns, unless log
 * setup itself ended the process.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace PrintPreview
{
    class Program : Form
    {
        static private VMBrownPrintPreviewDlg mPrintPreviewDialog;
        static private Dictionary<string, string> mKvOptArgs = new Dictionary<string, string>();

        static string mFileName;
        static string mPrinterName;

        /// <summary>
        /// Builds the log path under the machine-wide application data folder read from the
        /// registry. It ends the process with exit code 1 if that folder is unknown or the logger
        /// throws, so nothing runs without a log.
        /// </summary>
        static void IntializeLog(string filenameSuffix)
        {
            try
            {
                string programData =
                    (string)Microsoft.Win32.Registry.GetValue(
                        "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders",
                        "Common AppData", null);
                if (programData == null)
                {
                    MessageBox.Show("Failed to get path of program data");
                    Environment.Exit(1);
                }

                string filename = System.IO.Path.Combine(programData, "EvteTo", "VDM", "logs", GetLogFileName(filenameSuffix));
                Logger.Instance.Initialize(filename);
                Logger.Info("Log start");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to initialize log " + ex);
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// The name is the prefix, then the whole seconds since 1970-01-01 in local time
        /// (Convert.ToInt32 rounds the fraction), an underscore, the suffix and ".log". For
        /// example, suffix "job1" gives print_preview_log_&lt;seconds&gt;_job1.log.
        /// </summary>
        static string GetLogFileName(string filenameSuffix)
        {
            string filename = "print_preview_log_";
            DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Local);
            TimeSpan ts = DateTime.Now.Subtract(start);
            int timestamp = Convert.ToInt32(ts.TotalSeconds);
            filename += timestamp.ToString() + "_";
            filename += filenameSuffix;
            filename += ".log";

            return filename;
        }

        [STAThread]
        static void Main(string[] args)
        {

            try
            {
                // mFileName is still null here, so with no arguments the suffix is empty. With
                // arguments, only the file-name part of the first one is used.
                IntializeLog(args.Length > 0 ? System.IO.Path.GetFileName(args[0]) : mFileName);
                // Expects args[0] as the data file name and args[1] as the printer name; any
                // further arguments are ignored.
                if (args.Length < 2)
                {
                    throw new ArgumentException("Invalid Parameter");
                }

                mFileName = args[0];
                mPrinterName = args[1];

                mPrintPreviewDialog = new VMBrownPrintPreviewDlg();
                // A false return is turned into an exception so it reaches the same
                // log-and-continue path as other failures.
                if (!mPrintPreviewDialog.Initialize(mPrinterName, mFileName))
                {
                    throw new Exception("Failed to initialize dialog");
                }
                mPrintPreviewDialog.ShowDialog();
            }
            catch (Exception e)
            {
                Logger.Error("Failed to show dialog " + e);
            }
            
            Logger.Info("Log end");
            Logger.Instance.Close();
        }
    }
}
