/*
 * Fills the about page text and wires three buttons to phone tasks. One composes a feedback email,
 * one opens the store review page, and one searches store applications for a fixed term. The email
 * handler appends whatever text ErrorLogger.PullLogAndDeleteLogFile returns.
 */
using GaltaDor;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace YahooNews.Views
{
    public partial class AboutPage : PhoneApplicationPage
    {
        private App app = Application.Current as App;
        /// <summary>
        /// This address is used both as the button label and as the email recipient.
        /// </summary>
        private string email = "app@Norlezo.com";

        public AboutPage()
        {
            InitializeComponent();

            // The title comes from the App's ApplicationName in upper case; the remaining texts
            // are set in code.
            ApplicationTitle.Text = app.ApplicationName.ToUpper();

            versionTextBlock.Text = "Version: 1.0";
            emailButton.Content = email;

            descriptionTextBlock.Text = "Yahoo News Reader is a great reader for Yahoo News on Windows Phone. You can customize topcis with your interests, and find breaking news, current events, the latest headlines, world, business, politics, entertainment, sports, technology, and more. Thank you for using Yahoo News Reader!";
            copyrightTextBlock.Text = "Copyright Disclaim: all news contents are from Yahoo! News at www.yahoo.com, background photo is from Bing at www.bing.com.";
        }

        private void HyperlinkButton_Click(object sender, RoutedEventArgs e)
        {
            EmailComposeTask emailComposeTask = new EmailComposeTask();
            emailComposeTask.To = email;
            emailComposeTask.Subject = "Feeckback：Windows Phone Yahoo News Reader";

            // The log is pulled each time the button is pressed. When it is null or empty, the
            // body stays unset and the email opens with only the recipient and subject.
            var logs = ErrorLogger.PullLogAndDeleteLogFile();
            if (!string.IsNullOrEmpty(logs))
            {
                int length = logs.Length;
                // Logs longer than 64512 characters keep only their first 64512, and the
                // explanatory header is placed before them.
                if (length > 64512)
                {
                    logs = logs.Substring(0, 64512);
                }
                emailComposeTask.Body = "\r\n\r\nProgram Error Messages(Below doesn't contain any of your personal information, it will be only used for improving our product):\r\n" +
                    logs;
            }
            emailComposeTask.Show();
        }

        private void feedbackButton_Click(object sender, RoutedEventArgs e)
        {
            MarketplaceReviewTask reviewTask = new MarketplaceReviewTask();
            reviewTask.Show();
        }

        private void moreProductButton_Click(object sender, RoutedEventArgs e)
        {
            MarketplaceSearchTask searchTask = new MarketplaceSearchTask();
            searchTask.ContentType = MarketplaceContentType.Applications;
            searchTask.SearchTerms = "Norlezo";
            searchTask.Show();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            base.OnBackKeyPress(e);
        }
    }
}
