/*
 * Downloads RSS feeds in the background through one shared queue. QueueRssTopic adds a downloader
 * and signals a wait handle; a thread-pool worker started by the private constructor wakes up,
 * starts each downloader that is still NotStarted and subscribes to its completion. Each download
 * is an asynchronous web request whose response is parsed into the feed's SyndicationFeed. On
 * completion the queue stamps and caches the feed if it succeeded, removes the downloader, raises
 * its own per-feed event, and raises a queue-empty event once the list is empty.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Syndication;
using System.Net;
using System.Xml;
using System.Threading;

namespace YahooNews
{
    /// <summary>
    /// Carries the feed a download was for and whether it succeeded; each downloader raises this
    /// type, and the queue raises it again.
    /// </summary>
    public class RssFeedDownloadedEventArgs : EventArgs
    {
        private bool succeeded;
        private RssFeed topic;
        
        public RssFeedDownloadedEventArgs(RssFeed topic, bool succeeded)
        {
	        this.topic = topic;
            this.succeeded = succeeded;
        }
        
        public RssFeed Topic
        {
            get
            {
                return topic;
            }
            set
            {
                topic = value;
            }
        }
        
        public bool Succeeded
        {
            get
            {
                return succeeded;
            }
            set
            {
                succeeded = value;
            }
        }
    
    }



    public class RssFeedDownloadQueue
    {
        public event EventHandler<RssFeedDownloadedEventArgs> RssTopicDownloadedEvent;
        public event EventHandler QueueEmptyedEvent;
        public bool IsExiting = false;

        /// <summary>
        /// Created when the type is first used, which also starts the worker thread in the
        /// constructor.
        /// </summary>
        private static RssFeedDownloadQueue instance = new RssFeedDownloadQueue();

        public static RssFeedDownloadQueue Instance
        {
            get
            {
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        /// <summary>
        /// Auto-reset, so several QueueRssTopic calls made before the worker wakes collapse into
        /// one wake-up; that is enough because each wake scans the whole list, so three feeds
        /// queued together all start on a single pass.
        /// </summary>
        private AutoResetEvent checkQueueEvent = new AutoResetEvent(false);

        private List<RssTopicDownloader> queue = new List<RssTopicDownloader>();

        private RssFeedDownloadQueue()
        {
            ThreadPool.QueueUserWorkItem(
                o =>
                {
                    try
                    {
                        // An exception that escapes the loop is caught below, and the worker
                        // thread then returns.
                        while (true)
                        {
                            if (checkQueueEvent.WaitOne() == true)
                            {
                                // The lock is held while downloads start, so QueueRssTopic waits
                                // on it; a downloader that fails at once re-enters the lock on the
                                // same thread, which Monitor allows, and leaves the queue, so a
                                // copy of it is walked.
                                lock (queue)
                                {
                                    foreach (RssTopicDownloader downloader in queue.ToArray())
                                    {
                                        // Started and Done entries stay in place; a downloader
                                        // leaves the list only through its completion handler.
                                        if (downloader.Status == RssTopicDownloader.DownloadStatus.NotStarted)
                                        {
                                            downloader.RssTopicDownloadedEvent +=
                                                new EventHandler<RssFeedDownloadedEventArgs>(
                                                    downloader_RssTopicDownloadedEvent);

                                            downloader.StartDownload();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            );
        }
        /// <summary>
        /// A feed already in the list gets a second downloader; the signal is set after the lock is
        /// released, so the worker can take the lock at once.
        /// </summary>
        public void QueueRssTopic(RssFeed topic)
        {
            lock (queue)
            {
                queue.Add(new RssTopicDownloader(topic));
            }
            checkQueueEvent.Set();
        }

        /// <summary>
        /// Runs on the thread that finished the download: the request callback's thread, or the
        /// worker itself when a start fails.
        /// </summary>
        void downloader_RssTopicDownloadedEvent(object sender, RssFeedDownloadedEventArgs e)
        {
            if (e.Succeeded)
            {
                // Stamped before the events fire, so subscribers reading LastDownloadedTime
                // already see the new time.
                e.Topic.LastDownloadedTime = System.DateTime.Now;
            }

            bool emptyQueue = false;
            lock (queue)
            {
                // Matches by reference and removes only the first match, so a feed queued twice
                // needs two completions to leave the list.
                for (int i = 0; i < queue.Count; ++i)
                {
                    RssTopicDownloader downloader = queue[i];

                    if (downloader.RssTopic == e.Topic)
                    {
                        queue.RemoveAt(i);
                        break;
                    }
                }
                if (queue.Count == 0)
                {
                    emptyQueue = true;
                }
            }
            // Raised outside the lock, so handlers can queue more feeds without blocking on it.
            FireRssTopicDownloadedEvent(e.Topic, e.Succeeded);
            if (e.Succeeded)
            {
                e.Topic.SaveToCache();
            }

            if (emptyQueue == true)
            {
                FireQueueEmptyedEvent();
            }
        }
        void FireRssTopicDownloadedEvent(RssFeed topic, bool succeeded)
        {
            // Copied to a local so that an unsubscribe on another thread between the null check
            // and the call cannot leave a null delegate.
            EventHandler<RssFeedDownloadedEventArgs> handler = RssTopicDownloadedEvent;

            if (null != handler)
            {
                handler(this, new RssFeedDownloadedEventArgs(topic, succeeded));
            }
        }

        void FireQueueEmptyedEvent()
        {
            EventHandler handler = QueueEmptyedEvent;

            if (null != handler)
            {
                // Passes null rather than EventArgs.Empty, so handlers must not dereference the
                // arguments.
                handler(this, null);
            }
        }
    }

    /// <summary>
    /// Downloads one feed once; Status moves from NotStarted to Started to Done and never back.
    /// </summary>
    public class RssTopicDownloader
    {
        private RssFeed rssTopic;
        public RssFeed RssTopic
        {
            get
            {
                return rssTopic;
            }
            private set
            {
                rssTopic = value;
            }
        }

        /// <summary>
        /// Read by the queue's worker to decide which downloaders to start.
        /// </summary>
        public DownloadStatus Status = DownloadStatus.NotStarted;

        public RssTopicDownloader(RssFeed topic)
        {
            rssTopic = topic;
        }
        public void StartDownload()
        {
            // The check makes any later call a no-op, so a downloader runs at most once however
            // often the worker scans it.
            if (Status == DownloadStatus.NotStarted)
            {
                Status = DownloadStatus.Started;
                try
                {
                    WebRequest webReq = WebRequest.Create(rssTopic.RssSource.Url);
                    webReq.BeginGetResponse(new AsyncCallback(ResponseCallback), webReq);
                }
                catch (Exception)
                {
                    // A request that cannot be created or begun, for example because of a
                    // malformed Url, reports failure synchronously on the calling thread.
                    Status = DownloadStatus.Done;
                    FireRssTopicDownloadedEvent(rssTopic, false);
                }
            }
        }

        /// <summary>
        /// A failed request and a response that does not parse as a feed both end in Done with a
        /// failure report; Feed is replaced only when parsing succeeds.
        /// </summary>
        void ResponseCallback(IAsyncResult result)
        {
            HttpWebRequest request = (HttpWebRequest)result.AsyncState;
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(result))
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (var reader = XmlReader.Create(response.GetResponseStream()))
                        {
                            rssTopic.Feed = SyndicationFeed.Load(reader);
                        }
                    }
                }

                Status = DownloadStatus.Done;
                FireRssTopicDownloadedEvent(rssTopic, true);
            }
            catch (Exception)
            {
                Status = DownloadStatus.Done;
                FireRssTopicDownloadedEvent(rssTopic, false);
            }
        }

        public enum DownloadStatus
        {
            NotStarted,
            Started,
            Done
        }
        public event EventHandler<RssFeedDownloadedEventArgs> RssTopicDownloadedEvent;

        void FireRssTopicDownloadedEvent(RssFeed topic, bool succeeded)
        {
            EventHandler<RssFeedDownloadedEventArgs> handler = RssTopicDownloadedEvent;

            if (null != handler)
            {
                handler(this, new RssFeedDownloadedEventArgs(topic, succeeded));
            }
        }
    }
}
