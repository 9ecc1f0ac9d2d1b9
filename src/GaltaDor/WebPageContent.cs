/*
 * Base cached result, holding its timestamp and cache-type marker string.
 */
using System;

namespace GaltaDor
{
    // WebPage content
    public class WebPageContent
    {
        public DateTime TimeStamp;
        public string CacheType;
    }
}
