using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Google.Protobuf;
using PrintPreview;
using PrintRedir;
using Xunit;

namespace PrintPreview.Tests
{
    /// <summary>
    /// The preview's jobs through its own classes, with the job on stdin as the program gets it.
    /// Needs an X display and a CUPS default printer (README); one class, so the tests run in turn.
    /// </summary>
    public class PrintPreviewTests : IDisposable
    {
        static readonly Color[] PageColors = { Color.Red, Color.Lime, Color.Blue };
        const short Portrait = 1, A5 = 11;

        readonly string mDir = Path.Combine(Path.GetTempPath(), "pp-tests-" + Guid.NewGuid().ToString("N"));
        readonly string mPrinter = new PrinterSettings().PrinterName;

        public PrintPreviewTests()
        {
            Directory.CreateDirectory(mDir);
            Logger.Instance.Initialize(Path.Combine(mDir, "preview.log"));
            Assert.False(string.IsNullOrEmpty(mPrinter), "a default print queue is needed (README)");
        }

        public void Dispose()
        {
            Logger.Instance.Close();
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void ThreeImagePagesAreReadIntoThreePreviewPages()
        {
            string job = WriteJob(StreamHeader.STREAM_FLAG_START);
            VMBrownPrintDocument document = NewDocumentOnStdin(job);
            Assert.True(document.Initialize(mPrinter, job));
            Assert.Equal("Test document", document.DocumentName);

            PreviewPageInfo[] pages = Preview(document);

            // A5 portrait, as each page's DEVMODE in the job says
            PaperSize a5 = Paper(document.PrinterSettings, "A5");
            Assert.Equal(3, pages.Length);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(new Size(a5.Width, a5.Height), pages[i].PhysicalSize);
                Assert.Equal(PageColors[i].ToArgb(), CenterColor(pages[i]).ToArgb());
            }
            // a preview keeps the stored job for the next rendering (a print removes it)
            Assert.True(File.Exists(job));
        }

        [Fact]
        public void PagesLargerThanThePipeHoldsAreReadWhole()
        {
            string job = WriteJob(StreamHeader.STREAM_FLAG_START, ImageFormat.Bmp);
            byte[] bytes = File.ReadAllBytes(job);
            int[] fds = new int[2];
            Assert.Equal(0, pipe(fds));
            Assert.Equal(0, dup2(fds[0], 0));
            close(fds[0]);
            // the job comes down the pipe in small writes, as from another program
            System.Threading.Thread writer = new System.Threading.Thread(() =>
            {
                for (int at = 0; at < bytes.Length; at += 4096)
                {
                    byte[] chunk = new byte[Math.Min(4096, bytes.Length - at)];
                    Array.Copy(bytes, at, chunk, 0, chunk.Length);
                    write(fds[1], chunk, (IntPtr)chunk.Length);
                }
                close(fds[1]);
            }) { IsBackground = true };
            writer.Start();
            VMBrownPrintDocument document = new VMBrownPrintDocument();
            Assert.True(document.Initialize(mPrinter, job));

            PreviewPageInfo[] pages = Preview(document);
            Assert.Equal(PageColors.Select(c => c.ToArgb()), pages.Select(p => CenterColor(p).ToArgb()));
            Assert.True(writer.Join(10000));
        }

        [Fact]
        public void StreamThatDoesNotOpenWithAStartHeaderIsRefused()
        {
            string job = WriteJob(StreamHeader.STREAM_FLAG_DATA);
            VMBrownPrintDocument document = NewDocumentOnStdin(job);

            Assert.False(document.Initialize(mPrinter, job));
            Assert.Contains("Invalid stream header: 2", File.ReadAllText(Path.Combine(mDir, "preview.log")));
        }

        [Fact]
        public void PageSetupSettingsComeBackThroughDevmodeOnEveryPage()
        {
            using (VMBrownPrintPreviewDlg dialog = PreviewedDialog())
            {
                PrintDocument document = dialog.Document;
                // what the user picks in Page Setup: landscape US Legal (the stand-in driver has no
                // dialog of its own, so the settings it starts from are the choice)
                PageSettings chosen = document.PrinterSettings.DefaultPageSettings;
                PaperSize legal = Paper(document.PrinterSettings, "US Legal");
                chosen.Landscape = true;
                chosen.PaperSize = legal;

                PageSetupButton(dialog).PerformClick();

                // the pages' own DEVMODEs (A5 portrait) give way to the page setup
                List<PageSettings> printed = new List<PageSettings>();
                document.PrintPage += (sender, e) => printed.Add(e.PageSettings);
                Assert.Equal(3, Preview(document).Length);
                Assert.Equal(3, printed.Count);
                foreach (PageSettings page in printed)
                {
                    Assert.True(page.Landscape);
                    Assert.Equal("US Legal", page.PaperSize.PaperName);
                }
            }
        }

