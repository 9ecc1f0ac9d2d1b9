/*
 * Turns a publish time, measured against a given current time, into a label. Recent items read
 * like "Today, <date>, 3 hours ago", and older ones show a date and clock time.
 */
using System;

namespace YahooNews
{
    /// <summary>
    ///PublishTimeHelper
    /// </summary>
    public class PublishTimeHelper
    {
        public static string GetString(DateTime publishTime, DateTime now)
        {
            var timespan = now - publishTime;
            // Days counts whole elapsed days, so anything under 24 hours lands here even across
            // midnight, and Today/Yesterday compares only the day of month. For example, 23:00 to
            // 01:30 the next day gives Days 0 and Hours 2, so the label is "Yesterday, <date>, 2
            // hours ago".
            if (timespan.Days == 0)
            {
                string today = now.Day == publishTime.Day ? "Today, " : "Yesterday, ";
                // Larger units are checked first and each count is truncated, so 1h59m reports "1
                // hour ago".
                if (timespan.Hours > 1)
                {
                    return today + publishTime.ToShortDateString() + ", " + timespan.Hours + " hours ago";
                }
                else if (timespan.Hours == 1)
                {
                    return today + publishTime.ToShortDateString() + ", " + timespan.Hours + " hour ago";
                }
                else if (timespan.Minutes > 1)
                {
                    return today + publishTime.ToShortDateString() + ", " + timespan.Minutes + " minutes ago";
                }
                else if (timespan.Minutes == 1)
                {
                    return today + publishTime.ToShortDateString() + ", " + timespan.Minutes + " minute ago";
                }
                else if (timespan.Seconds > 1)
                {
                    return today + publishTime.ToShortDateString() + ", " + timespan.Seconds + " seconds ago";
                }
                else if (timespan.Seconds == 1)
                {
                    return today + publishTime.ToShortDateString() + ", " + timespan.Seconds + " second ago";
                }
                else
                {
                    // Reached when less than a second has elapsed or when the span is negative,
                    // that is, the publish time is after now. It then shows the clock time
                    // instead.
                    return today + publishTime.ToShortDateString() + ", " + publishTime.ToShortTimeString();
                }
            }
            else if (timespan.Days == 1)
            {
                // A Days value of 1 covers 24 to 48 hours. The Yesterday prefix is added only if
                // the calendar dates are exactly one apart, so 22:00 Monday to 01:00 Wednesday (27
                // hours) gets no prefix.
                if (now.Date == publishTime.Date.AddDays(1))
                {
                    return "Yesterday, " + publishTime.ToShortDateString() + ", " + publishTime.ToShortTimeString();
                }
                else
                {
                    return publishTime.ToShortDateString() + ", " + publishTime.ToShortTimeString();
                }
            }
            else
            {
                // Two or more days shows the DayOfWeek enum name, which is always the English
                // name, followed by the date and time.
                return publishTime.DayOfWeek.ToString() + ", " + publishTime.ToShortDateString() + ", " + publishTime.ToShortTimeString();
            }
        }
    }
}
