/*
 * Fetches a Bing home page over HTTP, pulls the background image path out of its HTML, and returns
 * it as a full URL. The private GetBingImageFile downloads the page through
 * RetrieveWebPageAsString. That method starts an asynchronous request and blocks on an
 * AutoResetEvent until ResponseCallback stores the body in the shared static fileContent and
 * signals. The three public methods differ only in which page address they pass in, and every
 * failure along the way yields null rather than an exception.
 */
using System;
using System.Threading;
using System.Net;
using System.IO;

namespace GaltaDor
{
    public static class BingPhotoHelper
    {
        static string bing = "http://www.bing.com/";
        static string bingInternational = "http://www.bing.co.jp";
        static string bingUS = "http://www.bing.com/?mkt=en-US";
        static string fileContent = null;
        /// <summary>
        /// A new event is created for each request. ResponseCallback sets it in its finally block,
        /// so the waiting caller is released even when the response fails.
        /// </summary>
        static AutoResetEvent httpRequestEvent;

        static string RetrieveWebPageAsString(string query)
        {
            try
            {
                // hook up an async delegate
                var req = WebRequest.Create(query);
                // The event and fileContent are reset before BeginGetResponse because the callback
                // may run before this method reaches WaitOne.
                httpRequestEvent = new AutoResetEvent(false);
                fileContent = null;
                req.BeginGetResponse(new AsyncCallback(ResponseCallback), req);
                // have to explicitly wait here now
                httpRequestEvent.WaitOne();              
                // fileContent is reset before each request, so a failed request returns null.
                return fileContent;
            }
            catch
            {
            }
            return null;
        }

        private static void ResponseCallback(IAsyncResult result)
        {
            try
            {
                // get state back again
                var request = (HttpWebRequest)result.AsyncState;

                // end the async request
                var response = request.EndGetResponse(result);
                // Any exception while ending the request or reading the stream is swallowed, so
                // fileContent stays null for the waiting caller.
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    fileContent = reader.ReadToEnd();
                }
            }
            catch
            {
            }
            finally
            {
                // event waithandle...
                if (httpRequestEvent != null)
                {
                    httpRequestEvent.Set();
                }
            }
        }

        static string GetBingImageFile(string websiteAddress)
        {
            string content = RetrieveWebPageAsString(websiteAddress);
            if (content == null)
            {
                return null;
            }
            // Takes the text after the first g_img={url:' marker up to the next single quote. For
            // example, content containing g_img={url:'/p/a.jpg' yields "/p/a.jpg".
            string prefix = "g_img={url:'";
            int posFrom = content.IndexOf(prefix);
            if (posFrom == -1)
            {
                return null;
            }
            posFrom += prefix.Length;
            int posTo = content.IndexOf('\'', posFrom);
            if (posTo == -1)
            {
                return null;
            }
            string bingImageFile = content.Substring(posFrom, posTo - posFrom);
            // The extracted path is appended to the bing base address, whichever page was fetched.
            return bing + bingImageFile;
        }

        public static string GetBingImageFile()
        {
            return GetBingImageFile(bing);
        }

        public static string GetBingInternationalImageFile()
        {
            return GetBingImageFile(bingInternational);
        }

        public static string GetBingUSImageFile()
        {
            return GetBingImageFile(bingUS);
        }

    }
}
