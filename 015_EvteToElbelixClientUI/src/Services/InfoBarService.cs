/*
 * Shows info bars at the top center of a window handle and remembers which handles the user
 * dismissed. Clicking and dismissing both close the bar, but only dismissing is recorded, which
 * callers can query through GetDismissed.
 */
using ModernWpf;
using ModernWpf.Controls;
using ModernWpf.Controls.Primitives;
using ModernWpf.Media.Animation;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Views;

namespace EvteTo.Elbelix.Client.UI.Services
{
    public class InfoBarService : IInfoBarService
    {
        /// <summary>
        /// Keyed by owner window handle; created on the first dismiss, so null means nothing has
        /// been dismissed.
        /// </summary>
        private Dictionary<IntPtr, bool> dismissMap;

        private void InfoBarClicked(object sender, EventArgs e)
        {
            if (sender is not InfoBar infoBar)
            {
                return;
            }
            infoBar?.Close();
        }

        private void InfoBarDismissClicked(object sender, EventArgs e)
        {
            if (sender is not InfoBar infoBar)
            {
                return;
            }
            infoBar?.Close();
            dismissMap ??= new();
            // Records the bar's owner handle so that GetDismissed returns true for it from then
            // on.
            dismissMap.Add(infoBar.OwnerWnd, true);
        }

        public bool GetDismissed(IntPtr hwnd)
        {
            // A null map or an unknown handle both give false.
            return dismissMap != null && dismissMap.ContainsKey(hwnd) && dismissMap[hwnd];
        }

        public void Show(IntPtr hwnd, string content)
        {
            InfoBar.Show(hwnd, content,
                new InfoBarOptions()
                {
                    Location = InfoBarLocation.OwnerTopCenter,
                    Click = InfoBarClicked,
                    DismissClick = InfoBarDismissClicked
                }
             );
        }
    }
}
