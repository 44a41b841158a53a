/*
 * Applies the pending pages-per-sheet, layout, staple and punch choices to a printer's DEVMODE
 * through the Windows print ticket provider. SetNup, SetStaple and SetPunch store the choices in
 * static fields, and UpdateDevMode reads them later. UpdateDevMode converts the incoming DEVMODE
 * to a job-scope print ticket in an in-memory stream, loads it as XML and rewrites the matching
 * feature options. It then saves the XML to a second stream and has the provider convert it back,
 * copying the result into the caller's buffer. UpdateDevMode never resets the stored choices, so
 * they apply to every later call until they are set again.
 */
using System;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

/* Using print ticket apis to modify DevMode structure is the recommended way since Win8. */
namespace PrintPreview
{
   /// <summary>
   /// Every member is static, so all callers in the process share one set of pending choices.
   /// </summary>
   class PrintTicket 
   {
      #region DLL Import
      /// <summary>
      /// Returns an HRESULT and hands back the provider handle that every later PT call needs; the
      /// handle is closed with PTCloseProvider.
      /// </summary>
      [DllImport("prntvpt.dll", EntryPoint = "PTOpenProvider", CharSet = CharSet.Unicode, SetLastError = true)]
      public static extern int PTOpenProvider(string printerName, int dwVersion, out IntPtr hProvider);

      [DllImport("prntvpt.dll", EntryPoint = "PTCloseProvider", CharSet = CharSet.Auto, SetLastError = true)]
      public static extern int PTCloseProvider(IntPtr hProvider);

      [DllImport("prntvpt.dll", EntryPoint = "PTConvertDevModeToPrintTicket", CharSet = CharSet.Auto, SetLastError = true)]
      public static extern int PTConvertDevModeToPrintTicket(IntPtr hProvider,
                                                               int cbDevmode, 
                                                               IntPtr pDevmode, 
                                                               int ptScope,
                                                               IntPtr pIStream);

      /// <summary>
      /// The provider allocates the DEVMODE it returns, so the pointer must be freed with
      /// PTReleaseMemory once the bytes have been copied; errMsg receives a BSTR describing a
      /// failure.
      /// </summary>
      [DllImport("prntvpt.dll", EntryPoint = "PTConvertPrintTicketToDevMode", CharSet = CharSet.Unicode, SetLastError = true)]
      public static extern int PTConvertPrintTicketToDevMode(IntPtr hProvider, 
                                                                IntPtr pIStream, 
                                                                int dmType, 
                                                                int ptScope,
                                                                out int cbDevmode, 
                                                                out IntPtr pDevmode, 
                                                                [MarshalAs(UnmanagedType.BStr)] out string errMsg);

      [DllImport("prntvpt.dll", EntryPoint = "PTReleaseMemory", CharSet = CharSet.Auto, SetLastError = true)]
      public static extern int PTReleaseMemory(IntPtr pDevmode);
      #endregion

      #region Constant and Enum

      private const string prntvpt = "prntvpt.dll";

      // Define features which must be supported by printer driver to utilize this class
      // Job Nup
      private const string FEATURE_JOB_NUP = "psk:JobNUpAllDocumentsContiguously";
      /// <summary>
      /// Used only when the job-level N-up feature is absent from the ticket.
      /// </summary>
      private const string FEATURE_DOCUMENT_NUP = "psk:DocumentNUp";
      /// <summary>
      /// Looked up as a feature nested inside whichever N-up feature was found, not at the ticket
      /// root.
      /// </summary>
      private const string FEATURE_NUP_LAYOUT = "psk:PresentationDirection";
      /// <summary>
      /// The text of this scored property's Value element holds the pages-per-sheet count.
      /// </summary>
      private const string SCOREDPROPERTY_NUP = "psk:PagesPerSheet";
      // Job Staple
      private const string FEATURE_JOB_STAPLE = "psk:JobStapleAllDocuments";
      private const string FEATURE_DOCUMENT_STAPLE = "psk:DocumentStaple";
      // Job Punch
      private const string FEATURE_JOB_PUNCH = "psk:JobHolePunch";
      private const string FEATURE_DOCUMENT_PUNCH = "psk:DocumentHolePunch";
      // Job Fold
      // not supported so far by most of the vendors, neglect it.

