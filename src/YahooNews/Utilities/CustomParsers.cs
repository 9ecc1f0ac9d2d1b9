/*
 * Turns two publication-date text formats into a PubDate, holding the parsed date plus a
 * separately parsed UTC offset, using en-US day and month names.
 */
using System;
using System.Globalization;
using YahooNews.Entities;

namespace YahooNews.Utilities
{
    class CustomParsers
    {
        /// <summary>
        /// Parses common PubDate to datetime
        /// </summary>
        /// <param name="pubDateString"></param>
        /// <returns>Datetime pubDate</returns>
        public static PubDate PubDateParse(string pubDateString)
        {
            CultureInfo culture = new CultureInfo("en-US");

            // Everything after the last space is read as the offset. The leading space and a sign
            // are accepted, so "+0100" gives 100, while an unparsable tail leaves 0. A string with
            // no space makes Substring throw.
            int index = pubDateString.LastIndexOf(" ");

            string utcDiffString = pubDateString.Substring(index);

            int utcOffset = 0;
            int.TryParse(utcDiffString, out utcOffset);

            pubDateString = pubDateString.Substring(0, index);

            // Same pattern
            DateTime date = DateTime.ParseExact(pubDateString, "ddd, dd MMM yyyy HH':'mm':'ss", culture);

            return new PubDate() { Date = date, UTCDiff = utcOffset };
        }

        /// <summary>
        /// Parses web pubDate to datetime
        /// </summary>
        /// <param name="pubDateString"></param>
        /// <returns>Datetime pubDate</returns>
        public static PubDate InWebDateParse(string pubDateString)
        {
            CultureInfo culture = new CultureInfo("en-US");

            int index = pubDateString.LastIndexOf(".");

            // Exactly three characters after the last period are read as the offset, so a string
            // with fewer left makes Substring throw.
            string utcDiffString = pubDateString.Substring(index + 1, 3);

            int utcOffset = 0;
            int.TryParse(utcDiffString, out utcOffset);

            pubDateString = pubDateString.Substring(0, index);

            // Same pattern
            DateTime date = DateTime.Parse(pubDateString, culture);
            
            return new PubDate() { Date = date, UTCDiff = utcOffset };
        }
    }
}
