/*
 * Home panorama page: four headline image tiles filled from the first feeds, a list of subscribed
 * sources, and a background image cached in isolated storage and refreshed from the web. On Loaded
 * it waits for any save that App reports as pending, rebuilds the source view model from
 * RssFeedList, draws the tiles from cached feeds and queues one feed download. Each downloaded
 * feed redraws its own tiles on the UI thread, and each time the queue reports empty, one more
 * eligible feed is queued, so feeds refresh one at a time. The background is dimmed, swapped in
 * sb_Completed, then brightened after each new download. Taps store the chosen feed or article on
 * App before navigating.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using System.Collections.Generic;
using System.Windows.Resources;
using System.Windows.Navigation;
using System.Threading;
using System.Windows.Media;
using System.IO.IsolatedStorage;
using System.IO;
using System.Windows.Media.Animation;
using GaltaDor;
using Microsoft.Advertising.Mobile.UI;

namespace YahooNews.Views
{
    public partial class MainPage : GaltaDor.PhoneApplicationPageWithAdControl
    {
        /// <summary>
        /// The shared App object carries the selected feed and article to the pages navigated to.
        /// </summary>
        private App app = Application.Current as App;
        /// <summary>
        /// File name in isolated storage for the background; the same name is the download target.
        /// </summary>
        private string backgroundImagePath = "bing_background.jpg";

        public MainPage()
        {
            InitializeComponent();

            this.Loaded += MainPage_Loaded;
            // These are singleton events; the download handler posts its UI work through the
            // Dispatcher before touching controls.
            RssFeedDownloadQueue.Instance.RssTopicDownloadedEvent += new EventHandler<RssFeedDownloadedEventArgs>(RssTopicDownloadQueue_RssTopicDownloadedEvent);
            RssFeedDownloadQueue.Instance.QueueEmptyedEvent += new EventHandler(RssTopicDownloadQueue_QueueEmptyedEvent);

            (Panorama.Items[1] as PanoramaItem).Visibility = Visibility.Collapsed;
            (Panorama.Items[2] as PanoramaItem).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Until the initial source selection is done, the page sends the user to the setup page
        /// and skips the base call.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (!UserSettings.Instance.DoneInitialRssListSettings)
            {
                this.NavigationService.Navigate(new Uri("/InitialRssSourceList.xaml", UriKind.Relative));
            }
            else
            {
                base.OnNavigatedTo(e);
            }
        }

        /// <summary>
        /// Stops the reload below from running again each time the page is loaded; cleared after a
        /// pending save.
        /// </summary>
        private bool isLoaded = false;

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            (Panorama.Items[1] as PanoramaItem).Visibility = Visibility.Visible;
            (Panorama.Items[2] as PanoramaItem).Visibility = Visibility.Visible;

            // When App flags a save, a 1 ms wait is tried first and then an unbounded one,
            // blocking the UI thread until the save signals; isLoaded is then cleared so the block
            // below rebuilds from the saved list.
            if (app.RssFeedListSaveEventValid)
            {
                if (app.RssFeedListSaveEvent.WaitOne(1) == false)
                {
                    app.RssFeedListSaveEvent.WaitOne();
                }
                app.RssFeedListSaveEventValid = false;
                isLoaded = false;
            }

            if (!isLoaded)
            {
                // The view model and the headline tiles both read RssFeedList.Instance.Items as
                // they stand now.
                RssSourceListViewModel.Instance.Load(RssFeedList.Instance);

                this.MainListBox.DataContext = RssSourceListViewModel.Instance;

                // null draws tiles for each of the first four feeds from the items they already
                // hold.
                DisplayHeadlines(null);
                // Only one feed is queued here; further ones follow through QueueEmptyedEvent.
                RssFeedList.Instance.QueueTopicsToDownloadQueue(1);

                LoadBackgroundImage();

                isLoaded = true;
            }

            // The ad is placed on every Loaded, even when nothing is reloaded.
            PlaceAdControl(AdControlHelper.Instance.GetAdControl(480, 80));
        }

        private void LoadBackgroundImage()
        {
            // Set only when no background file exists; an unreadable file leaves it false, so then
            // only the 12-hour age check triggers a download.
            bool mustDownload = false;
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (store.FileExists(this.backgroundImagePath))
                {
                    try
                    {
                        using (var file = store.OpenFile(this.backgroundImagePath, FileMode.Open))
                        {
                            BitmapImage image = new BitmapImage();
                            image.SetSource(file);

                            var brush = new ImageBrush() { ImageSource = image };
                            this.Panorama.Background = brush;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                else
                {
                    // The packaged default is shown until a downloaded image replaces it.
                    BitmapImage image = new BitmapImage(new Uri("/icons/default_bing_background.jpg", UriKind.Relative));

                    var brush = new ImageBrush() { ImageSource = image };
                    this.Panorama.Background = brush;

                    mustDownload = true;
                }
            }

            {
                var sb = new Storyboard();
                // With false the opacity goes from 0.2 up to 0.75 over one second.
                this.FadeInOut(this.Panorama.Background, sb, false);
            }

            // Downloads when no file exists or the stored image date is over 12 hours old, e.g. an
            // image stored 13 hours ago qualifies.
            if (mustDownload || UserSettings.Instance.BingImageFileDate + new TimeSpan(12, 0, 0) < DateTime.Now)
            {
                ThreadPool.QueueUserWorkItem((o) =>
                    {
                        // Runs on a thread-pool thread; a null result means nothing is downloaded.
                        string bingFile = BingPhotoHelper.GetBingImageFile();

                        if (bingFile != null)
                        {
                            // Downloads only when the returned value differs from the stored
                            // BingImageFilePath, or when no local file exists.
                            if (UserSettings.Instance.BingImageFilePath != bingFile || mustDownload)
                            {
                                ImageDownloader imageDownloader = new ImageDownloader();

                                imageDownloader.ImageDownloadedEvent += new EventHandler<ImageDownloader.ImageDownloadedEventArgs>(this.Background_ImageDownloadedEvent);
                                // Writes to backgroundImagePath; Background_ImageDownloadedEvent
                                // runs when it finishes.
                                imageDownloader.StartDownload(BingPhotoHelper.GetBingImageFile(), this.backgroundImagePath);

                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Animates the target's Opacity over one second on the caller's storyboard, so the caller
        /// can attach Completed first: true goes from 0.75 to 0.2, false from 0.2 to 0.75; a null
        /// target does nothing.
        /// </summary>
        private void FadeInOut(DependencyObject target, Storyboard sb, bool isFadeIn)
        {
            if (target == null)
            {
                return;
            }

            Duration duration = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation da = new DoubleAnimation();
            da.Duration = duration;
            if (isFadeIn)
            {
                da.From = 0.75;
                da.To = 0.2;
            }
            else
            {
                da.From = 0.2;
                da.To = 0.75;
            }

            sb.Duration = duration;
            sb.Children.Add(da);
            Storyboard.SetTarget(da, target);
            Storyboard.SetTargetProperty(da, new PropertyPath("Opacity"));

            sb.Begin();
        }

        /// <summary>
        /// Runs after the dimming started by a download: it loads the new file into a fresh brush
        /// and brightens that brush from 0.2; a read error keeps the old brush.
        /// </summary>
        private void sb_Completed(object sender, EventArgs e)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {                
                if (store.FileExists(this.backgroundImagePath))
                {
                    try
                    {
                        using (var file = store.OpenFile(this.backgroundImagePath, FileMode.Open))
                        {
                            BitmapImage image = new BitmapImage();
                            image.SetSource(file);

                            var brush = new ImageBrush() { ImageSource = image };
                            this.Panorama.Background = brush;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

            {
                var sb = new Storyboard();
                this.FadeInOut(this.Panorama.Background, sb, false);
            }
        }

        /// <summary>
        /// The new date restarts the 12-hour window; the animation is posted to the UI dispatcher,
        /// and its Completed handler swaps in the new image.
        /// </summary>
        private void Background_ImageDownloadedEvent(object sender, ImageDownloader.ImageDownloadedEventArgs e)
        {
            UserSettings.Instance.BingImageFilePath = e.ImagePath;
            UserSettings.Instance.BingImageFileDate = DateTime.Now;

            System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    var sb = new Storyboard();
                    sb.Completed += new EventHandler(sb_Completed);
                    this.FadeInOut(this.Panorama.Background, sb, true);
                });
        }

        /// <summary>
        /// Needs HeadlinesGrid's visual children to be the tiles in order; a child of any other
        /// type gives null.
        /// </summary>
        private PushDownEffectImageGrid GetHeadlineImageGrid(int index)
        {
            return VisualTreeHelper.GetChild(this.HeadlinesGrid, index) as PushDownEffectImageGrid;
        }

        /// <summary>
        /// Fills headlineCount tiles from headlineBeginIndex on with the feed's items that have an
        /// ImageUrl, in list order and skipping the rest; it stops when the tiles are full or items
        /// run out, leaving unfilled tiles as they were. E.g. begin 1, count 1, items [no image,
        /// image] puts the second item on tile 1.
        /// </summary>
        private void DisplayHeadline(RssFeed rssTopic, int headlineBeginIndex, int headlineCount)
        {
            int resultIndex = headlineBeginIndex;
            for (int i = 0; resultIndex < headlineBeginIndex + headlineCount && i < rssTopic.FeedItems.Count; i++)
            {
                RssFeedItem article = rssTopic.FeedItems[i];

                if (article.ImageUrl != null)
                {
                    PushDownEffectImageGrid panel = GetHeadlineImageGrid(resultIndex);
                    panel.Tag = article;

                    panel.Image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(article.ImageUrl));
                    panel.TextBlock.Text = article.Title;

                    resultIndex++;
                }
            }
        }

        /// <summary>
        /// Shares four tiles among up to the first four feeds: with four or more, feed i gets tile
        /// i. With fewer, feed 0 takes the spare tiles, e.g. total 2 gives feed 0 tiles 0 to 2
        /// (count 4-2+1 = 3) and feed 1 tile 4-2+1 = 3; with no feeds nothing is drawn.
        /// </summary>
        private void DisplayHeadlines(RssFeed headlineRssTopic)
        {
            int total = RssFeedList.Instance.Items.Count;

            for (int i = 0; i < 4 && i < total; i++)
            {
                RssFeed rssFeed = RssFeedList.Instance.Items[i];
                
                // A non-null argument redraws only the tiles of that feed, matched by reference.
                if (headlineRssTopic == null || headlineRssTopic == rssFeed)
                {
                    if (i == 0)
                    {
                        if (total >= 4)
                        {
                            DisplayHeadline(rssFeed, i, 1);
                        }
                        else
                        {
                            DisplayHeadline(rssFeed, i, (4 - total + 1));
                        }
                    }
                    else
                    {
                        if (total >= 4)
                        {
                            DisplayHeadline(rssFeed, i, 1);
                        }
                        else
                        {
                            DisplayHeadline(rssFeed, (4 - total + i), 1);
                        }
                    }
                }
            }
        }

        private void RssTopicDownloadQueue_RssTopicDownloadedEvent(object sender, RssFeedDownloadedEventArgs e)
        {
            System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    // Tile controls are touched only on the UI thread.
                    DisplayHeadlines(e.Topic);
                });
        }

        private void RssTopicDownloadQueue_QueueEmptyedEvent(object sender, EventArgs e)
        {
            // Each empty queue leads to at most one more eligible feed being queued.
            RssFeedList.Instance.QueueTopicsToDownloadQueue(1);
        }

        private void MainListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex to -1 below raises this event again; the early return ignores
            // that.
            if (this.MainListBox.SelectedIndex == -1)
                return;

            // The list index maps straight onto RssFeedList.Items, since Load builds the view
            // model in that order and MenuItemDelete_Click removes from both.
            app.CurrentDisplayRssFeed = RssFeedList.Instance.Items[this.MainListBox.SelectedIndex];
            this.NavigationService.Navigate(new Uri("/Views/FeedListPage.xaml", UriKind.Relative));

            // Reset selected index to -1 (no selection)
            this.MainListBox.SelectedIndex = -1;
        }

        private void OnTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            // Climbs the visual tree from the tapped element until it reaches the enclosing tile.
            DependencyObject obj = e.OriginalSource as DependencyObject;

            while (!(obj is PushDownEffectImageGrid))
            {
                obj = VisualTreeHelper.GetParent(obj);
            }

            PushDownEffectImageGrid listBoxItem = obj as PushDownEffectImageGrid;
            // The Tag is set by DisplayHeadline; a tile never filled has no RssFeedItem, so
            // tapping it does nothing.
            app.CurrentDisplayRssFeedItem = listBoxItem.Tag as RssFeedItem;
            if(app.CurrentDisplayRssFeedItem != null)
            {
                app.CurrentDisplayRssFeedItemIndex = -1;
                this.NavigationService.Navigate(new Uri("/Views/FeedArticlePage.xaml", UriKind.Relative));
            }
        }

        private void TopciList_OnTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/SettingsPage.xaml", UriKind.Relative));
        }

        private void Settings_OnTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/AppSettingsPage.xaml", UriKind.Relative));
        }

        private void About_OnTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/AboutPage.xaml", UriKind.Relative));
        }

        private void moreProductButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens a Marketplace search for applications using a fixed search term.
            var task = new Microsoft.Phone.Tasks.MarketplaceSearchTask();
            task.ContentType = Microsoft.Phone.Tasks.MarketplaceContentType.Applications;
            task.SearchTerms = "Norlezo";
            task.Show();
        }

        private void MenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            // The view model entry is matched to a feed by display name, so the first feed whose
            // source Name equals Title is removed.
            RssSourceItemViewModel rssSourceItem = (sender as MenuItem).Tag as RssSourceItemViewModel;
            if (rssSourceItem != null)
            {
                if (MessageBox.Show("We're going to remove “" + rssSourceItem.Title + "” from your favorite list, continue?", this.app.ApplicationName, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    foreach (RssFeed feed in RssFeedList.Instance.Items)
                    {
                        if (feed.RssSource.Name == rssSourceItem.Title)
                        {
                            // The source is deselected and its feed removed, then the source list
                            // and user settings are saved.
                            feed.RssSource.IsSelected = false;

                            RssFeedList.Instance.Items.Remove(feed);

                            RssSourceList.Instance.Save();

                            UserSettings.Instance.Save();
                            // Leaving right after Remove is needed, since continuing a foreach
                            // over a List changed during enumeration throws.
                            break;
                        }
                    }
                    // The list entry is removed even when no feed matched its title.
                    RssSourceListViewModel.Instance.Items.Remove(rssSourceItem);
                }
            }
        }
    }
}