      private enum EPrintTicketScope
      {
          /// <summary>
          /// Passed as plain ints to the provider; UpdateDevMode uses job scope for both
          /// conversions so the ticket covers job, document and page features alike.
          /// </summary>
          kPTPageScope = 0,
          kPTDocumentScope = 1,
          kPTJobScope = 2
      };

      private enum tagEDefaultDevmodeType
      {
          kUserDefaultDevmode = 0, /* Default user devmode */
          /// <summary>
          /// Passed as the dmType argument, so the converted DEVMODE is built on the printer's
          /// default DEVMODE rather than the user's.
          /// </summary>
          kPrinterDefaultDevmode = 1 /* Printer device default Devmode */
      };
      #endregion

      #region Members

      // Nup
      private static int mPagesPerSheet = 0;
      /// <summary>
      /// An empty string (or zero for mPagesPerSheet) means "leave this feature unchanged";
      /// UpdateDevMode tests exactly these values.
      /// </summary>
      private static string mNupLayout = "";

      // Staple
      private static string mStaple = "";

      // Punch
      private static string mPunch = "";

      #endregion

      #region Public Methods

      /// <summary>
      /// A pagesPerSheet of 0 turns off the N-up edit. The layout string is written verbatim as an
      /// option name, and only if the ticket has a nested layout option.
      /// </summary>
      public static void SetNup(int pagesPerSheet, string layout) 
      {
         mPagesPerSheet = pagesPerSheet;
         mNupLayout = layout;
      }

      /// <summary>
      /// The string replaces the name attribute of the staple feature's first Option, so it must be
      /// an option name as it appears in the print ticket.
      /// </summary>
      public static void SetStaple(string staple) 
      {
         mStaple = staple;
      }

      /// <summary>
      /// The string replaces the name attribute of the punch feature's first Option, as for staple.
      /// </summary>
      public static void SetPunch(string punch) 
      {
         mPunch = punch;
      }

