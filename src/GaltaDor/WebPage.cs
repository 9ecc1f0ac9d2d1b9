using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using HtmlAgilityPack;

namespace GaltaDor
{
    // WebPage content
    [XmlInclude(typeof(WebPageContent))]
    public abstract class WebPage
    {
        /// <summary>
        /// Holds the first non-null parse result of a download chain, and later pages in the chain
        /// do not replace it.
        /// </summary>
        public WebPageContent WebPageContent { get; set; }
        public WebPageStatus Status = WebPageStatus.Undefined;

        protected string link;
        /// <summary>
        /// When non-null, StartDownload fetches this link instead of link, and after each parse
        /// another download starts until it is null again.
        /// </summary>
        protected string toDownloadLink = null;

        public WebPage(string link)
        {
            this.link = link;
            // Subscribing to its own event is what triggers cache saving once a chain ends.
            PageParsedEvent += new EventHandler<PageParsedEventArgs>(WebPage_PageParsedEvent);
        }

        // return page content
        protected abstract WebPageContent Parse(HtmlDocument htmlDocument);
        /// <summary>
        /// Called with the reader already past the two header lines of a page-type cache file.
        /// </summary>
        protected abstract WebPageContent LoadWebPageContentFromStream(StreamReader sr);
        /// <summary>
        /// Decodes the raw response bytes before HTML parsing.
        /// </summary>
        protected abstract Encoding GetEncodingForWebPage();

        // event
        public event EventHandler PageDownloadStartedEvent;
        private void FirePageDownloadStartedEvent()
        {
            if (PageDownloadStartedEvent != null)
            {
                // The three plain events pass null as their EventArgs, so handlers must not read
                // e.
                PageDownloadStartedEvent(this, null);
            }
        }

        public event EventHandler PageDownloadedEvent;
        private void FirePageDownloadedEvent()
        {
            if (PageDownloadedEvent != null)
            {
                PageDownloadedEvent(this, null);
            }
        }

        public event EventHandler PageParseStartedEvent;
        private void FirePageParseStartedEvent()
        {
            if (PageParseStartedEvent != null)
            {
                PageParseStartedEvent(this, null);
            }
        }

        public event EventHandler<PageParsedEventArgs> PageParsedEvent;
        private void FirePageParsedEvent(WebPageContent page)
        {
            if (PageParsedEvent != null)
            {
                // The content is null when the request or the read failed.
                PageParsedEvent(this, new PageParsedEventArgs(page));
            }
        }

