/*
 * Shows the items of the feed the App object marks as current and lets the user refresh the feed
 * or open an item. Navigation to the page reads the feed, subscribes to the shared download queue
 * and applies the user's colors; loading binds a list view model and places an ad control. A
 * refresh tap queues the feed and starts an animation, and the queue's completion event for this
 * feed, posted to the UI thread, stops it and updates the title.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using GaltaDor;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Shell;
using YahooNews;
using YahooNews.Views;


namespace YahooNews.Views
{
    public partial class FeedListPage : GaltaDor.PhoneApplicationPageWithAdControl
    {
        private App app = Application.Current as App;

        private int rssFeedId = -1;
        private RssFeed rssFeed;
        /// <summary>
        /// True only between a refresh tap and the matching completion; it blocks repeat taps and
        /// decides whether a failure message is shown.
        /// </summary>
        private bool isDownloading = false;

        public FeedListPage()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(FeedListPage_Loaded);
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            rssFeed = app.CurrentDisplayRssFeed;

            // Subscribes on every visit to the page, once: a handler left from an earlier visit is
            // removed first, and leaving the page with back removes it too.
            RssFeedDownloadQueue.Instance.RssTopicDownloadedEvent -= new EventHandler<RssFeedDownloadedEventArgs>(RssFeedDownloadQueue_RssTopicDownloadedEvent);
            RssFeedDownloadQueue.Instance.RssTopicDownloadedEvent += new EventHandler<RssFeedDownloadedEventArgs>(RssFeedDownloadQueue_RssTopicDownloadedEvent);

	        PageTitle.Text = rssFeed.RssSource.Name;
            UpdatePageStatus();

            UpdateBackForegroundColor();

            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            if (e.NavigationMode == NavigationMode.Back)
            {
                RssFeedDownloadQueue.Instance.RssTopicDownloadedEvent -= new EventHandler<RssFeedDownloadedEventArgs>(RssFeedDownloadQueue_RssTopicDownloadedEvent);
            }
            base.OnNavigatedFrom(e);
        }
        void UpdateBackForegroundColor()
        {
            if ((LayoutRoot.Background as SolidColorBrush).Color != UserSettings.Instance.NewsBackgroundColor)
            {
                LayoutRoot.Background = new SolidColorBrush(UserSettings.Instance.NewsBackgroundColor);
            }

            // Only a pure white background gets the light refresh icon; any other color, even a
            // pale one, gets the dark icon.
            if ((LayoutRoot.Background as SolidColorBrush).Color == Colors.White)
            {
                image.Source = new BitmapImage(new Uri("/icons/appbar.refresh.rest.light.png", UriKind.Relative));
            }
            else
            {
                image.Source = new BitmapImage(new Uri("/icons/appbar.refresh.rest.dark.png", UriKind.Relative));
            }

            // The foreground comes either from the user's chosen color or from the theme's
            // PhoneForegroundColor resource, and the three text elements are rebrushed together
            // only when the list's current color differs.
            if (UserSettings.Instance.UseSystemThemeColorForForeground == false)
            {
                if ((FeedListBox.Foreground as SolidColorBrush).Color != UserSettings.Instance.NewsForegroundColor)
                {
                    SolidColorBrush brush = new SolidColorBrush(UserSettings.Instance.NewsForegroundColor);
                    ApplicationTitle.Foreground = brush;
                    PageTitle.Foreground = brush;
                    FeedListBox.Foreground = brush;
                }
            }
            else
            {
                Color color = GaltaDor.ColorString.ConvertStringToClor(Resources["PhoneForegroundColor"].ToString());



                if ((FeedListBox.Foreground as SolidColorBrush).Color != color)
                {
                    SolidColorBrush brush = new SolidColorBrush(color);

                    ApplicationTitle.Foreground = brush;
                    PageTitle.Foreground = brush;
                    FeedListBox.Foreground = brush;
                }
            }
        }
        void UpdatePageStatus()
        {
            string appTitle = app.ApplicationName.ToUpper();
            // MinValue marks a feed that was never downloaded, and then only the uppercased app
            // name is shown; otherwise the time is appended in the current culture's default
            // format, so an app named News shows NEWS (Last updated: <time>).
            if (rssFeed.LastDownloadedTime != System.DateTime.MinValue)
            {
                appTitle = appTitle + " (Last updated: " + rssFeed.LastDownloadedTime + ")";
            }

            ApplicationTitle.Text = appTitle;
        }
        void RssFeedDownloadQueue_RssTopicDownloadedEvent(object sender, RssFeedDownloadedEventArgs e)
        {
            // A reference comparison, so completions for other feeds are ignored.
            if (rssFeed == e.Topic)
            {
                // The queue raises this event off the UI thread, so all control access is posted
                // to the dispatcher.
                Storyboard1.Dispatcher.BeginInvoke(() =>
                {
                    // A failure is reported only when this page's own tap started the refresh; the
                    // status and the animation are updated either way.
                    if (isDownloading == true && e.Succeeded == false)
                    {
                        MessageBox.Show("Sorry, we failed to download this article list, it might be network issue, please try to refresh later.", (Application.Current as App).ApplicationName, MessageBoxButton.OK);
                    }
                    UpdatePageStatus();

                    isDownloading = false;

                    Storyboard1.Stop();
                });
            }
        }
        void FeedListPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Set once at load to the content panel's height; later layout changes do not resize
            // the list.
            FeedListBox.Height = ContentPanel.ActualHeight;

            RssFeedItemListViewModel viewmodel = new RssFeedItemListViewModel(rssFeed);
            FeedListBox.ItemsSource = viewmodel.Items;

            PlaceAdControl(AdControlHelper.Instance.GetAdControl(480, 80));
        }

        private void FreshImage_OnTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            // The check needs both the flag and a stopped storyboard, so the feed cannot be queued
            // again while a refresh or its animation is still running.
            if (isDownloading == false && Storyboard1.GetCurrentState() == ClockState.Stopped)
            {
                isDownloading = true;
                Storyboard1.Begin();

                RssFeedDownloadQueue.Instance.QueueRssTopic(rssFeed);
            }
        }


        private void FeedListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Resetting SelectedIndex to -1 below raises this event again, and returning here
            // ignores that second call.
            if (FeedListBox.SelectedIndex == -1)
            {
                return;
            }

            app.CurrentDisplayRssFeedItemIndex = FeedListBox.SelectedIndex;
            // Indexes the feed's items by list position, so the list must show them in the same
            // order.
            app.CurrentDisplayRssFeedItem = rssFeed.FeedItems[FeedListBox.SelectedIndex];

            NavigationService.Navigate(new Uri("/Views/FeedArticlePage.xaml", UriKind.Relative));

            // Cleared so the same item can be selected again after coming back.
            FeedListBox.SelectedIndex = -1;
        }
        void SlideDownFadeOutWindow()
        {
            SlideTransition transition = new SlideTransition();
            transition.Mode = SlideTransitionMode.SlideDownFadeOut;
            // Animates whichever page the root frame currently shows, and stops the transition
            // once it completes.
            PhoneApplicationPage curPage = (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;
            ITransition trans = transition.GetTransition(curPage);
            trans.Completed += delegate
            {
                trans.Stop();
            };
            trans.Begin();
        }
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            SlideDownFadeOutWindow();

            // The back press is not cancelled, so navigation goes ahead while the slide animation
            // plays.
            base.OnBackKeyPress(e);
        }
    }

}
