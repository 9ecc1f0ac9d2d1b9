using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using GaltaDor;
using System.IO.IsolatedStorage;
using System.Threading;


namespace YahooNews
{
    public partial class App : Application
    {

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        public string ApplicationName = "Yahoo News";

        private IsolatedStorageSettings _IsolatedStorageUserSettings = null;

        /// <summary>
        /// Pairs with the event below; the flag tells whether the save signal is currently
        /// meaningful to wait on.
        /// </summary>
        public bool RssFeedListSaveEventValid = false;

        public AutoResetEvent RssFeedListSaveEvent = new AutoResetEvent(false);

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions.
            UnhandledException += Application_UnhandledException;

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
            }

            InitializeComponent();

            InitializePhoneApplication();
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // The feed list is rebuilt both on a fresh launch and on reactivation, since in-memory
            // objects may be gone after the app was sent to the background.
            RssFeedList.Instance.LoadFromRssSourceList();
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            RssFeedList.Instance.LoadFromRssSourceList();
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Deactivation may end in the app being terminated without a Closing event, so
            // settings are saved here as well.
            UserSettings.Instance.Save();
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            // Settings are saved before the cache sweep so that a failure or slow sweep cannot
            // cost the user's settings.
            UserSettings.Instance.Save();
            ClearCacheFiles();
        }

        /// <summary>
        /// キャッシュファイルをクリアする
        /// </summary>
        private void ClearCacheFiles()
        {
            // Any storage or parsing failure aborts the rest of the sweep silently, because this
            // runs while the app is closing and must not throw; the remaining files simply wait
            // for the next close.
            try
            {
                using (IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (file.DirectoryExists("cache"))
                    {
                        // Only files directly inside the cache folder are visited, and only file
                        // names come back, which is why the folder prefix is added again before
                        // each load and delete.
                        foreach (string Filename in file.GetFileNames("cache\\*"))
                        {
                            string FilePath = "cache\\" + Filename;
                            WebPageContent webPageContent = WebPage.LoadWebPageInfoFromCacheFile(FilePath);
                            if (webPageContent != null)
                            {
                                // A page is removed once its cache time stamp is more than ten
                                // days old; for example, a page cached on the 1st is kept through
                                // the 11th and deleted on the first close after that.
                                if (webPageContent.TimeStamp + new TimeSpan(10, 0, 0, 0) < DateTime.Now)
                                {
                                    file.DeleteFile(FilePath);
                                }
                            }
                            else
                            {
                                // A file that cannot be read back as page content is deleted
                                // whatever its age, so unreadable entries never build up in the
                                // cache.
                                file.DeleteFile(FilePath);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // The exception is logged before any debugger break so the record exists even when no
            // debugger is attached.
            ErrorLogger.Logging("Application_UnhandledException "
                + e.ExceptionObject.Message + ", inner exception " + e.ExceptionObject.InnerException + " callstack: " + e.ExceptionObject.StackTrace);

            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }


        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            // Guards against building a second frame if initialization is called again.
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            // The root visual is only set after the first navigation, keeping the splash screen
            // visible until the first page can render.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion

        public IsolatedStorageSettings IsolatedStorageUserSettings
        {
            get
            {
                try
                {
                    // The settings object is fetched once and cached; if fetching throws, the
                    // error is logged and null is returned, so callers must cope with null.
                    if (_IsolatedStorageUserSettings == null)
                    {
                        _IsolatedStorageUserSettings = IsolatedStorageSettings.ApplicationSettings;
                    }
                }
                catch (Exception e)
                {
                    ErrorLogger.Logging("Exception while using IsolatedStorageSettings: " + e.Message + ":" + e.StackTrace);
                }
                return _IsolatedStorageUserSettings;
            }
        }

        public RssFeed CurrentDisplayRssFeed
        {
            get
            {
                // Page state survives deactivation but not a fresh launch, so each getter falls
                // back to a default when its key is absent.
                if (PhoneApplicationService.Current.State.ContainsKey("CurrentDisplayRssFeed"))
                {
                    return (RssFeed)PhoneApplicationService.Current.State["CurrentDisplayRssFeed"];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                PhoneApplicationService.Current.State["CurrentDisplayRssFeed"] = value;
            }
        }

        public int CurrentDisplayRssFeedItemIndex
        {
            get
            {
                if (PhoneApplicationService.Current.State.ContainsKey("CurrentDisplayRssFeedItemIndex"))
                {
                    return (int)PhoneApplicationService.Current.State["CurrentDisplayRssFeedItemIndex"];
                }
                else
                {
                    // Minus one means no article is selected.
                    return -1;
                }
            }
            set
            {
                PhoneApplicationService.Current.State["CurrentDisplayRssFeedItemIndex"] = value;
            }
        }

        public RssFeedItem CurrentDisplayRssFeedItem
        {
            get
            {
                if (PhoneApplicationService.Current.State.ContainsKey("CurrentDisplayRssFeedItem"))
                {
                    return (RssFeedItem)PhoneApplicationService.Current.State["CurrentDisplayRssFeedItem"];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                PhoneApplicationService.Current.State["CurrentDisplayRssFeedItem"] = value;
            }
        }

        public bool IsCurrentNewsPostedToFacebook
        {
            get
            {
                if (PhoneApplicationService.Current.State.ContainsKey("IsCurrentNewsPostedToFacebook"))
                {
                    return (bool)PhoneApplicationService.Current.State["IsCurrentNewsPostedToFacebook"];
                }
                else
                {
                    // Defaults to not posted, so a new session never assumes a share already
                    // happened.
                    return false;
                }
            }
            set
            {
                PhoneApplicationService.Current.State["IsCurrentNewsPostedToFacebook"] = value;
            }
        }

    }
}
