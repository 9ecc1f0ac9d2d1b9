/*
 * Shows one article from the app's current feed: first its title and publish time, then either the
 * parsed article body or, when parsing yields no article content, an embedded web browser.
 * OnNavigatedTo reads the current item from app state and the colors from settings. The first
 * Loaded event calls StartLoad, which either reuses cached content or starts a download. The
 * download's parsed event returns through the dispatcher to DisplayContentPage or
 * DisplayBrowserPage. Swipes and the Previous and Next buttons step through the feed by changing
 * the app's shared index and item, then reload. The other handlers open the sharing page, an email
 * or the phone's browser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.IsolatedStorage;
using GaltaDor;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using System.Text;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace YahooNews.Views
{
    public partial class FeedArticlePage : PhoneApplicationPageWithAdControl
    {
        App app = Application.Current as App;
        RssFeedItem rssFeedItem;
        /// <summary>
        /// The page object for the article being fetched. StartLoad replaces it after aborting the
        /// old one, and reads its Status so it never starts a second load while one is downloading
        /// or parsing.
        /// </summary>
        public GaltaDor.WebPage currentWebPage;
        /// <summary>
        /// The first paragraph index that DisplayContentPage renders. StartLoad resets it to 0, so
        /// every display starts from the top.
        /// </summary>
        int currentDisplayedLines = 0;
        SolidColorBrush foregroundBrush;
        /// <summary>
        /// Both are set by UpdateBackForegroundColor. Titles use this size plus 5 and captions use
        /// it minus 8, so a size of 20 gives 25 and 12.
        /// </summary>
        double foregroundSize;
        /// <summary>
        /// Only the first Loaded event starts loading. Later Loaded events, such as after returning
        /// from another page, only place the ad again.
        /// </summary>
        bool isLoaded = false;

        public FeedArticlePage()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(FeedArticlePage_Loaded);
            // When the index is -1, the Previous and Next buttons are disabled, found by their
            // text. The drag handler also ignores swipes in that case.
            if (app.CurrentDisplayRssFeedItemIndex == -1)
            {
                foreach (ApplicationBarIconButton button in ApplicationBar.Buttons)
                {
                    if (button.Text == "Previous" || button.Text == "Next")
                    {
                        button.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// This runs before Loaded, so the item and brush that DisplayArticleTitleBeforeLoad uses
        /// are set by then.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            rssFeedItem = app.CurrentDisplayRssFeedItem;
            UpdateBackForegroundColor();
            base.OnNavigatedTo(e);
        }

        private void UpdateBackForegroundColor()
        {
            // The background brush is swapped only when the setting differs from the current
            // color.
            if ((LayoutRoot.Background as SolidColorBrush).Color != UserSettings.Instance.NewsBackgroundColor)
            {
                LayoutRoot.Background = new SolidColorBrush(UserSettings.Instance.NewsBackgroundColor);
            }

            if (!UserSettings.Instance.UseSystemThemeColorForForeground)
            {
                foregroundBrush = new SolidColorBrush(UserSettings.Instance.NewsForegroundColor);
            }
            else
            {
                // Takes the theme's foreground color by converting the resource's string form.
                Color c = ColorString.ConvertStringToClor(Resources["PhoneForegroundColor"].ToString());
                foregroundBrush = new SolidColorBrush(c);
            }
            foregroundSize = UserSettings.Instance.NewsFontSize;
        }

        void FeedArticlePage_Loaded(object sender, RoutedEventArgs e)
        {
            if (!isLoaded)
            {
                DisplayArticleTitleBeforeLoad();
                StartLoad(false, false);
                isLoaded = true;
            }
            // The ad is added on every Loaded because the base page's Unloaded handler empties the
            // ad grid.
            PlaceAdControl(AdControlHelper.Instance.GetAdControl(480, 80));
        }

        private void DisplayArticleTitleBeforeLoad()
        {
            // Clearing the panel removes the previous article, so after a swipe only the new title
            // and time show until content arrives.
            ContentPanel.Children.Clear();
            StackPanel sp_TitleHeader = new StackPanel();
            ContentPanel.Children.Add(sp_TitleHeader);
            sp_TitleHeader.Children.Add(new TextBlock() { Text = rssFeedItem.Title, Foreground = foregroundBrush, FontSize = foregroundSize + 5, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center });
            sp_TitleHeader.Children.Add(new TextBlock() { Text = PublishTimeHelper.GetString(rssFeedItem.PublishDate.ToLocalTime(), System.DateTime.Now), Foreground = foregroundBrush, FontSize = foregroundSize - 8, Opacity = 0.6, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center });
        }

        /// <summary>
        /// refresh skips the cache and forces a download. reloadCache forces a new load that still
        /// tries the cache first. Callers pass (false, false) on first load, (false, true) when
        /// stepping articles and (true, false) from the refresh button.
        /// </summary>
        private void StartLoad(bool refresh, bool reloadCache)
        {
            ProgressBar.IsIndeterminate = true;
            if (currentWebPage != null)
            {
                // A load in progress is never interrupted; the call simply returns.
                if (currentWebPage.Status == WebPageStatus.Downloading || currentWebPage.Status == WebPageStatus.Parsing)
                {
                    return;
                }
            }

            // If a page already exists and neither flag is set, nothing is reloaded.
            if (currentWebPage != null && !refresh && !reloadCache)
            {
                return;
            }

            currentDisplayedLines = 0;
            if (currentWebPage != null)
            {
                // Stops the previous page's work before its replacement is created.
                currentWebPage.AbortDownloadParseSave();
            }
            currentWebPage = new YahooNewsArticleWebPage(rssFeedItem.Link);
            currentWebPage.PageParsedEvent += new EventHandler<PageParsedEventArgs>(CurrentWebPage_PageParsedEvent);
            WebPageContent webPageContent = null;
            // The cache is read for (false, false) and (false, true) but not for (true, false).
            if (!refresh || reloadCache)
            {
                webPageContent = WebPage.LoadWebPageInfoFromCache(rssFeedItem.Link, currentWebPage);
            }
            // Cached content of another type counts as a miss and leads to a download.
            YahooNewsArticlePageContent pageContent = webPageContent as YahooNewsArticlePageContent;
            if (pageContent != null)
            {
                ProgressBar.IsIndeterminate = false;
                DisplayContentPage(pageContent);
            }
            else
            {
                currentWebPage.StartDownload();
            }
        }

        void CurrentWebPage_PageParsedEvent(object sender, PageParsedEventArgs e)
        {
            // UI work from the parsed event is queued to the dispatcher so it runs on the UI
            // thread.
            Deployment.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    ProgressBar.IsIndeterminate = false;
                    YahooNewsArticlePageContent pageContent = e.PageContent as YahooNewsArticlePageContent;
                    // Content that is not article content falls back to showing the page in a web
                    // browser.
                    if (pageContent == null)
                    {
                        DisplayBrowserPage();
                        return;
                    }
                    else
                    {
                        DisplayContentPage(pageContent);
                        return;
                    }
                }));
        }

        /// <summary>
        /// Builds a scrolling stack in this order: the title, then the subtitle or the local
        /// publish time, then an optional related photo with its caption, then the paragraphs from
        /// currentDisplayedLines onward. Text paragraphs become left-aligned blocks, with bold ones
        /// getting a 12 bottom margin instead of 10. Picture paragraphs become an image with a
        /// caption.
        /// </summary>
        private void DisplayContentPage(YahooNewsArticlePageContent pageContent)
        {
            Deployment.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    StackPanel sp = null;

                    // Replacing ContentPanel's children drops the title-only header shown while
                    // loading.
                    ScrollViewer sv = new ScrollViewer();
                    sv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    ContentPanel.Children.Clear();
                    ContentPanel.Children.Add(sv);

                    sp = new StackPanel();
                    sv.Content = sp;

                    sp.Children.Add(new TextBlock() { Text = pageContent.Title, Foreground = foregroundBrush, FontSize = foregroundSize + 5, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center });
                    // When there is no subtitle, the publish time from the loading header is shown
                    // again.
                    if (pageContent.SubTitle == null)
                    {
                        sp.Children.Add(new TextBlock() { Text = PublishTimeHelper.GetString(rssFeedItem.PublishDate.ToLocalTime(), System.DateTime.Now), Foreground = foregroundBrush, FontSize = foregroundSize - 8, Opacity = 0.6, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center });
                    }
                    else
                    {
                        sp.Children.Add(new TextBlock() { Text = pageContent.SubTitle, Foreground = foregroundBrush, FontSize = foregroundSize - 8, Opacity = 0.6, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 0, 10) });
                    }

                    if (pageContent.RelatedPhoto != null)
                    {
                        Image img = new Image() { Source = new BitmapImage(new Uri(pageContent.RelatedPhoto.link)) };
                        sp.Children.Add(img);
                        if (pageContent.RelatedPhoto.title != null)
                        {
                            sp.Children.Add(new TextBlock() { Text = pageContent.RelatedPhoto.title, Foreground = foregroundBrush, FontSize = foregroundSize - 8, Opacity = 0.6, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 0, 10) });
                        }
                    }

                    List<object> content = pageContent.ParagraphList;
                    if (content != null)
                    {
                        // Items that are neither text nor picture paragraphs are skipped.
                        for (int i = currentDisplayedLines; i < content.Count; i++)
                        {
                            object line = content[i];
                            if (line is YahooNewsArticlePageContent.TextParagraph)
                            {
                                YahooNewsArticlePageContent.TextParagraph textParagraph = line as YahooNewsArticlePageContent.TextParagraph;
                                var fontWeight = textParagraph.bold ? FontWeights.Bold : FontWeights.Normal;
                                var thickness = textParagraph.bold ? new Thickness(0, 0, 0, 12) : new Thickness(0, 0, 0, 10);
                                sp.Children.Add(new TextBlock() { Text = textParagraph.text, Foreground = foregroundBrush, FontSize = foregroundSize, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Left, Margin = thickness, FontWeight = fontWeight });
                            }
                            else if (line is YahooNewsArticlePageContent.PictureParagraph)
                            {
                                YahooNewsArticlePageContent.PictureParagraph pictureParagraph = line as YahooNewsArticlePageContent.PictureParagraph;
                                Image img = new Image() { Source = new BitmapImage(new Uri(pictureParagraph.link)) };
                                sp.Children.Add(img);
                                sp.Children.Add(new TextBlock() { Text = pictureParagraph.title, Foreground = foregroundBrush, FontSize = foregroundSize - 8, Opacity = 0.6, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 0, 10) });
                            }
                        }
                    }
                }));
        }

        /// <summary>
        /// Replaces the content with a script-enabled web browser. Navigation starts in wb_Loaded
        /// once the control is loaded, and the navigation events drive the progress bar.
        /// </summary>
        private void DisplayBrowserPage()
        {
            Deployment.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    ContentPanel.Children.Clear();
                    StackPanel sp = new StackPanel();
                    ContentPanel.Children.Add(sp);
                    WebBrowser wb = new WebBrowser();
                    // The height leaves room for the ad grid: with an 80-high grid the browser is
                    // 720 high.
                    wb.Height = 800 - AdControlGrid.ActualHeight;
                    wb.Loaded += wb_Loaded;
                    wb.Navigating += wb_Navigating;
                    wb.Navigated += wb_Navigated;
                    wb.IsScriptEnabled = true;
                    sp.Children.Add(wb);
                }));
        }

        void wb_Navigated(object sender, NavigationEventArgs e)
        {
            ProgressBar.IsIndeterminate = false;
        }

        void wb_Navigating(object sender, NavigatingEventArgs e)
        {
            ProgressBar.IsIndeterminate = true;
        }

        /// <summary>
        /// The article link is opened only after the browser control has loaded.
        /// </summary>
        void wb_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as WebBrowser).Navigate(new Uri(rssFeedItem.Link));
        }

        /// <summary>
        /// Plays a slide-down fade-out on the frame's current page and stops the transition when it
        /// completes.
        /// </summary>
        void SlideDownFadeOutWindow()
        {
            SlideTransition slide = new SlideTransition();
            slide.Mode = SlideTransitionMode.SlideDownFadeOut;

            PhoneApplicationPage page = ((PhoneApplicationFrame)Application.Current.RootVisual).Content as PhoneApplicationPage;
            ITransition transition = slide.GetTransition(page);
            transition.Completed += delegate
            {
                transition.Stop();
            };
            transition.Begin();
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // The animation starts and back navigation goes ahead, because the event is not
            // cancelled here.
            SlideDownFadeOutWindow();
            base.OnBackKeyPress(e);
        }

        /// <summary>
        /// Expects the image's source to be a BitmapImage, as are all images this page builds.
        /// </summary>
        private void Image_OnTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            if (e.OriginalSource is Image)
            {
                Image img = e.OriginalSource as Image;
                // Only taps that land directly on an image open the viewer, passing the image
                // address, escaped, in the query string.
                NavigationService.Navigate(new Uri("/GaltaDor/ImageViewer.xaml?imagePath=" + Uri.EscapeDataString((img.Source as BitmapImage).UriSource.ToString()), UriKind.Relative));
            }
        }

        /// <summary>
        /// A swipe counts when its direction is horizontal, its horizontal change is over 15 and
        /// that change is at least the vertical change. For example, -40 horizontal with 10
        /// vertical goes to the next article, and +40 goes to the previous one.
        /// </summary>
        private void GestureListener_DragCompleted(object sender, DragCompletedGestureEventArgs e)
        {
            if (app.CurrentDisplayRssFeedItemIndex == -1)
            {
                return;
            }

            if (e.Direction == System.Windows.Controls.Orientation.Horizontal &&
                Math.Abs(e.HorizontalChange) > 15 &&
                Math.Abs(e.HorizontalChange) >= Math.Abs(e.VerticalChange))
            {
                if (e.HorizontalChange < 0) // user from right to left
                {
                    UpdateArticle(true);
                }
                else
                {
                    UpdateArticle(false);
                }
            }
        }

        /// <summary>
        /// Steps the shared index with wrap-around: with 5 items, next from 4 gives 0 and previous
        /// from 0 gives 4. Both the app's index and item and this page's item are updated. Then the
        /// title is shown and StartLoad(false, true) forces a new load that checks the cache first.
        /// </summary>
        private void UpdateArticle(bool next)
        {
            int index = app.CurrentDisplayRssFeedItemIndex;
            if (next)
            {
                index++;
                if (index == app.CurrentDisplayRssFeed.FeedItems.Count)
                {
                    index = 0;
                }
            }
            else
            {
                index--;
                if (index < 0)
                {
                    index = app.CurrentDisplayRssFeed.FeedItems.Count - 1;
                }
            }
            app.CurrentDisplayRssFeedItemIndex = index;
            app.CurrentDisplayRssFeedItem = rssFeedItem = app.CurrentDisplayRssFeed.FeedItems[index];
            DisplayArticleTitleBeforeLoad();
            StartLoad(false, true);
        }

        private void appbar_buttonPrev_Click(object sender, EventArgs e)
        {
            UpdateArticle(false);
        }

        private void appbar_buttonNext_Click(object sender, EventArgs e)
        {
            UpdateArticle(true);
        }

        private void appbar_buttonRefresh_Click(object sender, EventArgs e)
        {
            // Forces a fresh download that bypasses the cache.
            StartLoad(true, false);
        }

        private void appbar_buttonFacebook_Click(object sender, EventArgs e)
        {
            // Clears the app's posted flag for the current news before opening the sharing page.
            app.IsCurrentNewsPostedToFacebook = false;
            NavigationService.Navigate(new Uri("/FacebookPage.xaml", UriKind.Relative));
        }

        private void appbar_buttonEmail_Click(object sender, EventArgs e)
        {
            string validLink = null;
            int validLinkIndex = rssFeedItem.Link.LastIndexOf(@"http:");
            if (validLinkIndex != -1)
            {
                validLink = rssFeedItem.Link.Substring(validLinkIndex);
            }
            else
            {
                validLink = rssFeedItem.Link;
            }

            // The body carries the title, the chosen link and the feed description. Show opens the
            // phone's mail composer.
            EmailComposeTask ect = new EmailComposeTask()
            {
                Subject = "News: " + rssFeedItem.Title,
                Body = "Yahoo News: " + rssFeedItem.Title + "\r\n" +
                        "Link: " + validLink + "\r\n" +
                        "News Preview: " + rssFeedItem.Description + "\r\n\r\n" +
                        "-- Sent from Windows Phone Yahoo News Reader at http://social.zune.net/redirect?type=phoneApp&id=00000000-0000-0000-0000-000000000000."

            };
            ect.Show();
        }

        private void menuItem_OpenWithBrowser_Click(object sender, EventArgs e)
        {
            // Opens the article link in the phone's browser rather than inside the page.
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.URL = rssFeedItem.Link;
            wbt.Show();
        }
    }
}
