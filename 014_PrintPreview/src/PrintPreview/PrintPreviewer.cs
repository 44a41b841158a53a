/*
 * Lists the zoom choices for a print preview, from actual size through fitted views to a custom
 * value.
 */
using System.Drawing.Imaging;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using PrintRedir;

namespace PrintPreview
{
   enum ZoomMode
   {
      ActualSize,
      FullPage,
      PageWidth,
      TwoPages,
      Custom
   }
}
