/*
 * Settings page that lists every feed source as a checkbox and writes the choices back when the
 * user leaves. On load, a background thread walks RssSourceList and posts one checkbox per source
 * to the UI dispatcher. Each box's Tag is its source, and its Checked/Unchecked handlers set
 * IsSelected directly. On navigating away, RssFeedListSaveEventValid is set first. A background
 * thread then rebuilds RssFeedList from the selections, turns the first source on if nothing was
 * chosen, saves the source list and user settings, and finally sets app.RssFeedListSaveEvent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Threading;
using System.Windows.Navigation;

namespace YahooNews.Views
{
    public partial class SettingsPage : PhoneApplicationPage
    {
        App app = Application.Current as App;

        public SettingsPage()
        {
            InitializeComponent();

            Pivot.Title = app.ApplicationName.ToUpper();
            Loaded += new RoutedEventHandler(SettingsPage_Loaded);
        }

        void SettingsPage_Loaded(object sender, RoutedEventArgs e)
        {
            readmeTextBlock.Text = "Please choose topics you're interested in from below list:";
            // Loaded fires again when the page is shown again, so the list is built anew.
            stackPanel.Children.Clear();

            ThreadPool.QueueUserWorkItem((o) =>
            {
                // Count is read once, so sources added while the loop runs are not shown.
                int count = RssSourceList.Instance.Items.Count;
                for (int i = 0; i < count; ++i)
                {
                    // slow down a bit to prevent UI picture decoding too much in parallel
                    if (i == 15)
                    {
                        // Pauses 50 ms only once, before the sixteenth checkbox is queued. All
                        // other items are posted without delay.
                        Thread.Sleep(50);
                    }
                    // Declared inside the loop body, so each queued lambda captures its own source
                    // rather than a shared variable.
                    RssSource rssSource = RssSourceList.Instance.Items[i];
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
                                checkBox.IsChecked = rssSource.IsSelected;

                                // Group entries act as headings and are shown in the accent
                                // colour and bold. Other entries get a bullet.
                                if (rssSource.Type == RssSourceType.Group)
                                {
                                    checkBox.Foreground = Application.Current.Resources["PhoneAccentBrush"] as Brush;
                                    checkBox.FontWeight = FontWeights.Bold;
                                }

                                // The negative top margin pulls each box 20 pixels up toward the
                                // one above.
                                checkBox.Margin = new Thickness(0, -20, 0, 0);
                                checkBox.Tag = rssSource;
                                // Handlers are attached after IsChecked is set, so the initial
                                // state does not fire them.
                                checkBox.Checked += new RoutedEventHandler(checkBox_Checked);
                                checkBox.Unchecked += new RoutedEventHandler(checkBox_Unchecked);

                                stackPanel.Children.Add(checkBox);
                            });
                }
            });
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Set before the background work is queued. RssFeedListSaveEvent is signalled only
            // after both saves finish, so anything waiting on it sees the saved data.
            app.RssFeedListSaveEventValid = true;
            ThreadPool.QueueUserWorkItem((o) =>
            {
                RssFeedList.Instance.LoadFromRssSourceList();
                // Example: if every box was cleared, the rebuilt feed list is empty. The first
                // source is then selected and a feed for it added, so at least one feed remains.
                if (RssFeedList.Instance.Items.Count == 0)
                {
                    RssSourceList.Instance.Items[0].IsSelected = true;
                    RssFeedList.Instance.Items.Add(new RssFeed() { RssSource = RssSourceList.Instance.Items[0] });
                }

                RssSourceList.Instance.Save();

                UserSettings.Instance.Save();

                app.RssFeedListSaveEvent.Set();
            });
            base.OnNavigatedFrom(e);
        }

        void checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            RssSource rssSource = (sender as CheckBox).Tag as RssSource;
            rssSource.IsSelected = false;
        }

        void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            RssSource rssSource = (sender as CheckBox).Tag as RssSource;
            rssSource.IsSelected = true;
        }
    }
}
