/*
 * Runs a console menu that collects news items from the site's RSS feeds into the database and
 * then adds data to them by driving a headless Chrome browser. Feed items are stored once by guid
 * or link. PullContexts then opens each stored item that has no context and saves the data-uuid of
 * the page's article element. PullNumMessages uses that saved context to request a comment list
 * and stores its total count, so contexts must be pulled first, as ParseNews does. Most methods
 * open two entity contexts, one for news rows and one for error rows, and every failure is both
 * printed and stored as an error row.
 */
using Newtonsoft.Json;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using System;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Xml;
using YahooNews.Entities;
using YahooNews.Utilities;

namespace YahooNews.Controllers
{
    /// <summary>
    /// All members are static and keep no state between calls; each operation creates its own
    /// entity contexts and, where needed, its own Chrome driver.
    /// </summary>
    class NewsController
    {
        public static void Menu()
        {
            bool inMenu = true;
            // The menu is redrawn after each action until NewsMenu returns false, which only
            // option 6 does.
            while (inMenu)
            {
                inMenu = NewsMenu();
            }
        }
   
        private static bool NewsMenu()
        {
            Console.Clear();
            Console.WriteLine("Choose an option:");
            Console.WriteLine("1) Pull news.");
            Console.WriteLine("2) Parse news.");
            Console.WriteLine("3)   - Pull contexts.");
            Console.WriteLine("4)   - Pull number of messages.");
            Console.WriteLine("5) Get statistics.");
            Console.WriteLine("6) Back.");
            Console.Write("\r\nSelect an option: ");

            // Any other input, including an empty line, falls to default and simply redraws the
            // menu.
            switch (Console.ReadLine())
            {
                case "1":
                    // The four feeds are pulled one after another. An exception from one of them,
                    // such as a failed download, leaves the later feeds unpulled and propagates
                    // out of the menu.
                    PullNews(Settings.NewsSiteUrl + "/rss/");
                    PullNews(Settings.NewsSiteUrl + "/rss/mostviewed");
                    PullNews(Settings.NewsSiteUrl + "/rss/politics/");
                    PullNews(Settings.NewsSiteUrl + "/rss/coronavirus");
                    return true;
                case "2":
                    ParseNews();
                    return true;
                case "3":
                    PullContexts();
                    return true;
                case "4":
                    PullNumMessages();
                    return true;
                case "5":
                    PrintStatistics();
                    return true;
                case "6":
                    return false;
                default:
                    return true;
            }
        }

