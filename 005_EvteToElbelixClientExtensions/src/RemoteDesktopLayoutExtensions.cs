/*
 * Parses text into desktop layouts and monitor index lists. ValueToDesktopLayout recognizes the
 * fixed layout names or a width-by-height size, and IsValidDesktopLayout only checks that this
 * parse succeeds. ValueToMonitorIndexes turns a 1-based comma list into 0-based indexes and gives
 * null for the whole list if any entry is bad.
 */
using System;
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class RemoteDesktopLayoutExtensions
    {
        /// <summary>
        /// Accepts the four named layouts, ignoring case, or a size like "1280x720". The custom
        /// size is set only for Windowed and is null otherwise.
        /// </summary>
        public static DesktopLayout? ValueToDesktopLayout(
            this string value,
            out int? customWidth,
            out int? customHeight)
        {
            // Both outputs are reset first, so every return path, including the null ones, leaves
            // them null unless a custom size parses.
            customWidth = null;
            customHeight = null;
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            switch (value.ToUpper())
            {
                case "WINDOWLARGE":
                    return DesktopLayout.WindowLarge;

                case "WINDOWSMALL":
                    return DesktopLayout.WindowSmall;

                case "FULLSCREEN":
                    return DesktopLayout.Fullscreen;

                case "MULTIMONITOR":
                    return DesktopLayout.MultiMonitor;

                // Naming Windowed leaves the custom size null; only the numeric form sets it.
                case "WINDOWED":
                    return DesktopLayout.Windowed;

                default:
                    // Splitting after upper-casing treats "1280x720" and "1280X720" alike; "1x2x3"
                    // yields three parts and ends in null.
                    var customizedSize = value.ToUpper().Split("X");
                    if (customizedSize.Length == 2)
                    {
                        // These styles allow surrounding spaces, a sign and group separators, so "
                        // 1,280 x 720" gives 1280 by 720 where the comma groups thousands. Zero
                        // and negative values are rejected by the checks that follow.
                        var numberStyle = System.Globalization.NumberStyles.AllowLeadingWhite
                                          | System.Globalization.NumberStyles.AllowTrailingWhite
                                          | System.Globalization.NumberStyles.AllowLeadingSign
                                          | System.Globalization.NumberStyles.AllowThousands;
                        // The current culture decides which group separator is accepted.
                        var culture = System.Globalization.CultureInfo.CurrentCulture;
                        if (int.TryParse(customizedSize[0], numberStyle, culture, out var width) && width > 0
                            && int.TryParse(customizedSize[1], numberStyle, culture, out var height) && height > 0)
                        {
                            customWidth = width;
                            customHeight = height;
                            return DesktopLayout.Windowed;
                        }
                    }
                    // Falls through to the null return when the size text is malformed.
                    break;
            }
            return null;
        }

        public static bool IsValidDesktopLayout(this string value)
        {
            return value.ValueToDesktopLayout(out var customWidth, out var customHeight) != null;
        }

        public static IList<int>? ValueToMonitorIndexes(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            IList<int> monitorIndexes = new List<int>();

            // Any double quote splits the text into more than one part, so quoted input is
            // rejected with null.
            string[] commaSeparatedMonitorIndexes = value.Split("\"");

            if (commaSeparatedMonitorIndexes.Length != 1)
            {
                return null;
            }

            string[] monitors = commaSeparatedMonitorIndexes[0].Split(",");

            foreach (var index in monitors)
            {
                // Entries are 1-based: "1,3" gives [0, 2], while "0,1", "1,,2" or a trailing comma
                // make the whole result null.
                if (int.TryParse(index, out var monitorIndex) && monitorIndex > 0)
                {
                    monitorIndexes.Add(monitorIndex - 1);
                }
                else
                {
                    return null;
                }
            }

            return monitorIndexes;
        }
    }
}