        [Fact]
        public void PrintButtonSendsThePagesToThePrinter()
        {
            using (VMBrownPrintPreviewDlg dialog = PreviewedDialog())
            {
                // the preview has left its preview controller on the document, as Mono's does
                PrintDocument document = dialog.Document;
                int printed = 0;
                document.PrintPage += (sender, e) => printed += document.PrintController.IsPreview ? 0 : 1;

                // Mono's dialog: Print is the first button of its ToolBar, whose click raises ButtonClick
                ToolBar toolBar = dialog.Controls.OfType<ToolBar>().Single();
                typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(toolBar.Buttons[0]) });

                Assert.Equal(3, printed);
            }
        }

        /// <summary>The dialog on a job as the program starts it, with the preview it shows first.</summary>
        VMBrownPrintPreviewDlg PreviewedDialog()
        {
            string job = WriteJob(StreamHeader.STREAM_FLAG_START);
            JobOnStdin(job);
            VMBrownPrintPreviewDlg dialog = new VMBrownPrintPreviewDlg();
            Assert.True(dialog.Initialize(mPrinter, job));
            // the first rendering reads the job from stdin; the next ones read the stored job
            Assert.Equal(3, Preview(dialog.Document).Length);
            return dialog;
        }

        static PaperSize Paper(PrinterSettings printer, string name)
        {
            foreach (PaperSize size in printer.PaperSizes)
            {
                if (size.PaperName == name) return size;
            }
            throw new InvalidOperationException(name + " is not a paper of " + printer.PrinterName);
        }

        static PreviewPageInfo[] Preview(PrintDocument document)
        {
            PreviewPrintController controller = new PreviewPrintController();
            document.PrintController = controller;
            document.Print();
            return controller.GetPreviewPageInfo();
        }

        static Color CenterColor(PreviewPageInfo page)
        {
            using (Bitmap bitmap = new Bitmap(page.Image))
            {
                return bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2);
            }
        }

        static ToolStripItem PageSetupButton(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                ToolStrip strip = control as ToolStrip;
                if (strip != null && strip.Items.ContainsKey("btnPageSetup")) return strip.Items["btnPageSetup"];
                ToolStripItem found = PageSetupButton(control);
                if (found != null) return found;
            }
            return null;
        }

        VMBrownPrintDocument NewDocumentOnStdin(string job)
        {
            JobOnStdin(job);
            return new VMBrownPrintDocument();
        }

        /// <summary>Makes the job file the process's standard input, where the program reads it.</summary>
        static void JobOnStdin(string job)
        {
            int fd = open(job, 0);
            Assert.True(fd >= 0);
            Assert.Equal(0, dup2(fd, 0));
            close(fd);
        }

        [DllImport("libc", SetLastError = true)]
        static extern int open(string path, int flags);
        [DllImport("libc")]
        static extern int dup2(int oldfd, int newfd);
        [DllImport("libc")]
        static extern int close(int fd);
        [DllImport("libc")]
        static extern int pipe(int[] fds);
        [DllImport("libc")]
        static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

        /// <summary>
        /// A job in the redirected stream's layout: a first header with the given flag and the
        /// start message, three image pages (PNG, or bitmaps of a few hundred KB) each with an A5
        /// portrait DEVMODE, and an end header.
        /// </summary>
        string WriteJob(uint firstFlag, ImageFormat pageFormat = null)
        {
            string path = Path.Combine(mDir, "job.bin");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                byte[] start = new PBStartStream { DocName = "Test document", DevMode = ByteString.CopyFrom(Devmode(Portrait, A5)) }.ToByteArray();
                w.Write(firstFlag); w.Write(0u); w.Write((uint)start.Length); w.Write(start);
                foreach (Color color in PageColors)
                {
                    byte[] image = PageImage(color, pageFormat), devmode = Devmode(Portrait, A5);
                    uint extra = 8 + (uint)devmode.Length;
                    w.Write(StreamHeader.STREAM_FLAG_DATA); w.Write(8u); w.Write(8 + extra + (uint)image.Length);
                    w.Write(EMR.EMR_EXTRA_DATA); w.Write(extra);
                    w.Write(EMR.EMR_PER_PAGE_DEVMODE); w.Write((uint)devmode.Length); w.Write(devmode);
                    w.Write(image);
                }
                w.Write(3u); w.Write(0u); w.Write(0u);
            }
            return path;
        }

        static byte[] Devmode(short orientation, short paper)
        {
            DEVMODE dm = new DEVMODE
            {
                dmSpecVersion = 0x0401,
                dmSize = (short)Marshal.SizeOf(typeof(DEVMODE)),
                dmFields = DM.DM_ORIENTATION | DM.DM_PAPERSIZE,
                dmOrientation = orientation,
                dmPaperSize = paper,
            };
            return PrintUtil.ConvertDevmodeStructToBytes(dm);
        }

        static byte[] PageImage(Color color, ImageFormat format)
        {
            using (Bitmap bitmap = format == null ? new Bitmap(60, 85) : new Bitmap(300, 425))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (MemoryStream encoded = new MemoryStream())
            {
                g.Clear(color);
                bitmap.Save(encoded, format ?? ImageFormat.Png);
                return encoded.ToArray();
            }
        }
    }
}
