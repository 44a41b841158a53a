/*
 * Reads, copies, serialises and logs printer DEVMODE settings blocks through winspool and Marshal.
 * GetDevmodeData asks the driver for the full block size through GetDevmodeSize, which opens and
 * closes its own printer handle. It then copies that many bytes from an unmanaged pointer that the
 * caller supplies. CopyDevmodeData moves the user-selectable settings and the dmFields mask from
 * one DEVMODE to another. ConvertDevmodeStructToBytes marshals a DEVMODE into a byte array, and
 * DumpDevmode logs the header and each setting flagged in dmFields.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Drawing.Printing;
using System.Printing;

namespace PrintPreview
{
   class PrintUtil
   {

      /// <summary>
      /// With both DEVMODE pointers zero and fMode 0, this Win32 call returns the byte count of the
      /// driver's whole block, meaning the public part plus the driver-private extra bytes; a
      /// negative result signals failure.
      /// </summary>
      [DllImport(@"winspool.Drv", EntryPoint = "DocumentPropertiesW",
         SetLastError = true, ExactSpelling = true, CharSet = CharSet.Unicode,
         CallingConvention = CallingConvention.StdCall)]
      public static extern int DocumentProperties(IntPtr hwnd,
         IntPtr hPrinter,
         [MarshalAs(UnmanagedType.LPWStr)] string pDeviceName,
         IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);

      // Opens and closes a connection to the printer or print server.
      [DllImport("winspool.drv", EntryPoint = "OpenPrinterW",
         CharSet = CharSet.Unicode, SetLastError = true)]
      public static extern int OpenPrinter(string pPrinterName,
         out IntPtr phPrinter, IntPtr pDefault);

      /// <summary>
      /// This overload passes a PRINTER_DEFAULTS by reference, so callers can set the requested
      /// access or data type; the overload above passes a null pointer instead.
      /// </summary>
      [DllImport("winspool.drv", EntryPoint = "OpenPrinterW",
         CharSet = CharSet.Unicode, SetLastError = true)]
      public static extern int OpenPrinter(string pPrinterName,
         out IntPtr phPrinter, ref PRINTER_DEFAULTS pDefault);

      [DllImport("winspool.Drv", EntryPoint = "ClosePrinter",
         SetLastError = true)]
      public static extern bool ClosePrinter(IntPtr phPrinter);

      [DllImport("kernel32.dll", EntryPoint = "GlobalFree",
         SetLastError = true, ExactSpelling = true)]
      public static extern IntPtr GlobalFree(IntPtr handle);
      [DllImport("kernel32.dll", EntryPoint = "GlobalLock",
         SetLastError = true, ExactSpelling = true)]
      public static extern IntPtr GlobalLock(IntPtr handle);
      [DllImport("kernel32.dll", EntryPoint = "GlobalUnlock",
         SetLastError = true, ExactSpelling = true)]
      public static extern IntPtr GlobalUnlock(IntPtr handle);

      /// <summary>
      /// Returns the full DEVMODE size for the named printer, or 0 when the printer cannot be
      /// opened. The handle is opened only for this query and closed before returning, so no handle
      /// outlives the call.
      /// </summary>
      private static int GetDevmodeSize(string printerName)
      {
         IntPtr hPrinter;
         int ret = OpenPrinter(printerName, out hPrinter, IntPtr.Zero);
         if (ret == 0) {
            Logger.Error("Failed to open printer " + ret);
            return 0;
         }

         int cbNeeded;
         cbNeeded = DocumentProperties(IntPtr.Zero, hPrinter, printerName,
            IntPtr.Zero, IntPtr.Zero, 0);

         ClosePrinter(hPrinter);
         return cbNeeded;
      }

      /* 
       Get devmode data
       */
      public static byte[] GetDevmodeData(string printerName, IntPtr devmode)
      {
         // The length comes from the driver and not from devmode itself, so the caller must pass a
         // pointer to at least that many readable bytes. For example, a reported size of 220
         // copies offsets 0 through 219. A size of zero or less logs an error and yields null.
         int cbNeeded = GetDevmodeSize(printerName);
         if (cbNeeded <= 0) {
            Logger.Error("Failed to get devmode size, " + printerName);
            return null;
         }

         byte[] buff = new byte[cbNeeded];
         for (int i = 0; i < cbNeeded; i++) {
            buff[i] = Marshal.ReadByte(devmode, i);
         }
         return buff;
      }

      /// <summary>
      /// Copying dmFields along with the values keeps the target's flags in step with the settings
      /// it now holds. The target's device name, version, size and driver-extra fields are left as
      /// they were. The target is taken by ref so that the assignments reach the caller's variable.
      /// </summary>
      public static void CopyDevmodeData(ref DEVMODE targetDevmode, DEVMODE sourceDevmode)
      {
         targetDevmode.dmFields = sourceDevmode.dmFields;
         targetDevmode.dmOrientation = sourceDevmode.dmOrientation;
         targetDevmode.dmPaperSize = sourceDevmode.dmPaperSize;
         targetDevmode.dmPaperLength = sourceDevmode.dmPaperLength;
         targetDevmode.dmPaperWidth = sourceDevmode.dmPaperWidth;
         targetDevmode.dmScale = sourceDevmode.dmScale;
         targetDevmode.dmCopies = sourceDevmode.dmCopies;
         targetDevmode.dmDefaultSource = sourceDevmode.dmDefaultSource;
         targetDevmode.dmPrintQuality = sourceDevmode.dmPrintQuality;
         targetDevmode.dmMediaType = sourceDevmode.dmMediaType;
         targetDevmode.dmColor = sourceDevmode.dmColor;
         targetDevmode.dmDuplex = sourceDevmode.dmDuplex;
         targetDevmode.dmYResolution = sourceDevmode.dmYResolution;
         targetDevmode.dmTTOption = sourceDevmode.dmTTOption;
         targetDevmode.dmCollate = sourceDevmode.dmCollate;
         targetDevmode.dmLogPixels = sourceDevmode.dmLogPixels;
         targetDevmode.dmBitsPerPel = sourceDevmode.dmBitsPerPel;
         targetDevmode.dmPelsWidth = sourceDevmode.dmPelsWidth;
         targetDevmode.dmPelsHeight = sourceDevmode.dmPelsHeight;
         targetDevmode.dmNup = sourceDevmode.dmNup;
      }
 
      /// <summary>
      /// The size comes from the managed layout of DEVMODE, so the array holds only the declared
      /// fields and none of the driver-private bytes that dmDriverExtra counts.
      /// </summary>
      public static byte[] ConvertDevmodeStructToBytes(DEVMODE devmode)
      {
         int size = Marshal.SizeOf(devmode);
         byte[] bytes = new byte[size];

         // The struct is marshalled into a temporary unmanaged block, copied into the array, and
         // then the block is freed.
         IntPtr ptr = Marshal.AllocHGlobal(size);
         Marshal.StructureToPtr(devmode, ptr, true);
         Marshal.Copy(ptr, bytes, 0, size);
         Marshal.FreeHGlobal(ptr);

         return bytes;
      }

      /// <summary>
      /// The title, the header fields and dmFields in hex are always logged, even when no settings
      /// are flagged.
      /// </summary>
      public static void DumpDevmode(DEVMODE dm, string title)
      {
         Logger.Info("DumpDevmode(): " + title);
         Logger.Info("dmDeviceName = " + dm.dmDeviceName);
         Logger.Info("dmSpecVersion = " + dm.dmSpecVersion);
         Logger.Info("dmDriverVersion = " + dm.dmDriverVersion);
         Logger.Info("dmSize = " + dm.dmSize);
         Logger.Info("dmDriverExtra = " + dm.dmDriverExtra);
         Logger.Info("dmFields = 0x" + dm.dmFields.ToString("X"));

         /* Print only the settings user selected. */
         if ((dm.dmFields & DM.DM_ORIENTATION) != 0) {
            Logger.Info("dmOrientation = " + dm.dmOrientation);
         }
         // Paper size, width and length each have their own flag, so a custom paper can log width
         // and length with or without a size.
         if ((dm.dmFields & DM.DM_PAPERSIZE) != 0) {
            Logger.Info("dmPaperSize = " + dm.dmPaperSize);
         }
         if ((dm.dmFields & DM.DM_PAPERWIDTH) != 0) {
            Logger.Info("dmPaperWidth = " + dm.dmPaperWidth);
         }
         if ((dm.dmFields & DM.DM_PAPERLENGTH) != 0) {
            Logger.Info("dmPaperLength = " + dm.dmPaperLength);
         }
         if ((dm.dmFields & DM.DM_SCALE) != 0) {
            Logger.Info("dmScale = " + dm.dmScale);
         }
         if ((dm.dmFields & DM.DM_COPIES) != 0) {
            Logger.Info("dmCopies = " + dm.dmCopies);
         }
         if ((dm.dmFields & DM.DM_DEFAULTSOURCE) != 0) {
            Logger.Info("dmDefaultSource = " + dm.dmDefaultSource);
         }
         if ((dm.dmFields & DM.DM_PRINTQUALITY) != 0) {
            Logger.Info("dmPrintQuality = " + dm.dmPrintQuality);
         }
         if ((dm.dmFields & DM.DM_COLOR) != 0) {
            Logger.Info("dmColor = " + dm.dmColor);
         }
         if ((dm.dmFields & DM.DM_DUPLEX) != 0) {
            Logger.Info("dmDuplex = " + dm.dmDuplex);
         }
         if ((dm.dmFields & DM.DM_YRESOLUTION) != 0) {
            Logger.Info("dmYResolution = " + dm.dmYResolution);
         }
         if ((dm.dmFields & DM.DM_COLLATE) != 0) {
            Logger.Info("dmCollate = " + dm.dmCollate);
         }
      }
   }
}
