/*
 * Shows a print preview dialog for a document loaded from a saved data file, rearranging the base
 * dialog's toolbar and adding a page setup button when it is built. Initialize must run before the
 * dialog is shown, because the page setup handler and OnClosing both use the document and printer
 * name it stores. Page setup reads the printer settings, shows the driver's settings dialog,
 * applies the result to the document and redraws the preview. On closing, the data file is
 * deleted, and if deletion fails the user is warned with the names of any processes holding the
 * file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;


namespace PrintPreview
{
	/*
	 * Reference:https://stackoverflow.com/questions/34371958/how-to-change-print-preview-icon
	 */
   internal class VMBrownPrintPreviewDlg : PrintPreviewDialog
   {
      #region System command
      [DllImport("user32.dll", EntryPoint = "DestroyIcon", CallingConvention = CallingConvention.StdCall)]
      public static extern bool DestroyIcon(IntPtr handle);
      #endregion System command

      #region Constructor
      /// <summary>
      /// Toolbar changes happen here, so they exist before any document is attached.
      /// </summary>
      public VMBrownPrintPreviewDlg()
      {
         this.MinimizeBox = true;
         this.ClientSize = new Size(800, 800);
         this.PrintPreviewControl.AutoZoom = true;
			this.UseAntiAlias = true;
			this.ShowInTaskbar = true;
         RestructureItems();
      }
      #endregion Constructor

      #region Add Customized button in initialization

      private void RestructureItems()
      {
         // Reads the base dialog's non-public toolStrip1 field by reflection. Mono's dialog has no
         // such field (its buttons sit on a ToolBar): there a strip of this dialog's own, put on that
         // ToolBar after its buttons, takes the Page Setup button, and the ToolBar's first button,
         // Print, on which Mono's own handler only writes "do print here", prints by OnClickPrint.
         FieldInfo toolStripField = typeof(System.Windows.Forms.PrintPreviewDialog)
                                          .GetField("toolStrip1", BindingFlags.NonPublic | BindingFlags.Instance);
         ToolStrip toolStrip = toolStripField != null ? (ToolStrip)toolStripField.GetValue(this) : new ToolStrip();
         foreach (Control toolBar in this.Controls)
         {
            if (toolStripField == null && toolBar is ToolBar)
            {
               int right = 0;
               foreach (Control item in toolBar.Controls)
               {
                  // the bar's buttons end at its last undocked control, the Close button
                  right = item.Dock == DockStyle.None ? Math.Max(right, item.Right) : right;
               }
               toolStrip.Dock = DockStyle.None;
               toolStrip.GripStyle = ToolStripGripStyle.Hidden;
               toolStrip.Location = new Point(right + 4, 0);
               toolBar.Controls.Add(toolStrip);
               // without its tag, Mono's handler passes the button by
               ((ToolBar)toolBar).Buttons[0].Tag = null;
               ((ToolBar)toolBar).ButtonClick += OnClickPrint;
            }
         }

         int close_index = -1;

         for(int i=0;i<toolStrip.Items.Count;i++)
         {
            // Matches the exact text, mnemonic ampersand included; any other text leaves
            // close_index at -1 and the reordering below is skipped.
            if(toolStrip.Items[i].Text == "&Close")
            {
               close_index = i;
            }

            if(toolStrip.Items[i].Text == "1")
            {
               toolStrip.Items[i].ToolTipText = "Preview can only show 1000 pages";
            }
         }

         // Relies on at least two items following Close. Each RemoveAt shifts the next item down
         // to close_index; with [Close(5), A(6), B(7)], A and then B are taken from index 5 and
         // appended as B, A, separator, Close.
         if(close_index != -1)
         {
            //Remove the Close button and add it on the left part of the Toolstrip
            var tmp_close_button = toolStrip.Items[close_index];
            toolStrip.Items.RemoveAt(close_index);

            var tmp_page_counter = toolStrip.Items[close_index];
            tmp_page_counter.Alignment = ToolStripItemAlignment.Left;
            toolStrip.Items.RemoveAt(close_index);

            var tmp_page_label = toolStrip.Items[close_index];
            tmp_page_label.Alignment = ToolStripItemAlignment.Left;
            toolStrip.Items.RemoveAt(close_index);

            toolStrip.Items.Add(tmp_page_label);
            toolStrip.Items.Add(tmp_page_counter);

            //add separator
            var toolStripSeparator = new ToolStripSeparator();
            toolStrip.Items.Add(toolStripSeparator);

            toolStrip.Items.Add(tmp_close_button);
         }

         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VMBrownPrintPreviewDlg));
         var btnPageSetup = new System.Windows.Forms.ToolStripButton();
         btnPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         btnPageSetup.Image = (System.Drawing.Image)(resources.GetObject("btnPageSetup.Image"));
         btnPageSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
         btnPageSetup.Name = "btnPageSetup";
         btnPageSetup.Size = new System.Drawing.Size(23, 23);
         btnPageSetup.Text = "Page Setup";
         btnPageSetup.Click += new System.EventHandler(OnClickPageSetup);
         // Index 1 places the button right after whatever item is first on the toolbar; on a strip
         // of its own it is the only item.
         toolStrip.Items.Insert(Math.Min(1, toolStrip.Items.Count), btnPageSetup);

         // Icon.FromHandle does not own the handle, so a clone is kept and the handle from
         // GetHicon is destroyed afterwards.
         IntPtr iconHandle = ((Bitmap)(resources.GetObject("print_preview_icon"))).GetHicon();
         Icon icon = Icon.FromHandle(iconHandle);
         this.Icon = (Icon)icon.Clone();
         DestroyIcon(iconHandle);
         icon.Dispose();
      }

      private void OnClickPrint(Object sender, ToolBarButtonClickEventArgs e)
      {
         if (e.Button == ((ToolBar)sender).Buttons[0])
         {
            // Mono's preview leaves its preview controller on the document; the printer takes
            // the document's default one
            this.Document.PrintController = new System.Drawing.Printing.StandardPrintController();
            this.Document.Print();
         }
      }

      private void OnClickPageSetup(Object sender, EventArgs e)
      {
         // GetHdevmode returns a global memory handle that the caller must free; it is locked to
         // get the current settings as input for the driver call.
         IntPtr hdevmode = Hdevmode.Get(mPrintDocument.PrinterSettings);
         IntPtr pDevmode = PrintUtil.GlobalLock(hdevmode);
         IntPtr hprinter = IntPtr.Zero;
         IntPtr pNewDevmode;

         Int32 resultStatus = PrintUtil.OpenPrinter(mPrinterName, out hprinter, IntPtr.Zero);
         if (resultStatus == 0)
         {
            PrintUtil.GlobalUnlock(hdevmode);
            PrintUtil.GlobalFree(hdevmode);
            Logger.Error("Failed to open printer " + resultStatus);
            return;
         }

         // Called with no buffers, this returns the size the output settings buffer needs.
         resultStatus = PrintUtil.DocumentProperties(IntPtr.Zero, hprinter, mPrinterName, IntPtr.Zero, IntPtr.Zero, 0);
         if (resultStatus < 0)
         {
            PrintUtil.ClosePrinter(hprinter);
            PrintUtil.GlobalUnlock(hdevmode);
            PrintUtil.GlobalFree(hdevmode);
            Logger.Error("Failed to get devmode size " + resultStatus);
            return;
         }

         pNewDevmode = Marshal.AllocHGlobal(resultStatus);
         // Owned by this window, the driver call fills the new buffer from the locked current
         // settings, using mode value 14.
         resultStatus = PrintUtil.DocumentProperties(this.Handle, hprinter, mPrinterName, pNewDevmode, pDevmode, 14);
         // Only a result of 1 applies the returned settings; any other result keeps the old ones.
         if (resultStatus == 1)
         {
            mPrintDocument.SetDevmodePtr(pNewDevmode);
            Hdevmode.Set(mPrintDocument.PrinterSettings, pNewDevmode);

            // Re-renders the preview pages with the new settings.
            this.PrintPreviewControl.InvalidatePreview();
         }
         else
         {
            Marshal.FreeHGlobal(pNewDevmode);
         }
         // Releases the handle obtained from GetHdevmode on the path that reaches the driver call.
         PrintUtil.GlobalUnlock(hdevmode);
         PrintUtil.GlobalFree(hdevmode);
         hdevmode = IntPtr.Zero;
         PrintUtil.ClosePrinter(hprinter);
      }
      #endregion Add Customized button in initialization

      #region public method
      /// <summary>
      /// Returns false when the document cannot load the file; the title and Document are then left
      /// unset.
      /// </summary>
      public bool Initialize(String printerName, String filename)
      {
         mPrintDocument = new VMBrownPrintDocument();
			mPrinterName = printerName;
         if (!mPrintDocument.Initialize(printerName, filename))
         {
            Logger.Error("Failed to initialize print document");
            return false;
         }

         this.Text = mPrintDocument.PrintDocName + " - Print Preview";
         this.Document = mPrintDocument;
         return true;
      }

      protected override void OnClosing(CancelEventArgs e)
      {
         // Needs Initialize to have run; otherwise mPrintDocument is null here.
         String dataFilePath = mPrintDocument.GetStoredDataFileName();
         if (File.Exists(dataFilePath))
         {
            String errMsg = "";
            if (!DeleteTempFile(dataFilePath, ref errMsg))
            {
               Logger.Error(errMsg);
               MessageBox.Show(errMsg, "Failed to delete file", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
         }
         else
         {
            Logger.Error("To be deleted file " + dataFilePath + " does not exist");
         }
         // The base close runs whether or not deletion worked, so a failure never keeps the dialog
         // open.
         base.OnClosing(e);
      }

      #endregion public method

      #region private helpers

      /// <summary>
      /// Returns true only if File.Delete did not throw; on failure errMsg is rebuilt from scratch.
      /// </summary>
      private bool DeleteTempFile(String filepath, ref String errMsg)
      {
         try
         {
            File.Delete(filepath);
         }
         catch (Exception exc)
         {
            errMsg = "Failed to delete file " + filepath + "\t\n";
            if (exc is IOException)
            {
               errMsg += "file is in using by: ";
               System.Collections.Generic.List<Process> processList;
               try
               {
                  // If the lookup itself fails, the method returns with the message ending after
                  // "file is in using by: ".
                  processList = FileUtil.WhoIsLocking(filepath);
               }
               catch (Exception exc2)
               {
                  Logger.Error("Failed to call WhoIsLocking: " + exc2.ToString());
                  return false;
               }

               foreach (Process process in processList)
               {
                  errMsg += process.ProcessName;
                  errMsg += " ";
               }
            }
            else
            {
               errMsg += " error: ";
               errMsg += exc.ToString();
            }
            errMsg += ",please delete it manually";
            return false;
         }
         return true;
      }

      #endregion private helpers

      #region private variables
      /// <summary>
      /// Created by Initialize and used by page setup and closing.
      /// </summary>
      private VMBrownPrintDocument mPrintDocument;
      private string mFileName;
      /// <summary>
      /// Printer passed to the driver calls in page setup.
      /// </summary>
      private string mPrinterName;
      #endregion private variables

   }
}
