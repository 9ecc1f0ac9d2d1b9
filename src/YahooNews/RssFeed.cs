/*
 * Holds one RSS source's downloaded feed, a flattened list of items built from it, and two
 * download timestamps, and caches itself in isolated storage through XmlSerializer. Assigning a
 * new SyndicationFeed to Feed rebuilds FeedItems: each item's title is cut at its first newline
 * and its first link is taken. Its HTML summary is then parsed with HtmlAgilityPack to pick a
 * description, link and image URL, and the list is sorted newest first and swapped in under a lock
 * on this object. RssSource and Feed are excluded from XML, so only FeedItems and the timestamps
 * survive a cache round trip, and the caller must assign RssSource after loading. The cache file
 * starts with two text lines ahead of the XML, which the loader skips.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel.Syndication;

using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.IO;

using HtmlAgilityPack;

namespace YahooNews
{
    [XmlInclude(typeof(DateTime)), XmlInclude(typeof(RssFeedItem))]
    public class RssFeed
    {
        [XmlIgnore]
        public RssSource RssSource { get; set; }

        [XmlIgnore]
        private SyndicationFeed feed = null;

        [XmlIgnore]
        public SyndicationFeed Feed
        {
            get
            {
                return feed;
            }
            set
            {
                // Assigning the same reference does nothing; assigning null clears the feed but
                // leaves FeedItems as they were.
                if (value != feed)
                {
                    feed = value;

                    if (feed != null)
                    {
                        List<RssFeedItem> feedItems = new List<RssFeedItem>();
                        foreach (SyndicationItem item in feed.Items)
                        {
                            RssFeedItem articleItem = new RssFeedItem();

                            // Only a newline after index 0 cuts the title, e.g. "Headline\nsource"
                            // becomes "Headline"; a title with no newline, or one at index 0, is
                            // kept whole and only trimmed.
                            int start = item.Title.Text.IndexOf('\n');
                            if(start > 0)
                            {
                                articleItem.Title = item.Title.Text.Substring(0, start).Trim(); 
                            }
                            else
                            {
                                articleItem.Title = item.Title.Text.Trim();
                            }

                            // Stored in UTC; the sort below compares these values.
                            articleItem.PublishDate = item.PublishDate.UtcDateTime;

                            if (item.Links.Count > 0)
                            {
                                SyndicationLink link = item.Links[0];
                                // This is only a default: an href found in the summary below
                                // overwrites it.
                                articleItem.Link = link.GetAbsoluteUri().OriginalString;
                            }

                            HtmlDocument htmlDoc = new HtmlDocument();
                            // A missing summary is parsed as an empty document, so the item keeps
                            // a null Description and ImageUrl.
                            htmlDoc.LoadHtml(item.Summary != null ? item.Summary.Text : "");

                            // Nodes are visited in document order and each match overwrites the
                            // previous one, so the last text node gives Description, the last
                            // anchor with an href gives Link and the last img with a src gives
                            // ImageUrl.
                            foreach (HtmlNode node in htmlDoc.DocumentNode.Descendants())
                            {
                                if(node.Name == "#text")
                                {
                                    articleItem.Description = HtmlEntity.DeEntitize(node.InnerText).Trim();
                                }
                                else if (node.Name == "a")
                                {
                                    foreach (HtmlAttribute attr in node.Attributes)
                                    {
                                        if (attr.Name == "href")
                                        {
                                            articleItem.Link = attr.Value;
                                            break;
                                        }
                                    }
                                }
                                else if (node.Name == "img")
                                {
                                    foreach (HtmlAttribute attr in node.Attributes)
                                    {
                                        if (attr.Name == "src")
                                        {
                                            // Drops the query string, e.g. "a.jpg?w=100" becomes
                                            // "a.jpg".
                                            int n = attr.Value.IndexOf('?');
                                            if (n == -1)
                                            {
                                                articleItem.ImageUrl = attr.Value;
                                            }
                                            else
                                            {
                                                articleItem.ImageUrl =attr.Value.Substring(0, n);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }

                            feedItems.Add(articleItem);
                        }

                        // The comparer orders by PublishDate descending, so the newest article
                        // comes first.
                        feedItems.Sort(new RssFeedItem.RssFeedItemCompare());

                        // The list is replaced rather than changed in place, so code still holding
                        // the old list keeps a complete one.
                        lock (this)
                        {
                            this.FeedItems = feedItems;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A public field, so XmlSerializer writes it; it starts empty, so a new feed shows no
        /// items until a feed is assigned or loaded.
        /// </summary>
        public List<RssFeedItem> FeedItems = new List<RssFeedItem>();
        
        /// <summary>
        /// Both are DateTime.MinValue on a new instance, which RssFeedList's scheduling treats as
        /// long past, so a never-downloaded feed is queued at once.
        /// </summary>
        public DateTime LastDownloadTriedTime { get; set; }
        public DateTime LastDownloadedTime { get; set; }

        #region cache
        /// <summary>
        /// Returns null when no cache file exists; any error while reading or deserializing is
        /// swallowed and also gives null.
        /// </summary>
        public static RssFeed LoadContentFromCache(string link)
        {
            RssFeed entry = null;

            string cachePath = GaltaDor.WebPage.GetWebLocalCachePathFromLink(link);
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (store.FileExists(cachePath))
                    {
                        using (var file = store.OpenFile(cachePath, FileMode.Open))
                        {
                            using (StreamReader streamReader = new StreamReader(file))
                            {
                                // Discards the download time and cache type lines that SaveToCache
                                // writes before the XML.
                                streamReader.ReadLine();
                                streamReader.ReadLine();

                                XmlSerializer deserializer = new XmlSerializer(typeof(RssFeed));
                                entry = deserializer.Deserialize(streamReader) as RssFeed;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return entry;
        }

        public void SaveToCache()
        {
            // Requires RssSource to be set; it keys the cache by the source Url, the same link
            // that LoadContentFromCache is given.
            string cachePath = GaltaDor.WebPage.GetWebLocalCachePathFromLink(this.RssSource.Url);

            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // Makes sure the "cache" directory exists before the file is created.
                    if (!store.DirectoryExists("cache"))
                    {
                        store.CreateDirectory("cache");
                    }

                    using (var file = store.CreateFile(cachePath))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(file))
                        {
                            // Header lines come first, one value per line, ahead of the XML body.
                            streamWriter.WriteLine(this.LastDownloadedTime);
                            streamWriter.WriteLine(GaltaDor.WebPageContent_CacheType.CacheType_Rss);

                            XmlSerializer serializer = new XmlSerializer(typeof(RssFeed));
                            serializer.Serialize(streamWriter, this);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
    }
}
