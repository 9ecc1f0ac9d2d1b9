/*
 * Keeps a single process-wide list of RssFeed objects, one for each selected RssSource, in
 * source-list order. LoadFromRssSourceList rebuilds it from each source's cache.
 * QueueTopicsToDownloadQueue hands stale feeds to the download queue on a thread-pool thread and
 * updates the timestamps on the same RssFeed objects the pages display.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Syndication;
using System.Threading;

using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace YahooNews
{
    public class RssFeedList
    {
        private static RssFeedList instance = null;

        /// <summary>
        /// Created on first read; the setter can replace the shared instance.
        /// </summary>
        public static RssFeedList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RssFeedList();
                }
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        private List<RssFeed> items = new List<RssFeed>();

        public List<RssFeed> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }

        public void LoadFromRssSourceList()
        {
            // Previous feeds are dropped; unselected sources are skipped.
            Items.Clear();

            foreach (RssSource source in RssSourceList.Instance.Items)
            {
                if (source.IsSelected)
                {
                    RssFeed topic = RssFeed.LoadContentFromCache(source.Url);
                    // A missing or unreadable cache gives a new empty feed, which is eligible for
                    // download at once.
                    if (topic == null)
                    {
                        topic = new RssFeed();
                    }
                    topic.RssSource = source;
                    Items.Add(topic);
                }
            }
        }

        /// <summary>
        /// count caps how many feeds one call queues; since the counter is incremented before the
        /// check, a count of 0 or less never matches and every eligible feed is queued.
        /// </summary>
        public void QueueTopicsToDownloadQueue(int count)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
                {
                    int downloadCount = 0;
                    TimeSpan maxInteval = TimeSpan.FromMinutes(10);

                    foreach (RssFeed topic in Items)
                    {
                        // A feed qualifies only if its last attempt is over 30 seconds old and its
                        // last success over 10 minutes old, e.g. last downloaded 11 minutes ago
                        // and tried 40 seconds ago qualifies, but last downloaded 9 minutes ago
                        // does not.
                        if (topic.LastDownloadTriedTime + TimeSpan.FromSeconds(30) < DateTime.Now)
                        {
                            if (topic.LastDownloadedTime + maxInteval < DateTime.Now)
                            {
                                RssFeedDownloadQueue.Instance.QueueRssTopic(topic);
                                // Marking the attempt right after queuing stops another call
                                // within 30 seconds from queuing the same feed again.
                                topic.LastDownloadTriedTime = DateTime.Now;

                                downloadCount++;
                                if (downloadCount == count)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }));
        }
    }
}