        // cache
        public static WebPageContent LoadWebPageInfoFromCacheFile(string filepath)
        {
            // Takes a storage path rather than a link and reads only the two header lines, not the
            // XML body. A missing file or an unparsable timestamp returns null.
            WebPageContent webPageInfo = null;
            try
            {
                using (IsolatedStorageFile mystore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (mystore.FileExists(filepath))
                    {
                        using (IsolatedStorageFileStream fileReader
                            = mystore.OpenFile(filepath, FileMode.Open))
                        {
                            using (StreamReader sr = new StreamReader(fileReader))
                            {
                                DateTime timeStamp = DateTime.Parse(sr.ReadLine());
                                string cacheType = sr.ReadLine();
                                webPageInfo = new WebPageContent();
                                webPageInfo.TimeStamp = timeStamp;
                                webPageInfo.CacheType = cacheType;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return webPageInfo;
        }

        /// <summary>
        /// Checks only that the file exists, and any storage error counts as not cached.
        /// </summary>
        public static bool IsWebPageInCache(string link)
        {
            string filepath = GetWebLocalCachePathFromLink(link);
            try
            {
                using (IsolatedStorageFile mystore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (mystore.FileExists(filepath))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Picks the reader by the cache-type line. Page-type entries need a WebPage instance to
        /// deserialize the subclass content, and raw entries are deserialized as RawWebPageContent.
        /// An unknown type, a missing file or any exception returns null.
        /// </summary>
        public static WebPageContent LoadWebPageInfoFromCache(string link, WebPage webPage)
        {
            WebPageContent webPageInfo = null;
            string filepath = GetWebLocalCachePathFromLink(link);
            try
            {
                using (IsolatedStorageFile mystore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (mystore.FileExists(filepath))
                    {
                        using (IsolatedStorageFileStream fileReader
                            = mystore.OpenFile(filepath, FileMode.Open))
                        {
                            using (StreamReader sr = new StreamReader(fileReader))
                            {
                                DateTime timeStamp = DateTime.Parse(sr.ReadLine());
                                string cacheType = sr.ReadLine();

                                if (cacheType == WebPageContent_CacheType.CacheType_Page && webPage != null)
                                {
                                    webPageInfo = webPage.LoadWebPageContentFromStream(sr);
                                }
                                else if (cacheType == WebPageContent_CacheType.CacheType_Raw)
                                {
                                    XmlSerializer serializer = new XmlSerializer(typeof(RawWebPageContent));
                                    webPageInfo = serializer.Deserialize(sr) as RawWebPageContent;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return webPageInfo;
        }

        /// <summary>
        /// Writes on a new thread, which is kept in savePageThread so AbortDownloadParseSave can
        /// stop it. A null link or null content is ignored.
        /// </summary>
        public void SaveToCache(string link, WebPageContent webPageContent)
        {
            if (link != null && webPageContent != null)
            {
                SaveToCacheParams savePageParams = new SaveToCacheParams();
                savePageParams.link = link;
                savePageParams.webPageContent = webPageContent;

                ParameterizedThreadStart parameterizedThreadStart = new ParameterizedThreadStart(SaveToCacheThrdProc);
                savePageThread = new Thread(parameterizedThreadStart);
                savePageThread.Name = "savePageThread";
                savePageThread.Start(savePageParams);
            }
        }

        private class SaveToCacheParams
        {
            public string link;
            public WebPageContent webPageContent;
        }

        public static string GetWebLocalCachePathFromLink(string link)
        {
            StringBuilder linkSb = new StringBuilder(link);
            for (int i = 0; i < linkSb.Length; i++)
            {
                char c = linkSb[i];
                if (!(('0' <= c && c <= '9') || ('A' <= c && c <= 'Z') || ('a' <= c && c <= 'z') || (c == '-') || (c == '.')))
                {
                    linkSb[i] = '_';
                }
            }
            return @"cache\" + linkSb.ToString();

        }

        private string webLocalCachePath
        {
            get
            {
                return GetWebLocalCachePathFromLink(link);
            }
        }

        /// <summary>
        /// Creates the cache directory if needed and overwrites any existing file for the link.
        /// Storage errors are swallowed, so a failed save leaves no sign.
        /// </summary>
        private static void SaveToCacheThrdProc(object o)
        {
            SaveToCacheParams savePageParams = o as SaveToCacheParams;
            string link = savePageParams.link;
            WebPageContent webPageContent = savePageParams.webPageContent;

            string filepath = GetWebLocalCachePathFromLink(link);
            try
            {
                using (IsolatedStorageFile mystore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (!mystore.DirectoryExists("cache"))
                    {
                        mystore.CreateDirectory("cache");
                    }
                    using (IsolatedStorageFileStream fileWriter
                        = mystore.CreateFile(filepath))
                    {
                        using (StreamWriter sw = new StreamWriter(fileWriter))
                        {
                            string cacheType;
                            // Only RawWebPageContent is marked raw, and every other content type
                            // is marked page, so it is later read back through the subclass
                            // reader.
                            if (webPageContent is RawWebPageContent)
                                cacheType = WebPageContent_CacheType.CacheType_Raw;
                            else
                                cacheType = WebPageContent_CacheType.CacheType_Page;
                            sw.WriteLine(webPageContent.TimeStamp);
                            sw.WriteLine(cacheType);

                            // The serializer uses the runtime type so that subclass fields are
                            // written.
                            XmlSerializer serializer = new XmlSerializer(webPageContent.GetType());
                            serializer.Serialize(sw, webPageContent);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the cache synchronously, showing Loading only for the duration of the read.
        /// </summary>
        public WebPageContent LoadFromCache()
        {
            Status = WebPageStatus.Loading;
            WebPageContent webPageInfo = LoadWebPageInfoFromCache(link, this);
            Status = WebPageStatus.Undefined;
            return webPageInfo;
        }

        private void SaveToCache(WebPageContent webPageContent)
        {
            SaveToCache(link, webPageContent);
        }
        #region async page operation

        // async - publish
        public void AbortDownloadParseSave()
        {
            // Only the worker threads are aborted. A response that arrives later still starts a
            // new parse thread through ResponseCallback.
            Status = WebPageStatus.Undefined;
            AbortParsePageThread();
            AbortSavePageThread();
        }

        // async 
        private void AbortParsePageThread()
        {
            // Abort exceptions are swallowed and the reference is cleared, so a later call does
            // nothing.
            if (downloadParsePageThread != null)
            {
                {
                    try
                    {
                        if (downloadParsePageThread.IsAlive)
                        {
                            downloadParsePageThread.Abort();
                        }
                        downloadParsePageThread = null;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        Thread downloadParsePageThread = null;

        // async
        private void AbortSavePageThread()
        {
            if (savePageThread != null)
            {
                {
                    try
                    {
                        if (savePageThread.IsAlive)
                        {
                            savePageThread.Abort();
                        }
                        savePageThread = null;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        Thread savePageThread = null;

        // async - will parse and save after download
        public void StartDownload()
        {
            if (Status == WebPageStatus.Downloading)
            {
                return;
            }
            Status = WebPageStatus.Downloading;
            FirePageDownloadStartedEvent();

            string url = null;
            // A pending follow-up link takes precedence over the page's own link.
            if (toDownloadLink != null)
            {
                url = toDownloadLink;
            }
            else
            {
                url = link;
            }

            DoHttpWebRequest(url);
        }

        private void DoHttpWebRequest(string url)
        {
            try
            {
                // If Create or BeginGetResponse throws, the catch clears the follow-up link and
                // raises a null parsed event. WebPage_PageParsedEvent then caches a raw
                // placeholder.
                WebRequest request = WebRequest.Create(url);
                request.BeginGetResponse(new AsyncCallback(ResponseCallback), request);
            }
            catch (Exception)
            {
                Status = WebPageStatus.Undefined;

                if (toDownloadLink != null)
                {
                    toDownloadLink = null;
                }
                FirePageParsedEvent(null);
            }
        }

        /// <summary>
        /// Runs on the request's callback thread. Any earlier parse thread is aborted first, so
        /// each page has at most one.
        /// </summary>
        private void ResponseCallback(IAsyncResult result)
        {
            AbortParsePageThread();
            ParameterizedThreadStart parameterizedThreadStart = new ParameterizedThreadStart(ParsePageThrdProc);
            downloadParsePageThread = new Thread(parameterizedThreadStart);
            downloadParsePageThread.Name = "parsePageThread";
            downloadParsePageThread.Start(result);
        }

        private void ParsePageThrdProc(object o)
        {
            IAsyncResult result = o as IAsyncResult;

            string content = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)result.AsyncState;
                WebResponse response = request.EndGetResponse(result);
                using (Stream httpStream = response.GetResponseStream())
                {
                    // The buffer size comes from the stream's Length, and the body is read with a
                    // single Read call.
                    byte[] buffer = new byte[httpStream.Length];
                    httpStream.Read(buffer, 0, (int)httpStream.Length);
                    content = GetEncodingForWebPage().GetString(buffer, 0, buffer.Length);
                }
            }
            catch (Exception)
            {}

            // A request or read error leaves content null. That clears the follow-up link and ends
            // the chain with a null parsed event.
            Status = WebPageStatus.Undefined;

            if (content == null)
            {
                if (toDownloadLink != null)
                {
                    toDownloadLink = null;
                }
                FirePageParsedEvent(null);
                return;
            }

            try
            {
                FirePageDownloadedEvent();
                Status = WebPageStatus.Parsing;
                FirePageParseStartedEvent();

                HtmlDocument htmlDocument = new HtmlDocument();
                htmlDocument.LoadHtml(content);
                WebPageContent webPageInfo = Parse(htmlDocument);
                // Only the first non-null result is stored. For follow-up pages the returned value
                // is dropped and the existing content just gets a new timestamp.
                if (WebPageContent == null)
                {
                    WebPageContent = webPageInfo;
                }
                if (WebPageContent != null)
                {
                    WebPageContent.TimeStamp = DateTime.Now;
                }
            }
            catch (Exception)
            {
                // A parse failure drops the follow-up link, so the chain ends as Parsed instead of
                // continuing.
                toDownloadLink = null;
            }
            finally
            {
                if (toDownloadLink != null)
                {
                    Status = WebPageStatus.ToDownloadNextPage;
                    FirePageParsedEvent(WebPageContent);
                    StartDownload();
                }
                else
                {
                    Status = WebPageStatus.Parsed;
                    FirePageParsedEvent(WebPageContent);
                }
            }
        }

        /// <summary>
        /// Null content is replaced with a timestamped RawWebPageContent, so a failed download
        /// still leaves a raw-type cache entry.
        /// </summary>
        void WebPage_PageParsedEvent(object sender, PageParsedEventArgs e)
        {
            if (toDownloadLink == null)
            {
                WebPageContent webPageContent = e.PageContent;
                if (webPageContent == null)
                {
                    webPageContent = new RawWebPageContent();
                    webPageContent.TimeStamp = DateTime.Now;
                }
                SaveToCache(webPageContent);
            }
        }
        #endregion
    }
}
