/*
 * Formats a TimeSpan as localized day, hour, minute and second parts joined by spaces, skipping
 * every part that is zero. For 1 day and 5 minutes only the day and minute formats appear.
 * Milliseconds are dropped, and a negative or sub-second span gives an empty string because no
 * part is above zero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Localization;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class TimeSpanExtensions
    {
        public static string ToLocalizedString(
            this TimeSpan timeSpan,
            IStringLocalizer localizer)
        {
            var components = new List<string>();
            if (timeSpan.Days > 0)
            {
                components.Add(string.Format(
                    localizer["Days.Format"],
                    timeSpan.Days));
            }

            if (timeSpan.Hours > 0)
            {
                components.Add(string.Format(
                    localizer["Hours.Format"],
                    timeSpan.Hours));
            }

            if (timeSpan.Minutes > 0)
            {
                components.Add(string.Format(
                    localizer["Minutes.Format"],
                    timeSpan.Minutes));
            }

            if (timeSpan.Seconds > 0)
            {
                components.Add(string.Format(
                    localizer["Seconds.Format"],
                    timeSpan.Seconds));
            }

            return string.Join(" ", components);
        }
    }
}
