/*
 * PrinterSettings.GetHdevmode/SetHdevmode and PageSettings.SetHdevmode, with a managed fallback
 * where the framework leaves them unimplemented (Mono throws NotImplementedException). There Get
 * writes the printer settings into a DEVMODE in global memory (the caller frees it with
 * GlobalFree, as on Windows), and Set applies a DEVMODE's flagged orientation, paper, colour,
 * copies, collate and duplex settings to the printer or page settings.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace PrintPreview
{
   static class Hdevmode
   {
      const short DMORIENT_LANDSCAPE = 2;
      const short DMCOLOR_COLOR = 2;

      // Mono leaves the kind of some papers unset (0, Custom); then their name tells it, e.g. "A4"
      static short KindOf(PaperSize size)
      {
         PaperKind kind;
         return (short)(size.RawKind == 0 && Enum.TryParse(size.PaperName, out kind) ? (int)kind : size.RawKind);
      }

      public static IntPtr Get(PrinterSettings settings)
      {
         try
         {
            return settings.GetHdevmode();
         }
         catch (NotImplementedException)
         {
         }
         PageSettings page = settings.DefaultPageSettings;
         DEVMODE dm = new DEVMODE();
         dm.dmDeviceName = settings.PrinterName;
         dm.dmSpecVersion = 0x0401;
         dm.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
         dm.dmFields = DM.DM_ORIENTATION | DM.DM_PAPERSIZE | DM.DM_PAPERLENGTH | DM.DM_PAPERWIDTH
            | DM.DM_COPIES | DM.DM_COLOR | DM.DM_DUPLEX | DM.DM_COLLATE;
         dm.dmOrientation = page.Landscape ? DMORIENT_LANDSCAPE : (short)1;
         dm.dmPaperSize = KindOf(page.PaperSize);
         // PaperSize counts hundredths of an inch, DEVMODE tenths of a millimetre
         dm.dmPaperWidth = (short)(page.PaperSize.Width * 254 / 100);
         dm.dmPaperLength = (short)(page.PaperSize.Height * 254 / 100);
         dm.dmCopies = settings.Copies;
         dm.dmColor = page.Color ? DMCOLOR_COLOR : (short)1;
         dm.dmDuplex = (short)(settings.Duplex == Duplex.Default ? Duplex.Simplex : settings.Duplex);
         dm.dmCollate = (short)(settings.Collate ? 1 : 0);
         IntPtr hdevmode = Marshal.AllocHGlobal(dm.dmSize);
         Marshal.StructureToPtr(dm, hdevmode, false);
         return hdevmode;
      }

      public static void Set(PrinterSettings settings, IntPtr devmode)
      {
         try
         {
            settings.SetHdevmode(devmode);
            return;
         }
         catch (NotImplementedException)
         {
         }
         DEVMODE dm = (DEVMODE)Marshal.PtrToStructure(devmode, typeof(DEVMODE));
         if ((dm.dmFields & DM.DM_COPIES) != 0) settings.Copies = dm.dmCopies;
         if ((dm.dmFields & DM.DM_COLLATE) != 0) settings.Collate = dm.dmCollate == 1;
         if ((dm.dmFields & DM.DM_DUPLEX) != 0) settings.Duplex = (Duplex)dm.dmDuplex;
         Set(settings.DefaultPageSettings, devmode);
      }

      public static void Set(PageSettings page, IntPtr devmode)
      {
         try
         {
            page.SetHdevmode(devmode);
            return;
         }
         catch (NotImplementedException)
         {
         }
         DEVMODE dm = (DEVMODE)Marshal.PtrToStructure(devmode, typeof(DEVMODE));
         if ((dm.dmFields & DM.DM_ORIENTATION) != 0) page.Landscape = dm.dmOrientation == DMORIENT_LANDSCAPE;
         if ((dm.dmFields & DM.DM_COLOR) != 0) page.Color = dm.dmColor == DMCOLOR_COLOR;
         if ((dm.dmFields & DM.DM_PAPERSIZE) != 0)
         {
            foreach (PaperSize size in page.PrinterSettings.PaperSizes)
            {
               if (dm.dmPaperSize != 0 && KindOf(size) == dm.dmPaperSize)
               {
                  page.PaperSize = size;
                  break;
               }
            }
         }
      }
   }
}
