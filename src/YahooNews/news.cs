/*
 * Entity class for one stored news row, mapped through yahooEntities; Setup checks its context
 * column before starting a search.
 */
namespace YahooNews
{
    using System;
    
    public class news
    {
        public string guid { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string link { get; set; }
        public Nullable<System.DateTime> pubDate { get; set; }
        public string source { get; set; }
        public Nullable<int> UTCDiff { get; set;  }
        public string context { get; set; }
        public sbyte processed { get; set; }
        public int numMessages { get; set; }
        public Nullable<sbyte> tracing { get; set; }
        public Nullable<int> tracingStep { get; set; }
    }
}
