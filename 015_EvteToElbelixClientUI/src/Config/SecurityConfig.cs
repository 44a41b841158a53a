/*
 * Tries to install native protection hooks from a library shipped beside the entry executable,
 * returns whether that succeeded, and logs the reason when it did not. A missing library counts as
 * not installed rather than as an error, and every failure leaves the client running without the
 * hooks.
 */
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.UI.Config
{
   internal class SecurityConfig
   {
      public SecurityConfig(ILogger logger, IFileService fileService)
      {
         this.logger = logger;
         this.fileService = fileService;
      }

      private const String BELTANO = "beltano.dll";

      [DllImport(BELTANO, SetLastError = true)]
      private static extern bool BeltaNoClient_InstallHooks();

      public bool InstallProtectionHooks()
      {
         String exePath = Assembly.GetEntryAssembly().Location;

         // if file doesn't exist, presume excluded from build.
         String dllPath = Path.Join(Path.GetDirectoryName(exePath), BELTANO);
         // Only the entry assembly's directory is checked; when the file is absent the native call
         // is never attempted.
         if (!fileService.FileExists(dllPath))
         {
            logger.For().Info("Protection feature is not installed.");
            return false;
         }

         try
         {
            bool result = BeltaNoClient_InstallHooks();
            // Read right after the call, before anything else can overwrite the error captured by
            // SetLastError; success needs both a true result and a zero code.
            int lastErrorCode = Marshal.GetLastWin32Error();

            if (result && lastErrorCode == 0)
            {
               return true;
            }
            else
            {
               // Our product can go on working without the protection feature, however it may get quarantined by
               // a third party anti-virus product.
               logger.For().Error("Failed to install hooks: " + lastErrorCode.ToString());
            }
         }
         catch (Exception e)
         {
            // Also catches failures to load the library or find its entry point.
            logger.For().Exception(e, "Failed to install hooks: ");
         }

         return false;
      }

      private readonly ILogger logger;
      private readonly IFileService fileService;
   }
}
