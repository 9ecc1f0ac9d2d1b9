/*
 * Holds the element names, attribute names and values, and relative node paths used to locate
 * parts of an article's HTML, along with a static manager that hands out one shared instance. The
 * first read of CurrentSiteConfig loads the settings from an XML file in isolated storage, or
 * falls back to the built-in field values when the file is absent or unreadable. A remote download
 * can replace the shared instance and then persist it to the same local file. Reads and writes of
 * the shared instance go through one lock.
 */
using System;
using System.Net;
using System.IO.IsolatedStorage;
using System.IO;
using System.Xml.Serialization;
using System.Text;

namespace YahooNews
{
    // Yahoo Site config
    public class YahooNewsSiteConfig
    {
        /// <summary>
        /// Field initializers are the built-in defaults. XmlSerializer builds the object first, so
        /// a stored file overrides only the elements it contains.
        /// </summary>
        public string ArticleAreaDivAttributeName = "id";
        public string ArticleAreaDivAttributeValue = "yn-story";

        // title
        public string ArticleTitleDivName = "div";
        public string ArticleTitleDivAttributeName = "class";
        public string ArticleTitleDivAttributeValue = "hd";
        public string ArticleTitleNodeName = "h1";
        public string ArticleTitleNodeAttributeName = "id";
        public string ArticleTitleNodeAttributeValue = "yn-title";

        // body
        public string ArticleBodyDivName = "div";
        public string ArticleBodyDivAttributeName = "class";
        public string ArticleBodyDivAttributeValue = "bd";

        // media
        public string ArticleRelatedMediaDivName = "div";
        public string ArticleRelatedMediaDivAttributeName = "id";
        public string ArticleRelatedMediaDivAttributeValue = "yn-story-related-media";

        // cite
        public string ArticleCiteDivName = "div";
        public string ArticleCiteDivAttributeName = "class";
        public string ArticleCiteDivAttributeValue = "byline";
        /// <summary>
        /// These select the first text node of the first cite child, and of the first abbr child,
        /// in the byline block.
        /// </summary>
        public string ArticleCiteRelativePath = "/cite[1]/#text[1]";
        public string ArticleCiteTimeRelativePath = "/abbr[1]/#text[1]";

        // content
        public string ArticleContentDivName = "div";
        public string ArticleContentDivAttributeName = "class";
        public string ArticleContentDivAttributeValue = "yn-story-content";

        public void LoadDefault()
        {
        }
    }

    public class YahooNewsSiteConfigManager
    {
        static string SiteConfigRemotePath = "";
        static string SiteConfigLocalPath = "YahooNewsSiteConfig.xml";

        static YahooNewsSiteConfig currentSiteConfig = null;
        static object currentSiteConfigLock = new object();

        public static YahooNewsSiteConfig CurrentSiteConfig
        {
            get
            {
                lock (currentSiteConfigLock)
                {
                    // Lazy load on first access. LoadSiteConfig sets the value through the setter,
                    // which re-enters this same lock on the same thread. That is allowed because
                    // Monitor locks are reentrant.
                    if (currentSiteConfig == null)
                    {
                        LoadSiteConfig();
                    }
                    return currentSiteConfig;
                }
            }
            set
            {
                lock (currentSiteConfigLock)
                {
                    currentSiteConfig = value;
                }
            }
        }

        /// <summary>
        /// Reads only the local file, synchronously, on the caller's thread.
        /// </summary>
        public static void LoadSiteConfig()
        {
            LoadSiteConfigLocal();
        }

        /// <summary>
        /// A missing file, malformed XML or a storage error all leave siteConfig null and lead to
        /// defaults, so a config object is always assigned.
        /// </summary>
        private static void LoadSiteConfigLocal()
        {
            YahooNewsSiteConfig siteConfig = null;
            try
            {
                using (IsolatedStorageFile mystore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (mystore.FileExists(SiteConfigLocalPath))
                    {
                        using (IsolatedStorageFileStream fileReader
                            = mystore.OpenFile(SiteConfigLocalPath, FileMode.Open))
                        {
                            using (StreamReader streamReader = new StreamReader(fileReader))
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(YahooNewsSiteConfig));
                                siteConfig = serializer.Deserialize(streamReader) as YahooNewsSiteConfig;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            if (siteConfig == null)
            {
                siteConfig = new YahooNewsSiteConfig();
                siteConfig.LoadDefault();
            }
            CurrentSiteConfig = siteConfig;
        }

        private static void LoadSiteConfigRemote()
        {
            WebClient wc = new WebClient();
            wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wc_DownloadSiteConfigCompleted);
            wc.DownloadStringAsync(new Uri(SiteConfigRemotePath));
        }

        /// <summary>
        /// A cancelled or failed download, or a null result, keeps the current config untouched.
        /// </summary>
        private static void wc_DownloadSiteConfigCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null || e.Result == null)
            {
                return;
            }

            YahooNewsSiteConfig siteConfig = null;
            // The downloaded string is re-encoded as UTF-8 bytes so XmlSerializer can read it
            // through a StreamReader.
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(e.Result));
            using (StreamReader fileReader = new StreamReader(memoryStream))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(YahooNewsSiteConfig));
                // Malformed XML is swallowed and leaves siteConfig null, so the current config
                // stays in place.
                try
                {
                    siteConfig = serializer.Deserialize(fileReader) as YahooNewsSiteConfig;
                }
                catch
                { }

                if (siteConfig != null)
                {
                    CurrentSiteConfig = siteConfig;
                    // Persisting the new config means the next lazy load picks it up from local
                    // storage.
                    SaveSiteConfigLocal();
                }
            }
        }

        /// <summary>
        /// Overwrites the local file with CurrentSiteConfig, and reading that property may first
        /// trigger a load. Storage errors are swallowed.
        /// </summary>
        public static void SaveSiteConfigLocal()
        {
            try
            {
                using (IsolatedStorageFile mystore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (IsolatedStorageFileStream isfs = mystore.CreateFile(SiteConfigLocalPath))
                    {
                        using (StreamWriter writer = new StreamWriter(isfs))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(YahooNewsSiteConfig));
                            serializer.Serialize(writer, CurrentSiteConfig);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
