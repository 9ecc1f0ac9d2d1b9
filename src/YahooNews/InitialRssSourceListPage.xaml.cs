/*
 * First-run page where the user picks news topics. On load it builds one check box per
 * RssSourceList entry: group entries are bold in the accent color and other entries get a bullet.
 * Each box writes its state straight back to that entry's IsSelected. A worker thread walks the
 * list and hands each box's creation to the UI dispatcher. Leaving through Done or the back key
 * plays a slide-down transition and marks setup as done. A worker then rebuilds the feed list from
 * the selections, saves sources and settings, and sets the app's RssFeedListSaveEvent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using YahooNews;
using System.Threading;
using Microsoft.Advertising.Mobile.UI;
using System.IO.IsolatedStorage;
using System.ServiceModel.Syndication;
using HtmlAgilityPack;

namespace YahooNews
{
    public partial class InitialRssSourceListPage : PhoneApplicationPage
    {
        App app = Application.Current as App;

        public InitialRssSourceListPage()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(InitialRssSourceListPage_Loaded);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }

        private void InitialRssSourceListPage_Loaded(object sender, RoutedEventArgs e)
        {
            readmeTextBlock.Text = "Hey, welcome to Yahoo News! It's your first time to use this app, so please help choose topics you're interested in from below list (don't worry, you can always change later in app Settings).";
            // Loaded fires again when the page is shown again, so the list is built anew.
            stackPanel.Children.Clear();

            // The list is walked off the UI thread, but each check box is still created inside
            // BeginInvoke, because UI elements must be built on the dispatcher thread.
            ThreadPool.QueueUserWorkItem(state =>
                {
                    int count = YahooNews.RssSourceList.Instance.Items.Count;

                    if (count > 0)
                    {
                        // The first entry is selected every time the page loads, so at least one
                        // topic starts checked.
                        YahooNews.RssSourceList.Instance.Items[0].IsSelected = true;
                    }
                    
                    for (int i = 0; i < count; i++)
                    {
                        // The worker pauses once, for 50 ms, after the first 15 entries have been
                        // queued to the dispatcher.
                        if (i == 15)
                        {
                            Thread.Sleep(50);
                        }

                        // The entry is copied into a local on each pass, so each queued lambda
                        // captures its own entry and not the changing loop index.
                        RssSource rssSource = YahooNews.RssSourceList.Instance.Items[i];

                        Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            CheckBox checkBox = new CheckBox();

                            if (rssSource.Type == RssSourceType.Group)
                            {
                                checkBox.Content = rssSource.Name;
                            }
                            else
                            {
                                checkBox.Content = "•\t" + rssSource.Name;
                            }

                            // IsChecked is set before the Checked and Unchecked handlers are
                            // attached, so this initial value doesn't fire them or write back to
                            // the entry.
                            checkBox.IsChecked = rssSource.IsSelected;

                            if (rssSource.Type == RssSourceType.Group)
                            {
                                checkBox.Foreground = this.Resources["PhoneAccentBrush"] as Brush;
                                checkBox.FontWeight = FontWeights.Bold;
                            }

                            checkBox.Margin = new Thickness(0, -25, 0, 0);

                            // Tag carries the entry, so the two shared handlers know which
                            // RssSource to update.
                            checkBox.Tag = rssSource;

                            checkBox.Checked += new RoutedEventHandler(checkBox_Checked);
                            checkBox.Unchecked += new RoutedEventHandler(checkBox_Unchecked);
                            stackPanel.Children.Add(checkBox);
                        });
                    }
                });
        }

        void checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            ((sender as CheckBox).Tag as RssSource).IsSelected = false;
        }

        void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            ((sender as CheckBox).Tag as RssSource).IsSelected = true;
        }

        private void SlideDownFadeOutWindow()
        {
            TransitionElement slideDownTransitionElement = new SlideTransition
            {
                Mode = SlideTransitionMode.SlideDownFadeOut
            };

            // The transition targets whichever page the root frame currently shows.
            var page = ((Application.Current.RootVisual) as PhoneApplicationFrame).Content as PhoneApplicationPage;

            ITransition transition = slideDownTransitionElement.GetTransition(page);

            transition.Completed += delegate
            {
                transition.Stop();
            };

            transition.Begin();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            SlideDownFadeOutWindow();

            // Choices are also saved on back, so leaving without pressing Done still stores the
            // selections and marks setup as done.
            SaveUserChoices();

            base.OnBackKeyPress(e);
        }

        private void Done_Click(object sender, RoutedEventArgs e)
        {
            SlideDownFadeOutWindow();
            SaveUserChoices();
            // GoBack runs right after the save is queued, so the previous page can appear before
            // the save worker has signaled.
            NavigationService.GoBack();
        }

        private void SaveUserChoices()
        {
            // The flag turns true here, before the worker starts; RssFeedListSaveEvent is set only
            // at the end of the worker, once both saves are done.
            app.RssFeedListSaveEventValid = true;
            UserSettings.Instance.DoneInitialRssListSettings = true;

            ThreadPool.QueueUserWorkItem(state =>
            {
                RssFeedList.Instance.LoadFromRssSourceList();
                // If nothing was selected, the first source ("Top Stories" in the default catalog)
                // is selected and added as the only feed, so the feed list never ends up empty.
                // This assumes the source list has at least one entry.
                if (RssFeedList.Instance.Items.Count == 0)    
                {
                    YahooNews.RssSourceList.Instance.Items[0].IsSelected = true;
                    RssFeedList.Instance.Items.Add(new RssFeed { RssSource = YahooNews.RssSourceList.Instance.Items[0] });
                }
                // The source list is saved after the fallback, so a forced selection is stored
                // too.
                YahooNews.RssSourceList.Instance.Save();
                UserSettings.Instance.Save();
                app.RssFeedListSaveEvent.Set();
            });
        }
    }
}
