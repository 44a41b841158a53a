/*
 * String helpers for ordinal comparison, first-occurrence replacement, masking, bool parsing,
 * line-wrap hints, and launching URIs or programs through the shell.
 */
using System;
using System.Diagnostics;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Both comparisons are ordinal, free of culture; a null argument sorts first, so
        /// "a".CompareNoCase(null) is positive.
        /// </summary>
        public static int CompareNoCase(this string @this, string? that) => String.Compare(@this, that, StringComparison.OrdinalIgnoreCase);

        public static int Compare(this string @this, string? that) => String.Compare(@this, that, StringComparison.Ordinal);

        public static string ReplaceFirst(this string @this, string search, string replace)
        {

            // Only the first match is replaced: "a-b-c" with "-" to "+" gives "a+b-c". An empty
            // search matches at index 0, which prepends the replacement.
            var index = @this.IndexOf(search, StringComparison.Ordinal);
            if (index < 0)
            {
                return @this;
            }
            return @this.Substring(0, index) + replace + @this.Substring(index + search.Length);
        }

        public static string MaskMiddle(this string @this, int lenToKeep, string padding)
        {
            // "1234567890" with lenToKeep 2 and padding "***" gives "12***90"; input shorter than
            // twice lenToKeep comes back unchanged.
            if (@this.Length < (2 * lenToKeep))
            {
                return @this;
            }
            var head = @this.Substring(0, lenToKeep);
            var tail = @this.Substring(@this.Length - lenToKeep);
            return head + padding + tail;

        }

        public static bool? ToBoolen(this string @this)
        {
            // Accepts "true" or "false" in any letter case; any other text gives null.
            return bool.TryParse(@this, out var result) ? result : null;
        }

        public static bool IsFavoriteView(this string? @this)
        {
            return String.Compare(@this, "FavoriteView", StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static string? ReplaceLineBreakingChars(this string? @this)
        {
            // A zero-width space after each dot, hyphen and space gives the text renderer extra
            // points to wrap long names.
            return @this?.Replace(".", ".\u200B")?.Replace("-", "-\u200B")?.Replace(" ", " \u200B");
        }

        public static void OpenUri(this string? @this, bool unescape = true)
        {

            // By default escapes are decoded first, so "%20" becomes a space before the shell
            // opens the target.
            Process.Start(new ProcessStartInfo(unescape ? Uri.UnescapeDataString(@this!) : @this!) { UseShellExecute = true, Verb = "open" });
        }

        public static void LaunchApp(this string @this)
        {
            Process.Start(new ProcessStartInfo(@this) { UseShellExecute = true });
        }
    }
}
