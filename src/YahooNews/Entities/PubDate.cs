using System;

namespace YahooNews.Entities
{
    /// <summary>
    /// Date and offset are both nullable, so either part can be missing independently.
    /// </summary>
    class PubDate // PubDate divided into two parts

    {
        public DateTime? Date { get; set; }
        public int? UTCDiff { get; set; }
    }
}
