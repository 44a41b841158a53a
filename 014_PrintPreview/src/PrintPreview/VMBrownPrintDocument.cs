/*
 * Replays a print job received as a binary stream, first from standard input and later from a
 * stored copy, through the PrintDocument events so it can be previewed or printed. The stream
 * opens with a start-flagged header and a protobuf payload carrying the document name, user,
 * devmode and finishing options. Each page then follows as a data-flagged header whose payload
 * begins with an extra-data record holding a per-page devmode. OnBeginPrint applies printer-wide
 * settings, OnQueryPageSettings applies each page's devmode, OnPrintPage draws the page and reads
 * the next header ahead, and OnEndPrint cleans up after real printing.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace PrintPreview
{
    /// <summary>
    /// Frames each chunk of input. flag marks the job start or page data, type carries page bits
    /// such as 0x08 for an image, and dataSize counts the payload bytes that follow. It marshals to
    /// 12 bytes.
    /// </summary>
    struct StreamHeader
    {
        public const uint STREAM_FLAG_START = 1;
        public const uint STREAM_FLAG_DATA = 2;
        public uint flag;
        public uint type;
        public uint dataSize;

    }

    /// <summary>
    /// Header of a record inside a page's extra data: type identifies the record and size counts
    /// the bytes after this 8-byte header.
    /// </summary>
    struct EMR
    {
        public const uint EMR_EXTRA_DATA = 0xFFFF;
        public const uint EMR_PER_PAGE_DEVMODE = 0x00004455;
        public uint type;
        public uint size;

    }


    class VMBrownPrintDocument : PrintDocument
    {
        /// <summary>
        /// Header of the page about to be printed, read one step ahead: first by InitializeSetting,
        /// then after each page in OnPrintPage.
        /// </summary>
        StreamHeader mPageHdr;

        /// <summary>
        /// Source of all stream data; null means the current source is used up and the next pass
        /// must reopen the stored file.
        /// </summary>
        BinaryReader mInputReader;
        string mPrinterName;
        string mFileName;
        /// <summary>
        /// Set once the start header and settings have been read and cleared whenever the reader is
        /// closed, so OnBeginPrint knows to read them again.
        /// </summary>
        bool mIsInitialized;
        /// <summary>
        /// Holds the job-wide devmode from the start payload, then each page's devmode as
        /// ProcessPerPageDevmode reads it.
        /// </summary>
        DEVMODE mDevmode;

        PrintAction mPrintAction;

        int mPageCount;
        /// <summary>
        /// Page cap for one pass; reaching it ends printing, and it also bounds the drain loop in
        /// ReadRemainingData.
        /// </summary>
        int mMaxPageCount = 1000;

        /// <summary>
        /// Bytes of the current page payload taken by the extra-data record plus its 8-byte header.
        /// OnPrintPage subtracts this from the stream header's dataSize to get the page data
        /// length.
        /// </summary>
        int mExtraDataSize;
        /// <summary>
        /// Caller-supplied devmode in unmanaged memory; when set it is applied to every page and
        /// printer-wide setup in OnBeginPrint is skipped.
        /// </summary>
        IntPtr mPtrDevmode = IntPtr.Zero;
        string mNupLayout = "";
        int mNupPagesPerSheet = 0;
        string mStaple = "";
        string mPunch = "";
        string mUserName = "";

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "memcpy")]
        public static extern IntPtr MemCopy(byte[] dest, byte[] src, UIntPtr count);

        [DllImport("vmprcommonwrapper.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CreateEMFFont")]
        public static extern IntPtr CreateEMFFont();

        [DllImport("vmprcommonwrapper.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "InstallFonts")]
        public static extern int InstallFonts(IntPtr value, byte[] data, int len);

        [DllImport("vmprcommonwrapper.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DeleteEMFFont")]
        public static extern void DeleteEMFFont(IntPtr value);

        [DllImport("vmprcommonwrapper.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "RenderPageData")]
        public static extern int RenderPageData(IntPtr hdc, int type, byte[] emfData, int dataSize, IntPtr param);

        [DllImport("vmprcommonwrapper.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetEMFDataSize")]
        public static extern int GetEMFDataSize(byte[] buffer, int bufSize);

        [DllImport("vmprcommonwrapper.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetEMFData")]
        public static extern int GetEMFData(byte[] buffer, int bufSize, byte[] emfData, int emfDataSize);

        [DllImport("vmprcommonwrapper.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetJobOwner([MarshalAs(UnmanagedType.LPWStr)] String printerName, Int32 jobId, [MarshalAs(UnmanagedType.LPWStr)] String userName);

        public string PrintDocName 
        {
            get;
            set;
        }
        
        public void SetUserName(string userName)
        {
            mUserName = userName;
        }
        public void SetNupOption(int pagesPerSheet, string layout) 
        { 
            mNupPagesPerSheet = pagesPerSheet; 
            mNupLayout = layout;
        }
        public void SetMaxPage(int maxPage) { mMaxPageCount = maxPage; }

        public void SetStapleOption(string staple)
        {
            mStaple = staple;
        }
        public void SetPunchOption(string punch)
        {
            mPunch = punch;
        }

        /// <summary>
        /// Takes ownership of the pointer: a previous one is freed with FreeHGlobal, so only memory
        /// from AllocHGlobal may be passed in.
        /// </summary>
        public void SetDevmodePtr(IntPtr ptrDevmode)
        {
            if (mPtrDevmode != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(mPtrDevmode);
            }

            this.mPtrDevmode = ptrDevmode;
        }

        IntPtr emfFont = IntPtr.Zero;

        /// <summary>
        /// Limits SetPrintJobOwner to one queue search per pass; OnBeginPrint resets it.
        /// </summary>
        bool mSetJobOwner = true;
        /// <summary>
        /// Reads from standard input by default; the stored file is only opened after this reader
        /// has been disposed and set to null.
        /// </summary>
        public VMBrownPrintDocument()
        {
            Stream inputStream = Console.OpenStandardInput();
            mInputReader = new BinaryReader(inputStream);
            mDevmode = new DEVMODE();
        }
        
        /// <summary>
        /// Zero margins with OriginAtMargins false put the drawing origin at the printable area.
        /// The document name comes from the stream, so DocumentName can only be set after
        /// InitializeSetting succeeds.
        /// </summary>
        public bool Initialize(string printerName, string filename)
        {

            mPrinterName = printerName;
            mFileName = filename;
            this.PrinterSettings.PrinterName = mPrinterName;

            this.OriginAtMargins = false;
            this.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);

            if (!InitializeSetting())
            {
                Logger.Error("Failed to initialize setting");
                return false;
            }
         
            this.DocumentName = PrintDocName;

            DumpFileInCIMode();

            return true;
        }

        /// <summary>
        /// Path of the stored copy of the job used for later passes; mFileName is the name given on
        /// the command line.
        /// </summary>
        public string GetStoredDataFileName()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "EvteTo", "VDM", "VIP", "PreviewFiles", mFileName);
        }

        /// <summary>
        /// Reads the start header and its payload, then reads the first page header ahead into
        /// mPageHdr. The order matters because each read continues where the previous one stopped.
        /// </summary>
        private bool InitializeSetting()
        {
            if (!InitialzeStreamHandle())
            {
                Logger.Error("Failed to initialize stream handle");
                return false;
            }

            StreamHeader hdrStart = new StreamHeader();
            if (!ReadStreamHeader(ref hdrStart))
            {
                Logger.Error("Failed to read stream header");
                return false;
            }

            if (hdrStart.flag != StreamHeader.STREAM_FLAG_START)
            {
                Logger.Error("Invalid stream header: " + hdrStart.flag);
                return false;
            }
            
            if (!InitializePrintSettings(hdrStart))
            {
                Logger.Error("Failed to initialize printer settings");
                return false;
            }
            mIsInitialized = true;

            return ReadStreamHeader(ref mPageHdr);
        }

        /// <summary>
        /// Keeps an open reader; otherwise falls back to the stored file and fails if that file
        /// does not exist.
        /// </summary>
        private bool InitialzeStreamHandle()
        {
            if (mInputReader == null)
            {
                string path = GetStoredDataFileName();
                if (System.IO.File.Exists(path))
                {
                    System.IO.FileStream fs = File.Open(path, FileMode.Open);
                    mInputReader = new BinaryReader(fs);
                }
                else
                {
                    Logger.Error(path + " does not exist");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Reads exactly dataSize bytes of protobuf start data; a short read fails. A request to
        /// keep the local user as owner wins over any user name, leaving mUserName empty so
        /// SetPrintJobOwner does nothing.
        /// </summary>
        private bool InitializePrintSettings(StreamHeader hdr)
        {
            int dataSize = (int)hdr.dataSize;
            byte[] value = new byte[dataSize];

            if (mInputReader.Read(value, 0, dataSize) == dataSize)
            {
                PrintRedir.PBStartStream startStream;

                startStream = PrintRedir.PBStartStream.Parser.ParseFrom(value);

                PrintDocName = startStream.DocName;
                if (startStream.HasJobOwnerAsLocal && startStream.JobOwnerAsLocal)
                {
                    Logger.Info("Job Owner is forced to local user");
                }
                else if (startStream.HasUserName)
                {
                    SetUserName(startStream.UserName);
                }

                // The devmode bytes are copied to unmanaged memory only so they can be marshalled
                // into the DEVMODE struct; the memory is freed right after.
                int devmodeSize = startStream.DevMode.Length;
                byte[] devmodeBytes = new byte[devmodeSize];
                startStream.DevMode.CopyTo(devmodeBytes, 0);
                IntPtr _ptr = Marshal.AllocHGlobal(devmodeSize);
                Marshal.Copy(devmodeBytes, 0, _ptr, devmodeSize);
                this.mDevmode = (DEVMODE)Marshal.PtrToStructure(_ptr, typeof(DEVMODE));
                Marshal.FreeHGlobal(_ptr);

                // Finishing options are only stored here; SetPrinterSetting applies them later
                // through the print ticket.
                if (startStream.Ps != null)
                {
                    if (startStream.Ps.HasNupPagesPerSheet)
                    {
                        SetNupOption(startStream.Ps.NupPagesPerSheet, startStream.Ps.NupLayout.ToString(Encoding.ASCII));
                    }

                    if (startStream.Ps.HasStaple)
                    {
                        SetStapleOption(startStream.Ps.Staple.ToString(Encoding.ASCII));
                    }

                    if (startStream.Ps.HasPunch)
                    {
                        SetPunchOption(startStream.Ps.Punch.ToString(Encoding.ASCII));
                    }

                    Logger.Info("Printer Settings:[ mUserName=" + mUserName + ", mNupPagesPerSheet=" + mNupPagesPerSheet + ", mNupLayout=" + mNupLayout + ", mStaple=" + mStaple + ", mPunch=" + mPunch + "]");
                }

            }
            else
            {
                Logger.Error("Failed to read start stream data");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Without a caller devmode, merges this page's DEVMODE into the printer's full driver
        /// devmode. The public struct bytes overwrite its start and the driver-specific tail after
        /// them is kept. The result is then applied to the page.
        /// </summary>
        private bool SetPerPageDevmode(ref QueryPageSettingsEventArgs e)
        {
            if (mPtrDevmode != IntPtr.Zero)
            {
                return SetDevmode(ref e, mPtrDevmode);
            }
            else
            {
                // The handle from Hdevmode.Get is locked here, then unlocked and freed on both the
                // failure and success paths.
                IntPtr hdevmode = Hdevmode.Get(PrinterSettings);
                IntPtr pDevmode = PrintUtil.GlobalLock(hdevmode);

                byte[] arrayDevmode = PrintUtil.GetDevmodeData(mPrinterName, pDevmode);
                if (arrayDevmode == null)
                {
                    PrintUtil.GlobalUnlock(hdevmode);
                    PrintUtil.GlobalFree(hdevmode);
                    Logger.Error("Failed to get devmode array data");
                    return false;
                }
                
                byte[] sourceDevmode = PrintUtil.ConvertDevmodeStructToBytes(mDevmode);

                MemCopy(arrayDevmode, sourceDevmode, (UIntPtr)sourceDevmode.Length);

                IntPtr pArrayDevmode = Marshal.AllocHGlobal(arrayDevmode.Length);
                Marshal.Copy(arrayDevmode, 0, pArrayDevmode, arrayDevmode.Length);

                bool ret = SetDevmode(ref e, pArrayDevmode);
                PrintUtil.GlobalUnlock(hdevmode);
                PrintUtil.GlobalFree(hdevmode);
                hdevmode = IntPtr.Zero;
                Marshal.FreeHGlobal(pArrayDevmode);

                return ret;
            }
        }
        /// <summary>
        /// Applies a devmode pointer to the page settings and logs it. For user-defined paper (size
        /// 256 with both the width and length fields flagged), the paper size is also set
        /// explicitly. Any exception is logged and returned as false.
        /// </summary>
        private bool SetDevmode(ref QueryPageSettingsEventArgs e, IntPtr devmode)
        {
            try
            {
                // Log Info
                DEVMODE dm;
                dm = (DEVMODE)System.Runtime.InteropServices.Marshal.PtrToStructure(devmode, typeof(DEVMODE));
                PrintUtil.DumpDevmode(dm, "Set Per Page devmode");

                Hdevmode.Set(e.PageSettings, devmode);
                if(dm.dmPaperSize == 256 && 
                    (dm.dmFields & DEVMODE.DM_PAPERWIDTH) != 0 && (dm.dmFields & DEVMODE.DM_PAPERLENGTH) != 0)
                {

                
                    // workaround to set width and height of custom paper
                    int width = (int)Math.Round(dm.dmPaperWidth / 2.54);
                    // dmPaperWidth and dmPaperLength are in tenths of a millimetre and PaperSize
                    // takes hundredths of an inch, so dividing by 2.54 converts them; a width of
                    // 2100 becomes 827.
                    int height = (int)Math.Round(dm.dmPaperLength / 2.54);

                    PaperSize pgs = new PaperSize("Custom", width, height);
                    pgs.RawKind = 256;
                    e.PageSettings.PaperSize = pgs;

                    Logger.Info("Set width and height for Custom Paper, [" + width + "," + height + "]");
                }
                
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to set devmode " + ex);
                return false;
            }
        }
        /// <summary>
        /// Fills the 12-byte StreamHeader from the next bytes of the stream. A short read, such as
        /// at end of stream, returns false and leaves hdr unchanged.
        /// </summary>
        private bool ReadStreamHeader(ref StreamHeader hdr)
        {
            int headerSize = System.Runtime.InteropServices.Marshal.SizeOf(hdr);
            byte[] value = new byte[headerSize];
            
            // Read stream header
            if (mInputReader.Read(value, 0, headerSize) == headerSize)
            {
                IntPtr _ptr = Marshal.AllocHGlobal(headerSize);
                Marshal.Copy(value, 0, _ptr, headerSize);
                hdr = (StreamHeader)Marshal.PtrToStructure(_ptr, hdr.GetType());
                Marshal.FreeHGlobal(_ptr);
            }
            else
            {
                Logger.Error("Failed to read stream header");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works like ReadStreamHeader, for the 8-byte EMR record header.
        /// </summary>
        private bool ReadEMRHeader(ref EMR hdr)
        {
            int headerSize = System.Runtime.InteropServices.Marshal.SizeOf(hdr);
            byte[] value = new byte[headerSize];
            // Read EMF header
            if (mInputReader.Read(value, 0, headerSize) == headerSize)
            {
                IntPtr _ptr = Marshal.AllocHGlobal(headerSize);
                Marshal.Copy(value, 0, _ptr, headerSize);
                hdr = (EMR)Marshal.PtrToStructure(_ptr, hdr.GetType());
                Marshal.FreeHGlobal(_ptr);
            }
            else
            {
                Logger.Error("Failed to read EMF header");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces mDevmode with the next size bytes of the stream; size comes from the preceding
        /// record header.
        /// </summary>
        private bool ReadDevmode(int size)
        {
            // Read devmode
            byte[] value = new byte[size];
            if (mInputReader.Read(value, 0, size) == size)
            {
                IntPtr _ptr = Marshal.AllocHGlobal(size);
                Marshal.Copy(value, 0, _ptr, size);
                mDevmode = (DEVMODE)Marshal.PtrToStructure(_ptr, typeof(DEVMODE));
                Marshal.FreeHGlobal(_ptr);

                return true;
            }

            Logger.Error("Failed to read devmode data");

            return false;
        }

        /// <summary>
        /// Runs before each print or preview pass. It sets origin handling by mode, restarts the
        /// page count, reloads the stream if an earlier pass closed it, and consumes the first
        /// page's extra data, which OnQueryPageSettings skips for page zero.
        /// </summary>
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            // Mono reports a preview as PrintToFile; the preview controller tells it on every runtime
            mPrintAction = PrintController.IsPreview ? PrintAction.PrintToPreview : e.PrintAction;
            mSetJobOwner = true;
            
            if (mPrintAction == PrintAction.PrintToPreview) // Preview
            {
                // Preview draws relative to the margins, and GetPrintableRectangle then sizes the
                // page from MarginBounds.
                OriginAtMargins = true;
            }
            else // Printing
            {
                OriginAtMargins = false;
            }

            mPageCount = 0;

            if (!mIsInitialized)
            {
                InitializeSetting();
            }
            if (!ProcessExtraData())
            {
                e.Cancel = true;
                Logger.Error("Failed to process extra data ");
                return;
            }

            // A caller devmode replaces the printer-wide setup entirely.
            if(mPtrDevmode == IntPtr.Zero)
            {
                SetPrinterSetting();
            }

            // The previous font object is deleted before a new one is created, so only one is held
            // at a time.
            if (emfFont != IntPtr.Zero)
            {
                DeleteEMFFont(emfFont);
            }

            emfFont = CreateEMFFont();
            if (emfFont == IntPtr.Zero)
            {
                Logger.Error("Failed to create new instance of EMFFont");
            }
        }

        /// <summary>
        /// Builds the printer-wide devmode from the printer's own devmode with the job's settings
        /// copied over it. The struct bytes are written over the driver buffer, and the print
        /// ticket adds N-up, staple and punch. The result is set on PrinterSettings.
        /// </summary>
        private bool SetPrinterSetting()
        {
            // Set page settings
            // Pritner settings
            IntPtr hdevmode = Hdevmode.Get(PrinterSettings);
            IntPtr pDevmode = PrintUtil.GlobalLock(hdevmode);
            byte[] arrayDevmode = PrintUtil.GetDevmodeData(mPrinterName, pDevmode);
            if (arrayDevmode == null)
            {
                PrintUtil.GlobalUnlock(hdevmode);
                PrintUtil.GlobalFree(hdevmode);
                Logger.Error("Failed to get devmode array data"); 
                return false;
            }

            DEVMODE tmpDevmode = (DEVMODE)System.Runtime.InteropServices.Marshal.PtrToStructure(pDevmode, typeof(DEVMODE));
            PrintUtil.CopyDevmodeData(ref tmpDevmode, this.mDevmode);

            byte[] sourceDevmode = PrintUtil.ConvertDevmodeStructToBytes(tmpDevmode);

            MemCopy(arrayDevmode, sourceDevmode, (UIntPtr)sourceDevmode.Length);

            IntPtr pArrayDevmode = Marshal.AllocHGlobal(arrayDevmode.Length);
            Marshal.Copy(arrayDevmode, 0, pArrayDevmode, arrayDevmode.Length);
            
            // modify the devmode with print-ticket
            if (mNupPagesPerSheet != 0)
            {
                PrintTicket.SetNup(mNupPagesPerSheet, mNupLayout);
            }
            if (mStaple != "")
            {
                PrintTicket.SetStaple(mStaple);
            }

            if (mPunch != "")
            {
                PrintTicket.SetPunch(mPunch);
            }
            byte[] newDevmode = new byte[arrayDevmode.Length];

            // If the ticket update fails, the merged devmode is used unchanged.
            if (PrintTicket.UpdateDevMode(mPrinterName, arrayDevmode.Length, pArrayDevmode, ref newDevmode))
            {
                Marshal.Copy(newDevmode, 0, pArrayDevmode, arrayDevmode.Length);
            }
            // The unmanaged buffer and the locked handle are released on both the failure and
            // success paths below.
            try
            {
                // Log Info
                DEVMODE dm;
                dm = (DEVMODE)System.Runtime.InteropServices.Marshal.PtrToStructure(pArrayDevmode, typeof(DEVMODE));
                PrintUtil.DumpDevmode(dm, "Set Per Printer devmode");

                Hdevmode.Set(PrinterSettings, pArrayDevmode);
            }
            catch (Exception ex)
            {
                Marshal.FreeHGlobal(pArrayDevmode);
                PrintUtil.GlobalUnlock(hdevmode);
                PrintUtil.GlobalFree(hdevmode);
                hdevmode = IntPtr.Zero;
                Logger.Error("Failed to set printer setting " + ex);
                return false;
            }

            Marshal.FreeHGlobal(pArrayDevmode);
            PrintUtil.GlobalUnlock(hdevmode);
            PrintUtil.GlobalFree(hdevmode);
            hdevmode = IntPtr.Zero;

            return true;
        }

        /// <summary>
        /// After a real print the job is over: the reader is closed, the stored file is deleted and
        /// the application exits. After a preview nothing is released here.
        /// </summary>
        protected override void OnEndPrint(PrintEventArgs e)
        {
            base.OnEndPrint(e);

            Logger.Info("Total page count:" + mPageCount);

            if (mPrintAction != PrintAction.PrintToPreview)
            {
                if (mInputReader != null)
                {
                    mInputReader.Dispose();
                    mInputReader = null;
                    mIsInitialized = false;
                }
                string path = GetStoredDataFileName();
                if (System.IO.File.Exists(path))
                {
                    try
                    {
                        System.IO.File.Delete(path);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Failed to delete file " + path + " error: " + ex);
                    }
                    
                }
                Application.Exit();
            }
        }

        /// <summary>
        /// Page zero's extra data was consumed in OnBeginPrint; later pages consume theirs here,
        /// which updates mDevmode before it is applied.
        /// </summary>
        protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
        {

            if (mPageCount != 0)
            {
              if (!ProcessExtraData())
                {
                    e.Cancel = true;
                    Logger.Error("Failed to process extra data ");
                    return;
                }
            }

            if (!SetPerPageDevmode(ref e))
            {
                e.Cancel = true;
                Logger.Error("Failed to set per-page devmode ");
            }
        }

        /// <summary>
        /// Reads the page bytes that follow the already-consumed extra data. It then renders them
        /// natively on the printer DC, or draws them scaled into the preview. Finally it reads the
        /// next header to decide whether another page follows.
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            
            // Data Type
            base.OnPrintPage(e);

            if (mPageHdr.flag == StreamHeader.STREAM_FLAG_DATA)
            {
                try
                {
                    // For example, a header dataSize of 5000 with 248 bytes of extra data leaves
                    // 4752 bytes of page data.
                    int pageDataSize = (int) mPageHdr.dataSize - mExtraDataSize;
                    byte[] tmpBuf = mInputReader.ReadBytes(pageDataSize);
                    if (tmpBuf.Length != pageDataSize)
                    {
                        Logger.Error("Failed to read data " + pageDataSize);
                        e.Cancel = true;
                        e.HasMorePages = false;
                        return;
                    }

              
                        // Fonts carried by non-image pages are installed before both printing and
                        // preview.
                        if ((mPageHdr.type & 0x08) == 0) //not image
                        {
                            InstallFonts(emfFont, tmpBuf, pageDataSize);
                        }
                    
                        //set job owner
                        if (mPrintAction != PrintAction.PrintToPreview)
                        {
                            try
                            {
                                SetPrintJobOwner();
                            }
                            catch (Exception ex)
                            {
                                // System.Printing (absent under Mono) fails to load before SetPrintJobOwner's own catch
                                Logger.Error("Failed to set print job owner " + ex);
                            }
                            // Printing hands the raw page bytes and the header type to the native
                            // renderer instead of drawing through GDI+.
                            IntPtr hDC = e.Graphics.GetHdc();
                            RenderPageData(hDC, (int)mPageHdr.type, tmpBuf, tmpBuf.Length, IntPtr.Zero);
                            e.Graphics.ReleaseHdc(hDC);
                        }
                        else
                        {
                            Rectangle printAble = GetPrintableRectangle(ref e);

                            if((mPageHdr.type & 0x08) != 0)
                            {
                                Image image = Image.FromStream(new MemoryStream(tmpBuf));
                                e.Graphics.DrawImage(image, printAble);
                                image.Dispose();
                            }
                            else
                            {
                                // The native helper reports how many EMF bytes it can extract from
                                // the page data; -1 cancels the page and the job.
                                int emfDataSize = GetEMFDataSize(tmpBuf, tmpBuf.Length);
                                if (emfDataSize == -1)
                                {
                                    Logger.Error("Failed to get emf data size");
                                    e.Cancel = true;
                                    e.HasMorePages = false;
                                    return;
                                }


                                byte[] pageData = new byte[emfDataSize];

                                int realEMFDataSize = GetEMFData(tmpBuf, tmpBuf.Length, pageData, pageData.Length);

                                // The first size can be too small; when the extraction reports
                                // more, the buffer is regrown to that size and the extraction is
                                // repeated.
                                if (realEMFDataSize > emfDataSize)
                                {
                                    Logger.Info("EMF page data size " + realEMFDataSize + " larger than " + emfDataSize);

                                    pageData = new byte[realEMFDataSize];

                                    realEMFDataSize = GetEMFData(tmpBuf, tmpBuf.Length, pageData, pageData.Length);
                                }

                                MemoryStream EMFStream = new MemoryStream(pageData, 0, realEMFDataSize);
                                Logger.Info("EMF page data size " + realEMFDataSize);

                                Metafile emf = new Metafile(EMFStream);

                                e.Graphics.DrawImage(emf, printAble);
                                emf.Dispose();
                            }
                        }
                    

                    // Counted only after a page is drawn without an exception.
                    mPageCount += 1;
                    Logger.Info("current printing page:" + mPageCount);
                }
                catch (Exception ex)
                {
                    Logger.Error("Failed to print data " + ex);
                    e.Cancel = true;
                    e.HasMorePages = false;
                    return;
                }
            }
            else
            {
                e.Cancel = true;
                Logger.Error("Invilid data type for STREAM_FLAG_DATA, : " + mPageHdr.flag);
                return;
            }

            //Check stream data flag
            if (!ReadStreamHeader(ref mPageHdr))
            {
                e.Cancel = true;
                Logger.Error("Failed to read page data header");
                return;
            }

            // A data flag on the header just read means another page follows; any other flag ends
            // the job.
            if (mPageHdr.flag == StreamHeader.STREAM_FLAG_DATA)
            {
                e.HasMorePages = true;
            }
            else
            {
                FinishedPrinting(ref e);
            }

            // Enforces the page cap; the reader check avoids disposing the reader twice when the
            // header already ended printing.
            if (mPageCount >= mMaxPageCount && null != mInputReader)
            {
                FinishedPrinting(ref e);
            }

            // If printing was cancelled with pages still pending, the rest of the stream is
            // drained before the reader is closed.
            if (e.Cancel)
            {
                if (e.HasMorePages)
                {
                    ReadRemainingData();
                }

                if (null != mInputReader)
                {
                    FinishedPrinting(ref e);
                }
            }
        }

		/// <summary>
		/// Closes the reader and clears mIsInitialized so the next pass reopens the stored file,
		/// and stops further pages.
		/// </summary>
		private void FinishedPrinting(ref PrintPageEventArgs e)
        {
            mInputReader.Dispose();
            mInputReader = null;
            mIsInitialized = false;
            e.HasMorePages = false;
        }

        /// <summary>
        /// Skips pages without drawing, at most mMaxPageCount of them. Each turn consumes the extra
        /// data, the page bytes and the next header, and stops at a non-data header or a failed
        /// read. Non-image pages take their length from a 32-bit value read from the stream; image
        /// pages use the header size minus the extra data.
        /// </summary>
        private void ReadRemainingData()
        {
            int i = 0;

            while (i < mMaxPageCount)
            {
                i++;

                ProcessExtraData();

                if (mPageHdr.flag != StreamHeader.STREAM_FLAG_DATA)
                {
                    break;
                }

                int dataSize = 0;
                byte[] tmpBuf = null;

                if ((mPageHdr.type & 0x08) == 0) //not image
                {
                    dataSize = mInputReader.ReadInt32();
                    tmpBuf = new byte[dataSize];
                }
                else
                {
                    dataSize = (int)mPageHdr.dataSize - mExtraDataSize;
                    tmpBuf = new byte[dataSize];
                }

                tmpBuf = mInputReader.ReadBytes(dataSize);


                if (!ReadStreamHeader(ref mPageHdr))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reads the extra-data record at the start of a page payload and its nested per-page
        /// devmode, then skips what remains of the record. For example, a record size of 240 with a
        /// 220-byte devmode makes mExtraDataSize 248 and skips 240 - (220 + 8) = 12 bytes.
        /// </summary>
        private bool ProcessExtraData()
        {
            if (mPageHdr.flag == StreamHeader.STREAM_FLAG_DATA)
            {
                EMR hdr = new EMR();
                if (!ReadEMRHeader(ref hdr))
                {
                    Logger.Error("Failed to read EMR header");
                    return false;
                }

                if (hdr.type != EMR.EMR_EXTRA_DATA)
                {
                    Logger.Error("Invilid data header for EMF_EXTRA_DATA, : " + hdr.type);
                    return false;
                }

                int curAttribSize = (int)hdr.size;

                mExtraDataSize = curAttribSize + Marshal.SizeOf(hdr);

                if (!ProcessPerPageDevmode(ref hdr))
                {
                    Logger.Error("Failed to process per-page devmode");
                    return false;
                }

                // hdr now holds the nested devmode record's header, so its size plus 8 is what has
                // been consumed.
                curAttribSize -= (int)hdr.size + Marshal.SizeOf(hdr);

                if (curAttribSize > 0) // skip remaining data
                {
                    mInputReader.ReadBytes(curAttribSize);
                }
            }
            else
            {
                Logger.Error("Invilid data header for STREAM_FLAG_DATA, : " + mPageHdr.type);
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Expects the first nested record to be the per-page devmode; any other type fails the
        /// page.
        /// </summary>
        private bool ProcessPerPageDevmode(ref EMR hdr)
        {
            if (!ReadEMRHeader(ref hdr))
            {
                Logger.Error("Failed to read header of per-page devmode");
                return false;
            }

            if (hdr.type != EMR.EMR_PER_PAGE_DEVMODE)
            {
                Logger.Error("Invilid data header EMR_PER_PAGE_DEVMODE, : " + hdr.type);
                return false;
            }
            int DmSize = (int)hdr.size;
            if (!ReadDevmode(DmSize))
            {
                Logger.Error("Failed to read per-page devmode data");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the target rectangle at the origin in page units, first shifting the preview
        /// origin by the printable area's offset. In landscape the printable area's width and
        /// height are swapped: 826.6 by 1169.3 gives width 1169 and height 826, and a rectangle of
        /// 1168 by 825.
        /// </summary>
        private Rectangle GetPrintableRectangle(ref PrintPageEventArgs ev)
        {
            Graphics g = ev.Graphics;
            RectangleF margins = ev.MarginBounds;
            RectangleF printableAreaInInch = ev.PageSettings.PrintableArea;           
   
            // Preview
            if (mPrintAction == PrintAction.PrintToPreview)
            {
                g.TranslateTransform(printableAreaInInch.X, printableAreaInInch.Y);
            }

            // must round up or down the width and height to avoid clip when scaling mf object.
            int width = (int)Math.Floor(OriginAtMargins ? margins.Width : ev.PageSettings.Landscape ? printableAreaInInch.Height : printableAreaInInch.Width);
            int height = (int)Math.Floor(OriginAtMargins ? margins.Height : ev.PageSettings.Landscape ? printableAreaInInch.Width : printableAreaInInch.Height);

            return new Rectangle(0, 0, width - 1, height - 1);
        }

        /// <summary>
        /// Finds this document's job while it is still spooling and assigns it to mUserName. After
        /// one search that throws nothing, later pages skip the search whether or not a match was
        /// found.
        /// </summary>
        void SetPrintJobOwner()
        {
            if(String.IsNullOrEmpty(mUserName) || !mSetJobOwner)
            {
                return;
            }
            try
            {
                Logger.Info("try to set print job owner\n");

                using (System.Printing.LocalPrintServer ps = new System.Printing.LocalPrintServer())
                using (System.Printing.PrintQueue pq = ps.GetPrintQueue(mPrinterName))
                {
                    pq.Refresh();

                    System.Printing.PrintJobInfoCollection jobs = pq.GetPrintJobInfoCollection();

                    foreach (System.Printing.PrintSystemJobInfo j in jobs)
                    {
                        if (j.Name == PrintDocName && j.JobStatus == System.Printing.PrintJobStatus.Spooling )
                        {
                            SetJobOwner(mPrinterName, j.JobIdentifier, mUserName);
                            break;
                        }
                    }
                }

                mSetJobOwner = false;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to set print job owner " + ex);
            }         
        }

        /// <summary>
        /// When the machine-wide CIMode value is 1, appends the process id to a .json file named
        /// after the document in the logs folder. Names whose full path falls outside that folder
        /// are rejected.
        /// </summary>
        void DumpFileInCIMode()
        {
            string registryKey = "Software\\EvteTo, Inc.\\EvteTo VDM\\PrintRedir";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryKey, false);

            if (key == null)
            {
                return;
            }

            object ciMode = key.GetValue("CIMode");
            key.Close();

            if (ciMode == null)
            {
                return;
            }

            if (ciMode.ToString() == "1")
            {
                string logDir = Path.Combine(Environment.GetEnvironmentVariable("ProgramData") ?? "", "EvteTo", "VDM", "Logs") + Path.DirectorySeparatorChar;
                string fullLogDir = Path.GetFullPath(logDir);
                string dumpPath = Path.GetFullPath(logDir + PrintDocName + ".json");
                if (!dumpPath.StartsWith(fullLogDir, StringComparison.OrdinalIgnoreCase))
                {
                    Logger.Error("Invalid document name for dump file: " + PrintDocName);
                    return;
                }

                StreamWriter file = new StreamWriter(dumpPath, true);
                file.WriteLine("" + System.Diagnostics.Process.GetCurrentProcess().Id);
                file.Close();
            }
        }
    }
}
