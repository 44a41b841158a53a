/*
 * Supplies application-wide values: the running WPF Application, a fixed application ID string,
 * and an icon image for the notification area. The icon is decoded from an embedded pack resource,
 * and the frame whose width matches the system small-icon width is picked, with the narrowest
 * frame as the fallback.
 */
using System.Linq;
using Prism.Ioc;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Infra;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
using EvteTo.Elbelix.Client.NativeMethods;
using EvteTo.Elbelix.Client.SdkExtensions;
using EvteTo.Elbelix.Client.UI.Contracts;
using System.IO;
using System.Security.Principal;
using EvteTo.Elbelix.Controls.Notification;

namespace EvteTo.Elbelix.Client.UI
{
   public class ApplicationAccessor : IApplicationAccessor
   {
      /// <summary>
      /// Win32 GetSystemMetrics index for the recommended small-icon width in pixels.
      /// </summary>
      private const int SM_CXSMICON = 49;

      /// <summary>
      /// Gets the Wpf Application instance.
      /// </summary>
      public Application Current
      {
         get { return Application.Current; }
      }

      /// <summary>
      /// Gets the application ID.
      /// </summary>
      public string Id
      {
         get { return "EvteTo.Elbelix.Client"; }
      }

      public ImageSource NotifyIcon
      {
         get
         {
            // The pack URI below can only be resolved once the "pack" scheme is registered, so
            // until then callers receive null and must handle it.
            if (!UriParser.IsKnownScheme("pack"))
            {
               return null;
            }
            BitmapDecoder imageDecoder = BitmapDecoder.Create(
               new Uri("pack://application:,,,/Assets/evteto-view.ico", UriKind.RelativeOrAbsolute),
               BitmapCreateOptions.IgnoreColorProfile, BitmapCacheOption.Default
            );
            int iconSize = WindowsAPI.GetSystemMetrics(SM_CXSMICON);
            // For example, with frames of widths 16, 32 and 48 and a metric of 16, the 16-pixel
            // frame is used. SingleOrDefault throws if two frames share that width.
            BitmapFrame icon = imageDecoder.Frames.SingleOrDefault(f => f.Width == iconSize);
            if (icon == null)
            {
               // No exact match, for instance a metric of 20 against frames of 16, 32 and 48,
               // falls back to the smallest frame, here 16.
               icon = imageDecoder.Frames.OrderBy(f => f.Width).First();
            }
            return icon;
         }
      }
   }
}