      /// <summary>
      /// Returns true only when every step succeeds. The provider's returned DEVMODE size is copied
      /// into dmOut, which is enlarged if it is too small. It returns false when nothing is
      /// pending, on any missing feature node, on any failed conversion and on any exception.
      /// </summary>
      public static bool UpdateDevMode(string printerName, int dmInSize, IntPtr dmIn, ref byte[] dmOut)
      {
         // With no pending choice there is nothing to convert, so dmOut is left untouched.
         if (mPagesPerSheet == 0 && mStaple == "" && mPunch == "")
            return false;

         IntPtr pPrintTicketProvider = IntPtr.Zero;
         try
         {
            // Initialize Print Ticket
            // Step1: Open provider context and open print ticket of current DEVMODE.
            PTOpenProvider(printerName, 1, out pPrintTicketProvider);
            // The HRESULT from PTOpenProvider is not checked; a zero handle is the only failure
            // test.
            if (pPrintTicketProvider == IntPtr.Zero)
            {
               Logger.Error("Failed to open print ticket provider");
               return false;
            }

            // Step2: Convert DevMode structure to PrintTicket base
            var stream = new StreamWrapper(new System.IO.MemoryStream());
            // Exposes the managed stream as a COM IStream for the provider; the pointer is
            // released on both the success and the failure path.
            var pIStream = Marshal.GetComInterfaceForObject(stream, typeof(IStream));
            if (pIStream == IntPtr.Zero)
            {
               Logger.Error("Failed to get IStream interface for print ticket");
               return false;
            }

            if (PTConvertDevModeToPrintTicket(pPrintTicketProvider,
                                                dmInSize,
                                                dmIn,
                                                (int)EPrintTicketScope.kPTJobScope,
                                                pIStream) != 0)
            {
               Logger.Error("Failed to convert DevMode To Print Ticket");
               Marshal.Release(pIStream);
               return false;
            }

            Marshal.Release(pIStream);

            // Seek to beginning of the buffer, read the contents and convert to xml
            IntPtr pNewPosition = Marshal.AllocHGlobal(8);
            // Origin 0 seeks from the start, and the 8-byte block receives the new 64-bit
            // position. Without the rewind, Load would start reading at the end of what the
            // provider wrote.
            stream.Seek(0, 0, pNewPosition);
            Marshal.FreeHGlobal(pNewPosition);

            XmlDocument xml = new XmlDocument();
            xml.Load(stream.GetStream());

            //manage namespace
            XmlNamespaceManager xns = new XmlNamespaceManager(xml.NameTable);
            // Binds the psf prefix to whatever namespace the ticket's root declares, so the XPath
            // queries below match whichever schema URI the provider emits.
            xns.AddNamespace("psf", xml.DocumentElement.GetNamespaceOfPrefix("psf"));

            // Step3: Modify PrintTicket values on XmlDocument 
            if (mPagesPerSheet != 0)
            {
               // Search Nup FEATURE node
               string xpath = "/psf:PrintTicket/psf:Feature[@name='" + FEATURE_JOB_NUP + "']";
               // The job-level feature is tried first, and the document-level one only if the
               // job-level feature is missing.
               XmlNode featureNode = xml.DocumentElement.SelectSingleNode(xpath, xns);
               if (featureNode == null)
               {
                  xpath = "/psf:PrintTicket/psf:Feature[@name='" + FEATURE_DOCUMENT_NUP + "']";
                  featureNode = xml.DocumentElement.SelectSingleNode(xpath, xns);
                  if (featureNode == null)
                  {
                     Logger.Error("Nup root node is not found in print ticket");
                     return false;
                  }
               }

               // This path is relative to the feature node and selects the first Option's
               // PagesPerSheet value; with mPagesPerSheet 4 its text becomes "4".
               xpath = "psf:Option/psf:ScoredProperty[@name='" + SCOREDPROPERTY_NUP + "']/psf:Value";
               XmlNode pagesPerSheetNode = featureNode.SelectSingleNode(xpath, xns);
               if (pagesPerSheetNode == null)
               {
                  Logger.Error("PagesPerSheet option node not found in print ticket");
                  return false;
               }
               pagesPerSheetNode.InnerText = mPagesPerSheet.ToString();

               // Search Nup layout node
               xpath = "psf:Feature[@name='" + FEATURE_NUP_LAYOUT + "']/psf:Option";
               // A missing layout option is not an error; the layout is then left as the driver
               // set it.
               XmlNode nupLayoutNode = featureNode.SelectSingleNode(xpath, xns);
               if (nupLayoutNode != null && mNupLayout != "")
               {
                  ((XmlElement)nupLayoutNode).SetAttribute("name", mNupLayout);
               }
            }

            if (mStaple != "")
            {
               // Search Staple FEATURE node
               string xpath = "/psf:PrintTicket/psf:Feature[@name='" + FEATURE_JOB_STAPLE + "']";
               XmlNode featureNode = xml.DocumentElement.SelectSingleNode(xpath, xns);
               if (featureNode == null)
               {
                  xpath = "/psf:PrintTicket/psf:Feature[@name='" + FEATURE_DOCUMENT_STAPLE + "']";
                  featureNode = xml.DocumentElement.SelectSingleNode(xpath, xns);
                  if (featureNode == null)
                  {
                     Logger.Error("Staple root node is not found in print ticket");
                     return false;
                  }
               }

               // Search Staple option node
               xpath = "psf:Option";
               // Takes the feature's first Option; if none exists, the staple choice is skipped
               // without failing.
               XmlNode stapleNode = featureNode.SelectSingleNode(xpath, xns);
               if (stapleNode != null)
               {
                  ((XmlElement)stapleNode).SetAttribute("name", mStaple);
               }
            }

            if (mPunch != "")
            {
               // Search Punch FEATURE node
               string xpath = "/psf:PrintTicket/psf:Feature[@name='" + FEATURE_JOB_PUNCH + "']";
               XmlNode featureNode = xml.DocumentElement.SelectSingleNode(xpath, xns);
               if (featureNode == null)
               {
                  xpath = "/psf:PrintTicket/psf:Feature[@name='" + FEATURE_DOCUMENT_PUNCH + "']";
                  featureNode = xml.DocumentElement.SelectSingleNode(xpath, xns);
                  if (featureNode == null)
                  {
                     Logger.Error("Punch root node is not found in print ticket");
                     return false;
                  }
               }

               // Search Punch option node
               xpath = "psf:Option";
               // As with staple, only the first Option is renamed, and a missing one is skipped.
               XmlNode punchNode = featureNode.SelectSingleNode(xpath, xns);
               if (punchNode != null)
               {
                  ((XmlElement)punchNode).SetAttribute("name", mPunch);
               }
            }

            // Step4: Convert PrintTicket to DevMode 

            // Convert XmlDocument to Stream
            var outputStream = new StreamWrapper(new MemoryStream());
            // The edited XML goes into a fresh stream, so the provider reads only the modified
            // ticket.
            xml.Save(outputStream.GetStream());

            // Seek to beginning of the buffer, read the contents and convert to xml
            pNewPosition = Marshal.AllocHGlobal(8);
            // Rewinds so the provider reads the saved ticket from its first byte.
            outputStream.Seek(0, 0, pNewPosition);
            Marshal.FreeHGlobal(pNewPosition);

            int cbDevmode = 0;
            IntPtr dmOutPtrByPrtProvider = IntPtr.Zero;
            string errMsg = string.Empty;

            // Get COM Interface from output stream
            IntPtr pOutputStream = Marshal.GetComInterfaceForObject(outputStream, typeof(IStream));

            if (pOutputStream == IntPtr.Zero)
            {
               Logger.Error("Failed to get IStream interface for new print ticket");
               return false;
            }

            // A nonzero HRESULT is logged along with the provider's error text.
            if (PTConvertPrintTicketToDevMode(pPrintTicketProvider,
                                                pOutputStream,
                                                (int)tagEDefaultDevmodeType.kPrinterDefaultDevmode,
                                                (int)EPrintTicketScope.kPTJobScope,
                                                out cbDevmode,
                                                out dmOutPtrByPrtProvider,
                                                out errMsg) != 0)
            {
               Logger.Error("Failed to convert print ticket to devmode.Error: " + errMsg);
               Marshal.Release(pOutputStream);
               return false;
            }
            Marshal.Release(pOutputStream);

            // Step 5: Fill in DevMode Structure
            if (dmOut.Length < cbDevmode)
               Array.Resize(ref dmOut, cbDevmode);
            for (int i = 0; i < cbDevmode; i++)
            {
               // Copies byte by byte from the provider's buffer, using the returned size as the
               // length; with cbDevmode 220, bytes 0 to 219 are written to dmOut.
               dmOut[i] = Marshal.ReadByte(dmOutPtrByPrtProvider, i);
            }

            /*Cleaning ups*/
            if (PTReleaseMemory(dmOutPtrByPrtProvider) != 0)
            {
               Logger.Info("failed to call PTReleaseMemory");
               return false;
            }

            // The provider is closed here, after its output buffer has been released.
            int hrClose = PTCloseProvider(pPrintTicketProvider);
            pPrintTicketProvider = IntPtr.Zero;
            if (hrClose != 0)
            {
               Logger.Error("failed to call PTCloseProvider");
               return false;
            }
         }
         catch (Exception e)
         {
            // This also catches XML load and parse errors and failed casts to XmlElement; all of
            // them end in false.
            Logger.Error("failed to UpdateDevMode: " + e.ToString());
            return false;
         }
         finally
         {
            if (pPrintTicketProvider != IntPtr.Zero)
               PTCloseProvider(pPrintTicketProvider);
         }

         return true;
      }
      #endregion
   }
}
