/*
 * View model that mirrors one RssFeed's items as a bindable collection of RssFeedItemViewModel
 * entries. It fills the collection when constructed. It refills it on the UI dispatcher whenever
 * the download queue reports a successful download of that same feed. Each reload clears and
 * rebuilds the whole list, with publish times formatted relative to a single "now".
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections.ObjectModel;
using YahooNews;
using System.ServiceModel.Syndication;
using System.Windows;

namespace YahooNews
{
    public class RssFeedItemListViewModel : INotifyPropertyChanged
    {
        private RssFeed rssFeed;
        private ObservableCollection<RssFeedItemViewModel> items = new ObservableCollection<RssFeedItemViewModel>();

        public RssFeedItemListViewModel(RssFeed rssFeed)
        {
            this.rssFeed = rssFeed;
            RssFeedDownloadQueue.Instance.RssTopicDownloadedEvent += new EventHandler<RssFeedDownloadedEventArgs>(RssTopicDownloadQueue_RssTopicDownloadedEvent);
            Load();
        }

        void RssTopicDownloadQueue_RssTopicDownloadedEvent(object sender, RssFeedDownloadedEventArgs e)
        {
            // Feeds are compared by reference, so only events for this exact RssFeed object
            // trigger a reload. Failed downloads leave the current items in place.
            if (e.Topic == this.rssFeed
                && e.Succeeded)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() => {
                    Load();
                });
            }
        }


        public ObservableCollection<RssFeedItemViewModel> Items
        {
            get { return items; }
        }

        private void Load()
        {
            lock (Items)
            {
                Items.Clear();

                // One timestamp for the whole pass keeps every item's relative time consistent
                // with the others.
                var now = DateTime.Now;

                // The feed stays locked while its items are enumerated, so code that changes
                // FeedItems under the same lock can't alter it in the middle of the loop.
                lock (rssFeed)
                {
                    foreach (var rssItem in rssFeed.FeedItems)
                    {
                        Items.Add(new RssFeedItemViewModel
                        {
                            Title = rssItem.Title,
                            Description = rssItem.Description,
                            ImageUrl = rssItem.ImageUrl,
                            PublishTime = YahooNews.PublishTimeHelper.GetString(rssItem.PublishDate.ToLocalTime(), now),
                        });
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