        public static void PullNews(string RSS_url)
        {
            // Error rows are saved on a separate context so they are committed apart from pending
            // news rows. Calling SaveChanges on the news context after a validation failure would
            // try to save the same invalid entity again.
            yahooEntities context = new yahooEntities();
            yahooEntities yahoodbErr = new yahooEntities();
            
            XmlDocument xml = new XmlDocument();
            // Load fetches and parses the feed from the URL; a network or XML error is not caught
            // here.
            xml.Load(RSS_url);

            XmlNodeList itemNodes = xml.SelectNodes("rss/channel/item");

            foreach (XmlNode item in itemNodes) {
                news newsItem = new news();
                // A missing child element becomes an empty string rather than null, so every field
                // is set.
                newsItem.title = item.SelectSingleNode("title") != null ? item.SelectSingleNode("title").InnerText : "";
                newsItem.link = item.SelectSingleNode("link") != null ? item.SelectSingleNode("link").InnerText : "";
                newsItem.description = item.SelectSingleNode("description") != null ? item.SelectSingleNode("description").InnerText : "";
                newsItem.guid = item.SelectSingleNode("guid") != null ? item.SelectSingleNode("guid").InnerText : "";
                newsItem.source = item.SelectSingleNode("source") != null ? item.SelectSingleNode("source").InnerText : "";
                string pubDateStr = item.SelectSingleNode("pubDate") != null ? item.SelectSingleNode("pubDate").InnerText : "";

                //filter news not from Yahoo (i.e. AP)
                var uri = new Uri(newsItem.link);
                var host = uri.Host;
                                                                               
                // The date is parsed before the duplicate and host checks, so an item with an
                // unreadable date is logged and skipped even if it would have been filtered out.
                try
                {
                    PubDate pubDate = CustomParsers.PubDateParse(pubDateStr);
                    newsItem.pubDate = pubDate.Date;
                    newsItem.UTCDiff = pubDate.UTCDiff;
                }
                catch (FormatException e)
                {
                    yahoodbErr.error.Add(new error { description = string.Format("Unable to parse '{0}' to date format. Details: {1}", pubDateStr, e.ToString()), type = "Format Exception" });
                    yahoodbErr.SaveChanges();
                    Console.WriteLine("Unable to parse '{0}' to date format. Details: {1}", pubDateStr, e.ToString());
                    // The item is skipped after logging, and the rest of the feed is pulled.
                    continue;
                }                

                // Two conditions must hold: no stored row may share this guid or link, and the
                // host must be the news site's. The check runs against the database only, so an
                // item that appears twice in one feed is not yet saved and would be added twice.
                if (!context.news.Any(n => n.guid == newsItem.guid || n.link == newsItem.link) && host == new Uri(Settings.NewsSiteUrl).Host)
                {
                    // Add writes nothing yet; the SaveChanges below commits the item. That
                    // SaveChanges also runs for items that were not added, and then it has nothing
                    // to save.
                    context.news.Add(newsItem);
                    Console.WriteLine("Added news item: {0}", newsItem.guid);
                }

                //show errors
                try
                {
                    context.SaveChanges();
                }
                catch (System.Data.Entity.Validation.DbEntityValidationException e)
                {
                    // The message lists each failing entity with its property errors indented
                    // beneath it, and the text is stored as one error row.
                    var sb = new StringBuilder();

                    foreach (var eve in e.EntityValidationErrors)
                    {
                        sb.AppendLine(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:", eve.Entry.Entity.GetType().Name, eve.Entry.State));
                        Console.WriteLine("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:", eve.Entry.Entity.GetType().Name, eve.Entry.State);
                        foreach (var ve in eve.ValidationErrors)
                        {
                            sb.AppendLine(string.Format("   - Property: \"{0}\", Error: \"{1}\"", ve.PropertyName, ve.ErrorMessage));
                            Console.WriteLine("- Property: \"{0}\", Error: \"{1}\"", ve.PropertyName, ve.ErrorMessage);
                        }
                    }
                    yahoodbErr.error.Add(new error { description = sb.ToString(), type = "Entity Validation Exception" });
                    yahoodbErr.SaveChanges();
                    // The rethrow stops the loop, so later items in this feed are not pulled and
                    // the exception reaches the caller.
                    throw;
                }
            }
        }

        public static void ParseNews()
        {
            // Contexts must be pulled first, because PullNumMessages selects only items whose
            // context is already set.
            PullContexts();
            PullNumMessages();

            Console.WriteLine("\nNews Properly parsed");

            Console.WriteLine("\nPress any key to continue...");
            Console.ReadKey();
        }

        public static void PullContexts()
        {
            yahooEntities context = new yahooEntities();
            yahooEntities yahoodbErr = new yahooEntities();

            // Only items without a context are selected, so an item that failed on an earlier run
            // is tried again on the next one.
            var newsItems = from news in context.news
                            where string.IsNullOrEmpty(news.context) 
                            select news;

            // One browser is opened for the whole batch and reused for every item.
            var _chromeDriver = OpenNewsPage(yahoodbErr);
            int total = newsItems.Count();
            int n = 1;
            // ToList loads all rows first, so no query stays open while SaveChanges runs for each
            // item. The total comes from a separate count query; with 10 rows the progress reads 1
            // of 10 through 10 of 10.
            foreach (var newsItem in newsItems.ToList())
            {
                Console.WriteLine("Pulling context, news {0} of {1}", n, total);
                try
                {
                    _chromeDriver.Url = newsItem.link;
                    // The one-second wait gives the page time to render before the article element
                    // is looked up.
                    System.Threading.Thread.Sleep(1000);
                    IWebElement divTag = _chromeDriver.FindElement(By.XPath(@".//*[@id='Col1-0-ContentCanvas']/article"));
                    string context_uuid = divTag.GetAttribute("data-uuid");
                    newsItem.context = context_uuid;
                    // Saving after each item keeps the contexts already found, even if a later
                    // item ends the run.
                    context.SaveChanges();
                    Console.WriteLine("Context properly parsed {0}", newsItem.link);
                }
                catch (NoSuchElementException exception)
                {
                    // NoSuchElementException is a WebDriverException, so it has to be caught
                    // first. A page without the article element is only logged, and the same
                    // browser goes on to the next item.
                    Console.WriteLine("Selenium exception. Error finding context. Details: {0}", exception);
                    yahoodbErr.error.Add(new error { description = string.Format("Selenium exception. Error finding context. Details: {0}", exception), type = "Selenium FindElement error" });
                    yahoodbErr.SaveChanges();
                }
                catch (WebDriverException exception)
                {
                    // Any other driver failure restarts Chrome. If reopening fails, the exception
                    // leaves PullContexts.
                    Console.WriteLine("Selenium exception. Error finding context. Details: {0}", exception);
                    yahoodbErr.error.Add(new error { description = string.Format("Selenium exception. Error finding context. Details: {0}", exception), type = "Selenium FindElement error" });
                    yahoodbErr.SaveChanges();
                    //Close old Chrome and reopen
                    _chromeDriver.Quit();
                    _chromeDriver = OpenNewsPage(yahoodbErr);
                }
                catch (Exception exception)
                {
                    // Remaining exceptions are logged under the same type, and the loop continues
                    // with the same browser.
                    Console.WriteLine("Selenium exception. Error finding context. Details: {0}", exception);
                    yahoodbErr.error.Add(new error { description = string.Format("Selenium exception. Error finding context. Details: {0}", exception), type = "Selenium FindElement error" });
                    yahoodbErr.SaveChanges();
                }
                // The counter is increased after every item, whether it succeeded or failed, so
                // the progress stays in step with the list.
                n++;                    
            }            
            _chromeDriver.Quit();
        }

        public static void PullNumMessages()
        {
            yahooEntities context = new yahooEntities();
            yahooEntities yahoodbErr = new yahooEntities();

            // Only unprocessed items that have a context and fewer than 1000 stored messages are
            // refreshed. Once an item's count reaches 1000 it leaves this set and appears in the
            // statistics instead.
            var newsItems = from news in context.news
                            where !string.IsNullOrEmpty(news.context) 
                            && news.processed == 0 
                            && news.numMessages < 1000
                            select news;
           
            var options = new ChromeOptions();
            options.AddArgument("headless");
            options.AddArgument("no-sandbox");
            // This driver opens no start page and does not pass through the consent step in
            // OpenNewsPage.
            IWebDriver _chromeDriver = new ChromeDriver(Settings.ChromeDriverDir, options);
            _chromeDriver.Manage().Window.Maximize();

            int total = newsItems.Count();
            int n = 1;
            foreach (var newsItem in newsItems.ToList())
            {
                Console.WriteLine("Pulling number of messages, news {0} of {1}", n, total);
                try
                {
                    // {0} is the only placeholder, and it receives the stored context value; every
                    // other segment is sent unchanged.
                    string commentsUrl = Settings.NewsSiteUrl + "/_td/api/resource/canvass.getMessageListForContext_ns;apiVersion=v1;context={0};count=20;index=null;lang=en-US;namespace=yahoo_content;oauthConsumerKey=frontpage.oauth.canvassKey;oauthConsumerSecret=frontpage.oauth.canvassSecret;returnMeta=true";
                    commentsUrl = string.Format(commentsUrl, newsItem.context);
                    _chromeDriver.Url = commentsUrl;

                    // The response body is read from the pre element in which the browser shows a
                    // raw text response.
                    IWebElement commentsResponse = _chromeDriver.FindElement(By.XPath(@"/html/body/pre"));
                    string commentsJSON = commentsResponse.GetAttribute("innerText");

                    dynamic data = JsonConvert.DeserializeObject(commentsJSON);
                    // The count is read dynamically from total.count. A missing field, a value
                    // that is not a number or a body that is not JSON throws into the catch below,
                    // and the stored count stays unchanged.
                    int numMessages = data.total.count;

                    newsItem.numMessages = numMessages;
                    context.SaveChanges();
                    Console.WriteLine("Num messages properly parsed for news: {0}", newsItem.link);
                }
                catch(Exception e)
                {
                    // Failures are logged per item and the loop goes on, so one bad response does
                    // not stop the batch.
                    yahoodbErr.error.Add(new error { description = string.Format("Error pulling number of messages for news: {0}. Details: {1}", newsItem.link, e.ToString()), type = "Error pulling number of messages" });
                    yahoodbErr.SaveChanges();
                    Console.WriteLine("Error pulling number of messages for news: {0}. Details: {1}", newsItem.link, e.ToString());
                }

                n++;
            }
            // Quit ends the browser and its driver, as in PullContexts.
            _chromeDriver.Quit();
        }
                
        private static void PrintStatistics()
        {
            yahooEntities context = new yahooEntities();

            // Each figure is a separate query against the table's current contents.
            var totalNews = context.news.Count();
            Console.WriteLine("Total number of news: {0}", totalNews);

            var processedNews = context.news.Where(n => n.processed == 1).Count();
            Console.WriteLine("Number of news processed: {0}", processedNews);

            // These are the unprocessed items with 1000 or more messages, which PullNumMessages no
            // longer selects.
            var toProcessMoreThan1000 = context.news.Where(n => n.numMessages >= 1000 && n.processed == 0).Count();
            Console.WriteLine("Number of non processed news having more than 1000 messages: {0}", toProcessMoreThan1000);

            Console.WriteLine("\nPress any key to continue...");
            Console.ReadKey();
        }

        /// <summary>
        /// The driver is returned after the consent button is clicked, or at once where no consent
        /// page is shown. Any other failure quits the browser and propagates, which aborts
        /// PullContexts.
        /// </summary>
        internal static IWebDriver OpenNewsPage(yahooEntities yahoodbErr)
        {
            var options = new ChromeOptions();
            options.AddArgument("headless");
            options.AddArgument("no-sandbox");
            IWebDriver _chromeDriver = new ChromeDriver(Settings.ChromeDriverDir, options);
            // The start page is loaded first so that a consent page, where one is shown, can be
            // answered before any news link is visited.
            _chromeDriver.Url = Settings.NewsSiteUrl;
            _chromeDriver.Manage().Window.Maximize();
            try
            {
                /*
                 Pressing the button "Agree and continue" is required only for EU countries, including physical local IP EU
                 Using a VPN for EU country should bypass this.
                */
                IWebElement continueNewsBtn = _chromeDriver.FindElement(By.XPath(@".//*[@id='consent-page']/div/div/div/div[3]/div/form/button[1]"));
                continueNewsBtn.Click();
                // The three-second wait lets the news page load after the click before the driver
                // is handed back.
                System.Threading.Thread.Sleep(3000);
                return _chromeDriver;
            }
            catch (NoSuchElementException)
            {
                // Outside the EU the news page opens without a consent page.
                return _chromeDriver;
            }
            catch (Exception exception)
            {
                Console.WriteLine("Selenium exception. Error finding consent button. Details: {0}", exception);
                yahoodbErr.error.Add(new error { description = string.Format("Selenium exception. Error finding consent button. Details: {0}", exception), type = "Selenium Find Element error" });
                yahoodbErr.SaveChanges();
                // The browser is quit before the rethrow, because the caller never receives this
                // driver and could not close it.
                _chromeDriver.Quit();
                throw;
            }
        }
    }
}
