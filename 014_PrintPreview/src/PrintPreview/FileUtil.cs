/*
 * Finds the processes that hold a file open, through the Windows Restart Manager: a session is
 * started, the file registered in it, and the processes using it listed. Where rstrtmgr.dll is
 * absent (not Windows) the call throws DllNotFoundException, which the caller reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace PrintPreview
{
   static class FileUtil
   {
      /// <summary>
      /// One process instance, identified by its id together with its start time, in the field
      /// order the native structure uses.
      /// </summary>
      [StructLayout(LayoutKind.Sequential)]
      struct RM_UNIQUE_PROCESS
      {
         public int dwProcessId;
         public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
      }

      /// <summary>
      /// The two strings are inline fixed-length arrays of 256 and 64 wide characters, so every
      /// element has the same size and RmGetList can fill an array of these in place.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
      struct RM_PROCESS_INFO
      {
         public RM_UNIQUE_PROCESS Process;
         [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
         public string strAppName;
         [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
         public string strServiceShortName;
         public int ApplicationType;
         public uint AppStatus;
         public uint TSSessionId;
         [MarshalAs(UnmanagedType.Bool)]
         public bool bRestartable;
      }

      /// <summary>
      /// RmGetList returns this when the array passed is too small for all the processes; the count
      /// it needs is then in its out parameter.
      /// </summary>
      const int ERROR_MORE_DATA = 234;

      [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
      static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, string strSessionKey);

      [DllImport("rstrtmgr.dll")]
      static extern int RmEndSession(uint pSessionHandle);

      [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
      static extern int RmRegisterResources(uint pSessionHandle, uint nFiles, string[] rgsFilenames,
         uint nApplications, RM_UNIQUE_PROCESS[] rgApplications, uint nServices, string[] rgsServiceNames);

      [DllImport("rstrtmgr.dll")]
      static extern int RmGetList(uint dwSessionHandle, out uint pnProcInfoNeeded, ref uint pnProcInfo,
         [In, Out] RM_PROCESS_INFO[] rgAffectedApps, ref uint lpdwRebootReasons);

      /// <summary>The processes that have the file open; throws when the Restart Manager fails.</summary>
      public static List<Process> WhoIsLocking(string path)
      {
         uint handle;
         // Each call uses a fresh GUID string as its session key. A non-zero result ends the
         // method before the try, so the finally block only runs for a session that was actually
         // opened.
         int res = RmStartSession(out handle, 0, Guid.NewGuid().ToString());
         if (res != 0)
         {
            throw new Exception("Could not begin restart session: " + res);
         }
         try
         {
            res = RmRegisterResources(handle, 1, new string[] { path }, 0, null, 0, null);
            if (res != 0)
            {
               throw new Exception("Could not register resource: " + res);
            }

            uint needed, count = 0, reasons = 0;
            // This first call passes a zero count and no array, only to learn how many processes
            // there are. With none it returns 0, and the empty list is returned.
            res = RmGetList(handle, out needed, ref count, null, ref reasons);
            List<Process> processes = new List<Process>();
            if (res == ERROR_MORE_DATA)
            {
               RM_PROCESS_INFO[] infos = new RM_PROCESS_INFO[needed];
               // Tells the second call how many elements the array holds. On return, count holds
               // how many it filled, which bounds the loop below.
               count = needed;
               res = RmGetList(handle, out needed, ref count, infos, ref reasons);
               if (res != 0)
               {
                  throw new Exception("Could not list processes locking resource: " + res);
               }
               for (int i = 0; i < count; i++)
               {
                  try
                  {
                     // GetProcessById throws ArgumentException when no process with that id is
                     // running, so that entry is skipped and the other entries still reach the
                     // list.
                     processes.Add(Process.GetProcessById(infos[i].Process.dwProcessId));
                  }
                  catch (ArgumentException)
                  {
                     // the process has ended since the list was made
                  }
               }
            }
            else if (res != 0)
            {
               throw new Exception("Could not list processes locking resource: " + res);
            }
            return processes;
         }
         finally
         {
            // Runs after a return and after every throw above, so no session is left open.
            RmEndSession(handle);
         }
      }
   }
}
