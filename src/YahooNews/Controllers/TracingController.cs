/*
 * Drives a console menu that starts, resumes and manages comment tracing for one news article.
 * PullTraceNews opens the article page with Selenium, reads its context id, title, description and
 * date, saves a news row marked as tracing, and sets the class's static guid field. Menu option 1
 * then passes that guid to TraceMessages. TraceMessages runs numbered rounds, each fetching the
 * article's comment lists through a headless Chrome browser, passing every message to
 * AddJsonMessage and saving the next step number on the news row. KeepTracing resumes an
 * unfinished news row from its saved step, and errors are written as error rows through a context
 * separate from the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using System.Data.Common;
using System.Data.Entity.Validation;
using System.Text;
using YahooNews.Entities;
using System.Timers;
using YahooNews.Utilities;

namespace YahooNews.Controllers
{
    partial class TracingController
    {
        public static void Menu()
        {
            // Repeats the menu until TracingMenu returns false, which happens only for option 4.
            while (TracingMenu()) { }
        }
        private static bool TracingMenu()
        {
            Console.Clear();
            Console.WriteLine("Choose an option:");
            Console.WriteLine("1) Trace news");
            Console.WriteLine("2) Export message tracing");
            Console.WriteLine("3) Displace last tracings");
            Console.WriteLine("4) Back.");
            Console.Write("\r\nSelect an option: ");

            // Any input other than 1 to 4, including an empty line, falls to default, so the menu
            // is shown again.
            switch (Console.ReadLine())
            {
                case "1":
                    PullTraceNews();
                    // guid stays null when the news could not be stored: there is nothing to trace.
                    if (guid != null)
                    {
                        TraceMessages(guid);
                    }
                    Console.WriteLine("FINISH");
                    // Waits for a key so the FINISH line and any logged errors stay readable
                    // before the Console.Clear on the next menu pass.
                    Console.ReadKey();
                    return true;
                case "2":
                    ExportTracing();
                    return true;
                case "3":
                    DisplaceLast();
                    return true;
                case "4":
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Picks the row with the highest numMessages among news rows still marked tracing == 1,
        /// and resumes TraceMessages at its stored tracingStep. First throws if no row is still
        /// tracing.
        /// </summary>
        public static void KeepTracing()
        {
            yahooEntities ye = new yahooEntities();

            news newsItem = (from n in ye.news orderby (n.numMessages) descending where n.tracing == 1 select n).First();

            // tracingStep holds the first step not yet completed, because TraceMessages stores
            // step + 1 after each good round. A stored 37 restarts at step 37, and a null becomes
            // 0.
            TraceMessages(newsItem.guid, newsItem.tracingStep.GetValueOrDefault());
            Console.WriteLine("FINISH");
            Console.ReadKey();
        }

        /// <summary>
        /// Loads one article page and saves it as a news row ready for tracing. The ye context
        /// holds the news row and dberror holds error rows, so saving an error never commits the
        /// half-filled news entity.
        /// </summary>
        public static void PullTraceNews()
        {
            yahooEntities ye = new yahooEntities();
            yahooEntities dberror = new yahooEntities();
            Console.WriteLine("Insert URL:");
            string url = Console.ReadLine();
            news newsToInsert = new news();
            // Cleared first so a guid from an earlier call is not traced again when this call
            // fails.
            TracingController.guid = null;
            IWebDriver driver = NewsController.OpenNewsPage(dberror);
            Console.WriteLine("Pulling context, news {0}", url);
            try
            {
                driver.Url = url;
                // Gives the page one second to load before the element lookups. A missing element
                // throws NoSuchElementException, which is handled below.
                System.Threading.Thread.Sleep(1000);
                IWebElement articleContext = driver.FindElement(By.XPath(".//*[@id='Col1-0-ContentCanvas']/article"));
                // The article element's data-uuid becomes the context, the value TraceMessages
                // later puts into every message request for this article.
                string articleContextValue = articleContext.GetAttribute("data-uuid");
                string articleTitleValue = driver.Title;
                IWebElement description = driver.FindElement(By.XPath(".//html/head/meta[@name='description']"));
                string articleDescription = description.GetAttribute("content");
                IWebElement datedTime = driver.FindElement(By.XPath(".//time"));
                string datetimeValue = datedTime.GetAttribute("datetime");
                newsToInsert.context = articleContextValue;
                // The context is passed to MessagesController.DeleteMessages before the news row
                // is added, so this call runs even when a later step of this method fails.
                MessagesController.DeleteMessages(articleContextValue);
                newsToInsert.description = articleDescription;
                newsToInsert.link = url;
                newsToInsert.title = articleTitleValue;
                // guid is the text after the last '/'. A URL ending in '/world/some-story.html'
                // gives 'some-story.html', and a URL with no '/' gives -1 here, so Substring(0)
                // keeps the whole URL.
                int index = url.LastIndexOf("/");
                newsToInsert.guid = url.Substring(index + 1);
                try
                {
                    Entities.PubDate pubDateProperties = CustomParsers.InWebDateParse(datetimeValue);
                    newsToInsert.pubDate = pubDateProperties.Date;
                    newsToInsert.UTCDiff = pubDateProperties.UTCDiff;
                }
                catch (FormatException formatException)
                {
                    dberror.error.Add(new error() { description = string.Format("Unable to parse '{0}' to date format. Details: {1}", datetimeValue, formatException.ToString()), type = "Format Exception" });
                    dberror.SaveChanges();
                    Console.WriteLine("Unable to parse '{0}' to date format. Details: {1}", datetimeValue, formatException.ToString());
                    // The rethrown FormatException is caught by the general catch of the outer
                    // try, which logs it a second time and returns normally with guid still null.
                    throw;
                }
                newsToInsert.tracing = 1;//mientras no sea el ultimo setup se marca como 1
                newsToInsert.tracingStep = 0;


                ye.news.Add(newsToInsert);
                ye.SaveChanges();
                // This is stored in the static field once the news is saved, so Menu option 1 can
                // pass it to TraceMessages right after this call.
                TracingController.guid = url.Substring(index + 1);
                Console.WriteLine("Context properly parsed {0}", newsToInsert.link);
            }
            catch (OpenQA.Selenium.NoSuchElementException elementException)
            {
                Console.WriteLine("Selenium exception. Error finding context. Details: {0}", elementException);
                dberror.error.Add(new error() { description = string.Format("Selenium exception. Error finding context. Details: {0}", elementException), type = "Selenium FindElement error" });
                dberror.SaveChanges();
            }
            catch (OpenQA.Selenium.WebDriverException drException)
            {
                Console.WriteLine("Selenium exception. Error finding context. Details: {0}", drException);
                dberror.error.Add(new error() { description = string.Format("Selenium exception. Error finding context. Details: {0}", drException), type = "Selenium FindElement error" });
                dberror.SaveChanges();
                driver.Quit();
                // The replacement driver is assigned only to the local variable and is quit as the
                // method ends.
                driver = NewsController.OpenNewsPage(dberror);
            }
            catch (DbEntityValidationException dbException)
            {
                // Collects every failing entity's validation messages into one error row and also
                // prints them.
                StringBuilder errorStringBuilder = new StringBuilder();
                foreach (var entityValidationErrors in dbException.EntityValidationErrors)
                {

                    errorStringBuilder.AppendLine(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",entityValidationErrors.Entry.Entity.GetType().Name,entityValidationErrors.Entry.State));
                    Console.WriteLine("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                    entityValidationErrors.Entry.Entity.GetType().Name, entityValidationErrors.Entry.State);
                    foreach (var validationError in entityValidationErrors.ValidationErrors)
                    {
                        errorStringBuilder.AppendLine(string.Format("   - Property: \"{0}\", Error: \"{1}\"",validationError.PropertyName,validationError.ErrorMessage));
                        Console.WriteLine("- Property: \"{0}\", Error: \"{1}\"",
                        validationError.PropertyName, validationError.ErrorMessage);
                    }
                }
                dberror.error.Add(new error() { description = errorStringBuilder.ToString(), type = "Entity Validation Exception" });
                dberror.SaveChanges();
                // The driver is quit here because the rethrow leaves the method before the Quit at
                // its end. The exception also propagates out of Menu.
                driver.Quit();
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception, including the rethrown date FormatException, is logged
                // under the Selenium label and not rethrown.
                Console.WriteLine("Selenium exception. Error finding context. Details: {0}", ex);
                dberror.error.Add(new error() { description = string.Format("Selenium exception. Error finding context. Details: {0}", ex), type = "Selenium FindElement error" });
                dberror.SaveChanges();
            }
            driver.Quit();
        }

        /// <summary>
        /// Traces the messages of the news row with this guid in rounds numbered from currentStep
        /// to 143, so a fresh start runs 144 rounds. First throws if no row has this guid. When the
        /// loop ends, the row is marked processed = 1 and tracing = 2.
        /// </summary>
        public static void TraceMessages(string guid, int currentStep = 0)
        {
            yahooEntities ye = new yahooEntities();
            yahooEntities errorExecute = new yahooEntities();
            // newsItem is loaded once and stays tracked by ye. Changes to numMessages or
            // tracingStep made in any round are written by the next ye.SaveChanges that runs.
            news newsItem = ye.news.First(n => n.guid == guid);
            int step;
            for (step = currentStep; step < 144; step++)
            {
                Console.WriteLine("-----------------------------------------------------------------------------------");
                Console.WriteLine("------------------------------STARTING STEP {0}------------------------------------", step);
                Console.WriteLine("-----------------------------------------------------------------------------------");
                Console.WriteLine("-------------------------START TIME: {0}---------------------------------", DateTime.Now.ToString());
                Console.WriteLine("-----------------------------------------------------------------------------------");
                Console.WriteLine("-----------------------GUID: {0}-----------------------------------------------", guid);
                Console.WriteLine("-----------------------------------------------------------------------------------");
                List<message> actualMessages = ye.message.Where(m => m.contextId == newsItem.context).ToList();

                JObject contextJOBject = JObject.Parse(JsonConvert.SerializeObject(newsItem));

                ChromeOptions options = new ChromeOptions();
                options.AddArgument("headless");
                options.AddArgument("no-sandbox");
                // A new headless browser is created on every round, including retried rounds, and
                // quit at the round's end.
                IWebDriver driver = new ChromeDriver(Settings.ChromeDriverDir, options);
                // startTime, in Unix seconds, is taken once per round and passed with the step to
                // AddJsonMessage for every message of that round.
                long startTime = DateTimeOffset.Now.ToUnixTimeSeconds();
                try
                {
                    string canvassURL = Settings.NewsSiteUrl + "/_td/api/resource/canvass.getMessageListForContext_ns;apiVersion=v1;context={0};count=20;index=null;lang=en-US;namespace=yahoo_content;oauthConsumerKey=frontpage.oauth.canvassKey;oauthConsumerSecret=frontpage.oauth.canvassSecret;returnMeta=true";
                    // In this template {0} receives the context and {1} receives the loop counter
                    // followed by a literal 9. So i = 1 gives an offset of 19, and i = 97 gives
                    // 979.
                    string popularCanvassURL = Settings.NewsSiteUrl + "/_td/api/resource/canvass.getMessageListForContext_ns;apiVersion=v1;context={0};count=20;index=v%3D1%3As%3Dpopular%3Asl%3D000000%3Aoff%3D{1}9;lang=en-US;namespace=yahoo_content;oauthConsumerKey=frontpage.oauth.canvassKey;oauthConsumerSecret=frontpage.oauth.canvassSecret;returnMeta=true";
                    //Parse CurrentJSON
                    canvassURL = String.Format(canvassURL, newsItem.context);
                    driver.Url = canvassURL;
                    driver.Manage().Window.Maximize();
                    // Chrome shows the API response as text inside a pre element, which is read
                    // and parsed as JSON.
                    IWebElement contents = driver.FindElement(By.XPath("/html/body/pre"));
                    dynamic data = JsonConvert.DeserializeObject(contents.GetAttribute("innerText"));
                    // total.count from the first list becomes numMessages, the value KeepTracing
                    // orders by.
                    int total = data.total.count;
                    newsItem.numMessages = total;
                    // The message's running position across the first list and all popular pages of
                    // this round, starting at 1. It does not restart per page.
                    int position = 1;
                    foreach (var current in data.canvassMessages)
                    {
                        AddJsonMessage(current, position, startTime, step);
                        //parse info nueva
                        position++;
                    }
                    // i runs over the odd values 1, 3, up to 97. That makes 49 popular-list
                    // requests after the first list, 50 requests per round in all.
                    for (int i = 1; i <= 98; i += 2)
                    {
                        string popularCanvass = string.Format(popularCanvassURL, newsItem.context, i);
                        driver.Url = popularCanvass;
                        driver.Manage().Window.Maximize();
                        contents = driver.FindElement(By.XPath("/html/body/pre"));
                        data = JsonConvert.DeserializeObject(contents.Text);
                        foreach (var current in data.canvassMessages)
                        {
                            AddJsonMessage(current, position, startTime, step);
                            position++;
                        }
                    }
                    // Saved only after every page of the round has been read. If anything throws
                    // earlier, tracingStep keeps its previous value.
                    newsItem.tracingStep = step + 1;
                    ye.SaveChanges();
                }
                catch (DbEntityValidationException dbException)
                {
                    // Decrementing here cancels the loop's step++, so the same step is retried
                    // after the usual pause with a new browser.
                    step--;
                    StringBuilder errorStringBuilder = new StringBuilder();
                    foreach (var entityValidationErrors in dbException.EntityValidationErrors)
                    {
                        errorStringBuilder.AppendLine(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:", entityValidationErrors.Entry.Entity.GetType().Name, entityValidationErrors.Entry.State));
                        foreach (var validationError in entityValidationErrors.ValidationErrors)
                        {
                            errorStringBuilder.AppendLine(string.Format("   - Property: \"{0}\", Error: \"{1}\"", validationError.PropertyName, validationError.ErrorMessage));
                        }
                    }
                    // Error rows go through errorExecute rather than ye, so they are committed
                    // without the changes still pending in ye.
                    errorExecute.error.Add(new error() { description = errorStringBuilder.ToString(), type = "Entity Validation Exception" });
                    Console.WriteLine("Entity validation exception. News: {0}. Details: {1}", newsItem.link,errorStringBuilder.ToString());
                    errorExecute.error.Add(new error() { description = string.Format("ERROR PARSING MESSAGES, ALL MESSAGES WAS DELETED DELETED FOR NEWS \"{0}\"", newsItem.link), type = "ROLLBACK" });
                    for(int i = 0; i<50; i++)
                    {
                        Console.WriteLine("ERROR PARSING MESSAGES, ALL MESSAGES WILL BE DELETED DELETED FOR NEWS \"{0}\"", newsItem.link);   
                    }
                    // This five-second pause comes before the error rows are saved and adds to the
                    // 150-second pause that ends every round.
                    System.Threading.Thread.Sleep(5000);
                    errorExecute.SaveChanges();
                }
                catch (Exception e)
                {
                    // Any other exception, whether from the browser, the JSON or AddJsonMessage,
                    // also repeats the same step.
                    step--;
                    Console.WriteLine("Selenium exception: Error finding element.");
                    errorExecute.error.Add(new error() { description = string.Format("Selenium exception. Error finding element. Details: {0}", e), type = "Selenium FindElement error" });
                    errorExecute.error.Add(new error() { description = string.Format("ERROR PARSING MESSAGES, ALL MESSAGES WAS DELETED DELETED FOR NEWS \"{0}\"", newsItem.link), type = "ROLLBACK" });
                    for (int i = 0; i < 50; i++)
                    {
                        Console.WriteLine("ERROR PARSING MESSAGES, ALL MESSAGES WILL BE DELETED DELETED FOR NEWS \"{0}\"", newsItem.link);
                    }
                    System.Threading.Thread.Sleep(5000);
                    errorExecute.SaveChanges();
                }
                // Every round ends with quitting the browser and a 150-second wait, whether it
                // failed or not and including the last. A 144-round trace therefore spends at
                // least six hours waiting.
                driver.Quit();
                System.Threading.Thread.Sleep(150000);//2,5 min
            }
            // Reached only once step reaches 144. A step that fails every time keeps the loop
            // going. tracing = 2 removes the row from KeepTracing's query, which selects only
            // tracing == 1.
            newsItem.processed = 1;
            newsItem.tracing = 2;
            ye.SaveChanges();
        }
    }
}
