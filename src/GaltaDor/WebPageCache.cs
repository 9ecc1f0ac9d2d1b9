/*
 * Holds small shared types for page handling: three string constants naming cache kinds, a
 * page-content subtype that adds a raw HTML field, and two event-argument classes that each wrap
 * one WebPageContent, one for a loaded page and one for a parsed page. The constants are static
 * fields rather than const, so they can be reassigned at run time.
 */
using System;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace GaltaDor
{
    public class WebPageContent_CacheType
    {
        public static string CacheType_Raw = "raw";
        public static string CacheType_Page = "page";
        public static string CacheType_Rss = "rssFeed";
    }

    public class RawWebPageContent : WebPageContent
    {
        public string rawHtml = null;
    }

    public class PageLoadedEventArgs : EventArgs
    {
        private WebPageContent page;

        public PageLoadedEventArgs(WebPageContent page)
        {
            this.page = page;
        }

        public WebPageContent PageContent
        {
            get
            {
                return page;
            }
            set
            {
                page = value;
            }
        }
    }

    public class PageParsedEventArgs : EventArgs
    {
        private WebPageContent page;

        public PageParsedEventArgs(WebPageContent page)
        {
            this.page = page;
        }

        public WebPageContent PageContent
        {
            get
            {
                return page;
            }
            set
            {
                page = value;
            }
        }
    }
}
