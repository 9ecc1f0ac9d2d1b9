/*
 * Logs the user into Facebook through an embedded browser, then posts the currently displayed news
 * item to their wall. The constructor shows the browser and hides the posting grid. Once the
 * browser loads, LoginToFacebook navigates it to an OAuth login URL, and each navigation is
 * checked for an OAuth result. A successful result creates the FacebookClient, wires PostCompleted
 * and switches to the posting form. postButton_Click sends the post asynchronously, guarded by
 * isPosting, and the completion handler reports the outcome on the UI dispatcher and marks the
 * item as posted on the App.
 */
using Facebook;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Navigation;

namespace YahooNews
{
    public partial class FacebookLoginPage : PhoneApplicationPage
    {
        private const string apiKey = "YOUR_FACEBOOK_APP_ID";
        /// <summary>
        /// Sent as the scope parameter of the login URL.
        /// </summary>
        private string requestedFbPermissions = "publish_stream";
        /// <summary>
        /// Set only after a successful OAuth result, so a later Loaded event does not restart the
        /// login.
        /// </summary>
        private bool loggedIn = false;
        private FacebookClient _fbClient;
        private PhoneApplicationService appService = PhoneApplicationService.Current;
        private App app = Application.Current as App;
        /// <summary>
        /// Blocks a second post while one is in flight. It is cleared on completion or on a failure
        /// while starting the post.
        /// </summary>
        private bool isPosting = false;

        public FacebookLoginPage()
        {
            InitializeComponent();
            loginBrower.Loaded += new RoutedEventHandler(loginBrower_Loaded);
            loginBrower.Navigated += new System.EventHandler<NavigationEventArgs>(loginBrower_Navigated);
            loginBrower.Visibility = System.Windows.Visibility.Visible;
            postContentGrid.Visibility = System.Windows.Visibility.Collapsed;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Leaves the page at once when the App flag says the current item was already posted,
            // for example when the user navigates back to it after a successful post.
            if (app.IsCurrentNewsPostedToFacebook)
            {
                this.NavigationService.GoBack();
            }
        }

        void loginBrower_Navigated(object sender, NavigationEventArgs e)
        {
            FacebookOAuthResult result;
            // Navigations that are not an OAuth redirect fail TryParse and are ignored, so the
            // login pages load normally.
            if (FacebookOAuthResult.TryParse(e.Uri, out result))
            {
                if (result.IsSuccess)
                {
                    // The access token from the redirect authorizes later calls. postButton_Click
                    // uses this client, so it relies on login having succeeded first.
                    _fbClient = new FacebookClient(result.AccessToken);
                    _fbClient.PostCompleted += new System.EventHandler<FacebookApiEventArgs>(_fbClient_PostCompleted);
                    loggedIn = true;
                    ShowPostNewsToWall();
                }
                else
                {
                    // user cancelled
                    if (result.ErrorReason == "user_denied")
                    {
                        this.NavigationService.GoBack();
                    }
                    else
                    {
                        // Any other OAuth error shows the returned description and leaves the
                        // browser where it is.
                        MessageBox.Show(result.ErrorDescription);
                    }
                }
            }
        }

        void loginBrower_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loggedIn)
            {
                LoginToFacebook();
            }
        }

        private void LoginToFacebook()
        {

            var parameters = new Dictionary<string, object>();
            // response_type=token asks for the access token directly in the redirect URI, which
            // TryParse then reads.
            parameters["response_type"] = "token";
            parameters["scope"] = requestedFbPermissions;

            var loginUrl = FacebookOAuthClient.GetLoginUrl(apiKey, null, null, parameters);
            loginBrower.Navigate(loginUrl);
        }

        private void ShowPostNewsToWall()
        {
            loginBrower.Visibility = System.Windows.Visibility.Collapsed;
            postContentGrid.Visibility = System.Windows.Visibility.Visible;

            PageTitle.Text = "Post news to facebook";
            // The instruction text and starter message are filled only when an item is being
            // displayed; otherwise the form keeps its defaults.
            var rssFeedItem = (Application.Current as App).CurrentDisplayRssFeedItem;
            if (rssFeedItem != null)
            {
                InstructionTextBlock.Text = "Post news \"" + rssFeedItem.Title
                    + "\" to your facebook wall. You just need to add your comment below, we'll take care of posting the news for you:)";
                postTextBox.Text = "Check out this news on Yahoo! \r\n";
            }
        }

        private void postButton_Click(object sender, RoutedEventArgs e)
        {
            if (isPosting)
            {
                return;
            }
            isPosting = true;
            try
            {
                // Prepare post
                var postPara = new Dictionary<string, object>(10);
                postPara.Add("message", postTextBox.Text);

                var rssFeedItem = (Application.Current as App).CurrentDisplayRssFeedItem;
                string targetUrl = null;
                var pos = rssFeedItem.Link.LastIndexOf("http:");
                if (pos != -1)
                {
                    targetUrl = rssFeedItem.Link.Substring(pos);
                }
                else
                {
                    targetUrl = rssFeedItem.Link;
                }

                postPara.Add("link", targetUrl);

                // The picture parameter is optional and added only when the item has an image URL.
                if (!string.IsNullOrEmpty(rssFeedItem.ImageUrl))
                {
                    postPara.Add("picture", rssFeedItem.ImageUrl);
                }

                // The actions value is passed as a JSON string holding a name and a link.
                postPara.Add("actions", "{\"name\":\"YahooNewsReader on WP7\",\"link\":\"http://social.zune.net/redirect?type=phoneApp&id=YOUR_MARKETPLACE_APP_ID\"}");

                // Returns immediately, and isPosting stays true until _fbClient_PostCompleted
                // runs.
                _fbClient.PostAsync("/me/feed", postPara);
            }
            catch (System.Exception)
            {
                // Only exceptions raised while preparing or starting the post reach here, so the
                // flag is cleared to allow a retry.
                isPosting = false;
                MessageBox.Show("Sorry, there's an error occured, please try again.");
            }
        }

        private void _fbClient_PostCompleted(object sender, FacebookApiEventArgs e)
        {
            // The flag is cleared first; message boxes and navigation are then marshalled through
            // the dispatcher rather than run directly in this handler.
            isPosting = false;
            if (e.Cancelled || e.Error != null)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (e.Error != null)
                    {
                        MessageBox.Show("Sorry, there's an error occured, please try again. (please notice that there's limit 16 posts per day for each user by facebook)\r\n\r\nThe detail error message is: " + e.Error);
                    }
                    else
                    {
                        MessageBox.Show("Sorry, there's an error occured, please try again.");
                    }
                });
            }
            else
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    // Setting the flag before GoBack makes OnNavigatedTo leave immediately if the
                    // user returns to this page.
                    app.IsCurrentNewsPostedToFacebook = true;
                    try
                    {
                        MessageBox.Show("The news has been posted to your facebook wall successfully.");
                        this.NavigationService.GoBack();
                    }
                    catch (System.Exception)
                    {
                        // Ignore the exception since it's probably an cross-thread error 
                        // which occurred during the event is switching from one page to another.
                    }
                });
            }
        }

        private void cancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.NavigationService.GoBack();
        }
    }
}
