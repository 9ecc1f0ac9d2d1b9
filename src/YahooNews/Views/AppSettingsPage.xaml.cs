/*
 * Lets the user pick news background and foreground colours and a font size. Current values are
 * loaded from UserSettings.Instance when the page loads, and they are written back and saved when
 * the page is left. Both lists share the same fourteen named colours, each preceded by a "System
 * Theme" entry: transparent for the background and the PhoneForegroundColor resource for the
 * foreground. Entries are matched to settings by comparing colour strings, and chosen strings are
 * turned back into colours with ColorString.ConvertStringToClor. The close button and the back key
 * also play a slide-down fade-out transition.
 */
using GaltaDor;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace YahooNews.Views
{
    public partial class AppSettingsPage : PhoneApplicationPage
    {
        private App app = Application.Current as App;

        public AppSettingsPage()
        {
            InitializeComponent();

            Pivot.Title = app.ApplicationName;
            this.Loaded += new RoutedEventHandler(AppSettingsPage_Loaded);

            // Colours are kept as Color.ToString() strings in #AARRGGBB form, so saved settings
            // can be matched by plain string equality.
            var colors = new List<ColorItem>(14) {
                    new ColorItem{ Text="Black", Color = System.Windows.Media.Colors.Black.ToString()},
                    new ColorItem{ Text="White", Color = System.Windows.Media.Colors.White.ToString()},
                    new ColorItem{ Text="Red", Color = System.Windows.Media.Colors.Red.ToString()},
                    new ColorItem{ Text="Magenta", Color = System.Windows.Media.Colors.Magenta.ToString()},
                    new ColorItem{ Text="Orange", Color = System.Windows.Media.Colors.Orange.ToString()},
                    new ColorItem{ Text="Yellow", Color = System.Windows.Media.Colors.Yellow.ToString()},
                    new ColorItem{ Text="Green", Color = System.Windows.Media.Colors.Green.ToString()},
                    new ColorItem{ Text="Cyan", Color = System.Windows.Media.Colors.Cyan.ToString()},
                    new ColorItem{ Text="Blue", Color = System.Windows.Media.Colors.Blue.ToString()},
                    new ColorItem{ Text="Purple", Color = System.Windows.Media.Colors.Purple.ToString()},
                    new ColorItem{ Text="Brown", Color = Colors.Brown.ToString()},
                    new ColorItem{ Text="Gray", Color = System.Windows.Media.Colors.Gray.ToString()},
                    new ColorItem{ Text="DarkGray", Color = System.Windows.Media.Colors.DarkGray.ToString()},
                    new ColorItem{ Text="LightGray", Color = System.Windows.Media.Colors.LightGray.ToString()}, 
                    };

            // Index 0 of each list is the System Theme entry, and OnNavigatedFrom and Button_Click
            // depend on that position.
            BackgroundColorItems = new List<ColorItem>(15) {
                new ColorItem{ Text="System Theme", Color = Colors.Transparent.ToString()},
            };
            BackgroundColorItems.AddRange(colors);
            backgroundColorList.ItemsSource = BackgroundColorItems;

            ForegroundColorItems = new List<ColorItem>(15) {
                new ColorItem{ Text="System Theme", Color = (Resources["PhoneForegroundColor"]).ToString()},
            };
            
            ForegroundColorItems.AddRange(colors);
            foregroundColorList.ItemsSource = ForegroundColorItems;
        }

        void AppSettingsPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Selects the first entry whose string equals the saved colour. If none matches, the
            // list selection is left unchanged; a saved transparent background maps to index 0.
            var bgColor = UserSettings.Instance.NewsBackgroundColor.ToString();
            for (int i = 0; i < backgroundColorList.Items.Count; i++)
            {
                var colorItem = backgroundColorList.Items[i] as ColorItem;
                if (bgColor == colorItem.Color)
                {
                    backgroundColorList.SelectedIndex = i;
                    break;
                }
            }
            if (UserSettings.Instance.UseSystemThemeColorForForeground)
            {
                foregroundColorList.SelectedIndex = 0;
            }
            else
            {
                // The first match wins. If the saved colour equals the theme foreground, index 0
                // is selected, and leaving the page then sets UseSystemThemeColorForForeground to
                // true.
                var foreColor = UserSettings.Instance.NewsForegroundColor.ToString();
                for (int i = 0; i < foregroundColorList.Items.Count; i++)
                {
                    var colorItem = foregroundColorList.Items[i] as ColorItem;
                    if (foreColor == colorItem.Color)
                    {
                        foregroundColorList.SelectedIndex = i;
                        break;
                    }
                }
            }

            fontSizeSlider.Value = UserSettings.Instance.NewsFontSize;  
        }

        private List<ColorItem> BackgroundColorItems { get; set; }

        private List<ColorItem> ForegroundColorItems { get; set; }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Converts the selected background string back into a colour, so choosing System Theme
            // stores transparent.
            UserSettings.Instance.NewsBackgroundColor = ColorString.ConvertStringToClor((backgroundColorList.SelectedItem as ColorItem).Color);

            // Index 0 only sets the flag and leaves the stored NewsForegroundColor as it was.
            if (foregroundColorList.SelectedIndex == 0)
            {
                UserSettings.Instance.UseSystemThemeColorForForeground = true;
            }
            else
            {
                UserSettings.Instance.UseSystemThemeColorForForeground = false;
                UserSettings.Instance.NewsForegroundColor = ColorString.ConvertStringToClor((foregroundColorList.SelectedItem as ColorItem).Color);
            }

            UserSettings.Instance.NewsFontSize = fontSizeSlider.Value;
            // Save runs after all four values are assigned, so they are persisted together.
            UserSettings.Instance.Save();

            base.OnNavigatedFrom(e);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Resets to the System Theme entries and font size 28. Nothing is stored until the
            // page is left.
            backgroundColorList.SelectedIndex = 0;
            foregroundColorList.SelectedIndex = 0;
            fontSizeSlider.Value = 28;
        }


        /// <summary>
        /// Builds a slide-down fade-out transition for the page currently shown in the root frame
        /// and stops it once it completes.
        /// </summary>
        private void SlideDownFadeOutWindow()
        {
            SlideTransition slideTransition = new SlideTransition();
            slideTransition.Mode = SlideTransitionMode.SlideDownFadeOut;
            PhoneApplicationPage page = (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;
            ITransition transition = slideTransition.GetTransition(page);
            transition.Completed += (object e, EventArgs o) =>
            {
                transition.Stop();
            };
            transition.Begin();
        }

        private void appbar_buttonClose_Click(object sender, EventArgs e)
        {            
            SlideDownFadeOutWindow();            
            // The transition is started and navigation back begins immediately, without waiting
            // for the transition to complete.
            NavigationService.GoBack();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // The transition plays, then the base handling carries on with the back navigation.
            SlideDownFadeOutWindow();
            base.OnBackKeyPress(e);
        }
    }
}
