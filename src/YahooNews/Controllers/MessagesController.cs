/*
 * Drives a console workflow that scrapes comment threads for stored news items through headless
 * Chrome, saves each comment as a message row, and later fills in each author's message count.
 * PullMessages() selects unprocessed news and hands each guid to PullMessages(string), which reads
 * a first page plus 49 indexed pages of JSON and passes every entry, with a running position, to
 * AddJsonMessage. Each method opens its own yahooEntities contexts, and error rows go through a
 * second context so they are saved apart from the changes that failed. On failure the handlers
 * log, pause and call DeleteMessages, which removes the item's messages and resets processed to 0
 * so a later run picks it up again.
 */
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Net.Sockets;
using System.Drawing;
using System.Data.Entity;
using System.Threading;
using YahooNews.Utilities;

namespace YahooNews.Controllers
{
    /// <summary>
    /// Stateless: every method builds its own contexts and, where needed, its own browser, so
    /// nothing is shared between calls except the database.
    /// </summary>
    class MessagesController
    {
        /// <summary>
        /// Redraws the menu until MessagesMenu returns false, which only option 5 does.
        /// </summary>
        public static void Menu()
        {
            bool repeat = true;
            while (repeat)
            {
                repeat = MessagesMenu();
            }
        }

        private static bool MessagesMenu()
        {
            Console.Clear();
            Console.WriteLine("Choose an option:");
            Console.WriteLine("1) Pull messages.");
            Console.WriteLine("2) Pull author num message.");
            Console.WriteLine("3) Print messages.");
            Console.WriteLine("4) Print statistics.");
            Console.WriteLine("5) Back.");
            Console.Write("\r\nSelect an option: ");

            // Unknown input falls to default and returns true, so the menu is simply shown again.
            switch (Console.ReadLine())
            {
                case "1":
                    PullMessages();
                    return true;
                case "2":
                    PullAuthorNumMessages();
                    return true;
                case "3":
                    PrintMessages();
                    return true;
                case "4":
                    PrintStatistics();
                    return true;
                case "5":
                    return false;
                default:
                    return true;
            }
        }


        public static void PullMessages()
        {
            yahooEntities db = new yahooEntities();
            // Error rows use this second context so that saving them never depends on the state of
            // the context doing the work.
            yahooEntities dberror = new yahooEntities();

            // Deferred query, enumerated by the foreach: only news with processed 0, a non-empty
            // context and at least 1000 messages. Items reset to 0 by DeleteMessages qualify again
            // on the next run.
            var news = db.news.Where(n => n.processed == 0 && n.context!= string.Empty && n.numMessages >= 1000);
            
            foreach (var n in news)
            {
                try
                {
                    // The inner method rethrows after its own logging and rollback, so a failing
                    // item reaches this handler with its messages already deleted once; the loop
                    // then moves on to the next item.
                    PullMessages(n.guid);
                }
                catch (Exception e)
                {
                    // Logs the failure, then repeats the rollback, so a failed item is logged and
                    // deleted again here as well as by the inner handlers.
                    Console.WriteLine("Error parsing messages from {0}. Details: {1}",n.link, e.ToString());
                    dberror.error.Add(new error { description = String.Format("Error parsing messages from {0}. Details: {1}", n.link, e.ToString()), type = "Parse from URL exception." });
                    dberror.error.Add(new error { description = String.Format("ERROR PARSING MESSAGES, ALL MESSAGES WAS DELETED DELETED FOR NEWS \"{0}\"", n.link), type = "ROLLBACK" });
                    for (int i = 0; i < 50; i++)
                    {
                        Console.WriteLine("ERROR PARSING MESSAGES, ALL MESSAGES WILL BE DELETED DELETED FOR NEWS \"{0}\"", n.link);
                    }
                    Thread.Sleep(5000);
                    // Runs before dberror.SaveChanges, so the error rows are written only after
                    // the deletion has finished.
                    DeleteMessages(n.context);
                    dberror.SaveChanges();
                }
            }
        }
        

        /// <summary>
        /// Scrapes one news item's comments. The browser is created before the lookup, and First
        /// throws if no news has this guid; that happens outside the try, so no rollback runs for
        /// it.
        /// </summary>
        public static void PullMessages(string newsGuid)
        {
            ChromeOptions optionHeadless = new ChromeOptions();
            optionHeadless.AddArgument("headless");
            optionHeadless.AddArgument("no-sandbox");
            IWebDriver driver = new ChromeDriver(Settings.ChromeDriverDir, optionHeadless);
            
            yahooEntities db = new yahooEntities();
            yahooEntities dberror = new yahooEntities();

            var news = db.news.Where(n => n.guid == newsGuid).First();
            
            // Taken once, so every message stored in this run carries the same timestamp.
            long unixTimeStamp = DateTimeOffset.Now.ToUnixTimeSeconds();
            try
            {
                // Two request templates: {0} takes the news context; the second also puts the page
                // number into the index parameter in front of a literal 9, so page 1 gives "19"
                // and page 97 gives "979".
                string messageUrlStr = Settings.NewsSiteUrl + @"/_td/api/resource/canvass.getMessageListForContext_ns;apiVersion=v1;context={0};count=20;index=null;lang=en-US;namespace=yahoo_content;oauthConsumerKey=frontpage.oauth.canvassKey;oauthConsumerSecret=frontpage.oauth.canvassSecret;returnMeta=true";
                string messageUrlStrIndex = Settings.NewsSiteUrl + @"/_td/api/resource/canvass.getMessageListForContext_ns;apiVersion=v1;context={0};count=20;index=v%3D1%3As%3Dpopular%3Asl%3D000000%3Aoff%3D{1}9;lang=en-US;namespace=yahoo_content;oauthConsumerKey=frontpage.oauth.canvassKey;oauthConsumerSecret=frontpage.oauth.canvassSecret;returnMeta=true";

                messageUrlStr = String.Format(messageUrlStr, news.context); //(index)
                driver.Url = messageUrlStr;
                driver.Manage().Window.Maximize();
                // The JSON response is read as text from the pre element the browser shows it in;
                // FindElement throws if that element is missing, which lands in the general catch.
                IWebElement contents = driver.FindElement(By.XPath("/html/body/pre"));

                // Parsed as dynamic, so a missing canvassMessages field only fails at the foreach,
                // also in the general catch.
                dynamic data = JsonConvert.DeserializeObject(contents.GetAttribute("innerText"));

                // Position is a running counter across all requests: the first page fills 1, 2, …,
                // and indexed pages continue from where it stopped.
                int position = 1;
                foreach (var message in data.canvassMessages)
                {
                    AddJsonMessage(message, position, unixTimeStamp);
                    position++;
                }

                //Using page index -> onlu adds a total of 1000 messages.
                int page = 1;
                // Page takes the odd values 1, 3, …, 97, i.e. 49 requests; with the first one that
                // makes 50 requests of count=20, up to 1000 messages.
                while (page <= 98) //Set this value to calculate how many messages are published by page. (Set 98 to enlarge execution time).
                {
                    string pageUrlStr = String.Format(messageUrlStrIndex, news.context, page); //(index)
                    driver.Url = pageUrlStr;
                    driver.Manage().Window.Maximize();
                    contents = driver.FindElement(By.XPath("/html/body/pre"));

                    // Reads the element's Text here instead of its innerText attribute; both
                    // return the pre element's content.
                    data = JsonConvert.DeserializeObject(contents.Text);

                    foreach (var message in data.canvassMessages)
                    {
                        AddJsonMessage(message, position, unixTimeStamp);
                        position++;
                    }
                    page = page + 2;
                }



                // Set and saved only after every page has been stored; PullAuthorNumMessages and
                // the print methods rely on processed = 1, and PullMessages() skips the item from
                // then on.
                news.processed = 1;
                db.SaveChanges();
            }
            catch (DbEntityValidationException dbEx)
            {
                // Reached by this method's own SaveChanges or by one rethrown from AddJsonMessage;
                // flattens every entity's property errors into one text for the error row.
                StringBuilder sb = new StringBuilder();

                foreach (var validationErrors in dbEx.EntityValidationErrors)
                {
                    sb.AppendLine(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        validationErrors.Entry.Entity.GetType().Name, validationErrors.Entry.State));

                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        sb.AppendLine(string.Format("   - Property: \"{0}\", Error: \"{1}\"",
                            validationError.PropertyName, validationError.ErrorMessage));
                    }
                }
                dberror.error.Add(new error { description = sb.ToString(), type = "Entity Validation Exception" });
                Console.WriteLine("Entity validation exception. News: {0}. Details: {1}", news.link, sb.ToString());
                dberror.error.Add(new error { description = String.Format("ERROR PARSING MESSAGES, ALL MESSAGES WAS DELETED DELETED FOR NEWS \"{0}\"", news.link), type = "ROLLBACK" });
                for (int i = 0; i < 50; i++)
                {
                    Console.WriteLine("ERROR PARSING MESSAGES, ALL MESSAGES WILL BE DELETED DELETED FOR NEWS \"{0}\"", news.link);
                }
                Thread.Sleep(5000);
                // Removes every message stored for this context and resets processed, then the
                // error rows are saved, the browser is quit and the exception is rethrown to the
                // caller.
                DeleteMessages(news.context);
                dberror.SaveChanges();
                driver.Quit();
                throw;
            }
            catch (Exception e)
            {
                // Catches every other failure (missing element, bad JSON, dynamic binding,
                // database errors) with the same rollback; the console text names Selenium
                // whatever the actual cause.
                Console.WriteLine("Selenium exception: Error finding element.");
                dberror.error.Add(new error { description = String.Format("Selenium exception. Error finding element. Details: {0}", e), type = "Selenium FindElement error" });
                dberror.error.Add(new error { description = String.Format("ERROR PARSING MESSAGES, ALL MESSAGES WAS DELETED DELETED FOR NEWS \"{0}\"", news.link), type = "ROLLBACK" });
                for (int i = 0; i < 50; i++)
                {
                    Console.WriteLine("ERROR PARSING MESSAGES, ALL MESSAGES WILL BE DELETED DELETED FOR NEWS \"{0}\"", news.link);
                }
                Thread.Sleep(5000);
                DeleteMessages(news.context);
                dberror.SaveChanges();
                driver.Quit();
                throw;
            }
            
            // The browser and its driver are quit here on success, and in each catch before the
            // rethrow.
            driver.Quit();
        }


        /// <summary>
        /// Maps one dynamic JSON comment onto a new message row and saves it on its own context, so
        /// each message is committed separately and earlier ones stay stored if a later one fails,
        /// until a rollback deletes them.
        /// </summary>
        public static void AddJsonMessage(dynamic jsonMessage, int position, long unixTimeStamp)
        {
            yahooEntities db = new yahooEntities();
            yahooEntities dberror = new yahooEntities();
            message message = new message();


            // These reads run before the try, so a missing nested object (for example
            // meta.author.image) throws at run time and goes straight to the caller's handler
            // without this method's rollback.
            Console.WriteLine("Processing message {0}", jsonMessage.messageId);
            message.contextId = jsonMessage.contextId;
            message.messageId = jsonMessage.messageId;
            message.@namespace = jsonMessage.@namespace;
            message.meta_type = jsonMessage.meta.type;
            message.meta_author_guid = jsonMessage.meta.author.guid;
            message.meta_author_userType = jsonMessage.meta.author.userType;
            message.meta_author_nickname = jsonMessage.meta.author.nickname;
            message.meta_author_image_url = jsonMessage.meta.author.image.url;
            message.meta_author_image_height = jsonMessage.meta.author.image.height;
            message.meta_author_image_width = jsonMessage.meta.author.image.width;
            message.meta_author_userCategory = jsonMessage.meta.author.userCategory;

            message.meta_createdAt = jsonMessage.meta.createdAt;
            message.meta_updatedAt = jsonMessage.meta.updatedAt;
            message.meta_contextInfo_url = jsonMessage.meta.contextInfo.url;
            message.meta_contextInfo_displayText = jsonMessage.meta.contextInfo.displayText;
            message.meta_scoreAlgo = jsonMessage.meta.scoreAlgo;
            message.meta_visibility = jsonMessage.meta.visibility;
            message.meta_locale_region = jsonMessage.meta.locale.region;
            message.meta_locale_lang = jsonMessage.meta.locale.lang;
            // Mentions, tags and userLabels are kept as their raw JSON text, not split into
            // columns.
            message.meta_mentions = jsonMessage.meta.mentions.ToString(); //(Json del campo mentions en formato String);
            message.meta_messageEntity = jsonMessage.meta.messageEntity;
            message.details_userText = jsonMessage.details.userText;
            message.tags = jsonMessage.tags.ToString(); //(Json del campo tags en formato String);
            message.userLabels = jsonMessage.userLabels.ToString(); //(Json del campo userLabels en formato String);

            message.reactionStats_upVoteCount = jsonMessage.reactionStats.upVoteCount;
            message.reactionStats_downVoteCount = jsonMessage.reactionStats.downVoteCount;
            message.reactionStats_abuseVoteCount = jsonMessage.reactionStats.abuseVoteCount;
            message.reactionStats_replyCount = jsonMessage.reactionStats.replyCount;

            message.lastActivity_activityAt = jsonMessage.lastActivity.activityAt;
            message.lastActivity_activityAuthor_guid = jsonMessage.lastActivity.activityAuthor.guid;
            message.lastActivity_activityAuthor_userType = jsonMessage.lastActivity.activityAuthor.userType;
            message.lastActivity_activityAuthor_nickname = jsonMessage.lastActivity.activityAuthor.nickname;
            message.lastActivity_activityAuthor_image_url = jsonMessage.lastActivity.activityAuthor.image.url;
            message.lastActivity_activityAuthor_image_height = jsonMessage.lastActivity.activityAuthor.image.height;
            message.lastActivity_activityAuthor_image_width = jsonMessage.lastActivity.activityAuthor.image.width;
            message.lastActivity_activityAuthor_userCategory = jsonMessage.lastActivity.activityAuthor.userCategory;
            
            
            message.index = jsonMessage.index;
            // Position and timestamp come from the caller; everything else is copied from the
            // JSON.
            message.position = position;
            message.timestamp = unixTimeStamp;

            //duplicate

            try
            {
                // Duplicates are detected by messageId only; a repeated message is logged and
                // skipped, not treated as a failure, and the caller still advances the position.
                if (!db.message.Any(m => m.messageId == message.messageId))
                {
                    db.message.Add(message);
                    db.SaveChanges();
                    Console.WriteLine("Message added to database.");
                }
                else
                {
                    Console.WriteLine("DUPLICATED, Message not added to database.");
                    error err = new error();
                    err.type = "Message duplicated error";
                    // Two more queries fetch the stored copy so the log shows both positions and
                    // both texts side by side.
                    err.description = String.Format("DUPLICATED, Message not added to database. ID: {0}, Position: {1}, Previous Position: {2}, Text: {3}, Previous text: {4}", message.messageId, message.position, db.message.FirstOrDefault(m => m.messageId == message.messageId).position, message.details_userText, db.message.FirstOrDefault(m => m.messageId == message.messageId).details_userText);
                    dberror.error.Add(err);
                    dberror.SaveChanges();
                }
            }
            catch (DbEntityValidationException dbEx)
            {
                StringBuilder sb = new StringBuilder();

                foreach (var validationErrors in dbEx.EntityValidationErrors)
                {
                    sb.AppendLine(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        validationErrors.Entry.Entity.GetType().Name, validationErrors.Entry.State));
                    Console.WriteLine("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        validationErrors.Entry.Entity.GetType().Name, validationErrors.Entry.State);

                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        sb.AppendLine(string.Format("   - Property: \"{0}\", Error: \"{1}\"",
                            validationError.PropertyName, validationError.ErrorMessage));
                        Console.WriteLine("- Property: \"{0}\", Error: \"{1}\"",
                            validationError.PropertyName, validationError.ErrorMessage);
                    }
                }

                dberror.error.Add(new error { description = sb.ToString(), type = "Entity Validation Exception" });
                // Finds the news link by context for the log; if no news has this context, First
                // throws and replaces the original exception before any deletion runs.
                string contextUrl = db.news.Where(n => n.context == message.contextId).First().link;
                dberror.error.Add(new error { description = String.Format("ERROR PARSING MESSAGES, ALL MESSAGES WAS DELETED DELETED FOR NEWS \"{0}\"", contextUrl), type = "ROLLBACK" });
                for (int i = 0; i < 50; i++)
                {
                    Console.WriteLine("ERROR PARSING MESSAGES, ALL MESSAGES WILL BE DELETED DELETED FOR NEWS \"{0}\"", contextUrl);
                }
                Thread.Sleep(5000);
                // Deletes every message of this context, then saves the error rows and rethrows,
                // so the caller runs its own rollback as well.
                DeleteMessages(message.contextId);
                dberror.SaveChanges();
                throw;
            }
            catch (Exception e)
            {
                // Same rollback for any other save failure, for example a database error.
                Console.WriteLine("Error saving message.");
                dberror.error.Add(new error { description = String.Format("Error saving message. Details: {0}", e), type = "Save message error" });
                string contextUrl = db.news.Where(n => n.context == message.contextId).First().link;
                dberror.error.Add(new error { description = String.Format("ERROR PARSING MESSAGES, ALL MESSAGES WAS DELETED DELETED FOR NEWS \"{0}\"", contextUrl), type = "ROLLBACK" });
                for (int i = 0; i < 50; i++)
                {
                    Console.WriteLine("ERROR PARSING MESSAGES, ALL MESSAGES WILL BE DELETED DELETED FOR NEWS \"{0}\"", contextUrl);
                }
                Thread.Sleep(5000);
                DeleteMessages(message.contextId);
                dberror.SaveChanges();
                throw;
            }
        }

        /// <summary>
        /// Fills meta_author_numMessages for every message still lacking it, one request per
        /// message, so an author with several messages is fetched once for each of them.
        /// </summary>
        public static void PullAuthorNumMessages()
        {
            yahooEntities db = new yahooEntities();
            yahooEntities dberror = new yahooEntities();

            List<news> news = db.news.Where(n => n.processed == 1 && !string.IsNullOrEmpty(n.context)).ToList();

            ChromeOptions optionHeadless = new ChromeOptions();
            optionHeadless.AddArgument("headless");
            optionHeadless.AddArgument("no-sandbox");
            IWebDriver driver = new ChromeDriver(Settings.ChromeDriverDir, optionHeadless);
            
            driver.Manage().Window.Maximize();
            // Only rows where the count is still null are loaded, so a rerun retries just the ones
            // that failed or were never reached.
            List<message> messages = db.message.Where(m => m.meta_author_numMessages == null).ToList<message>();
            string userMessagesUrlStr = Settings.NewsSiteUrl + @"/_td/api/resource/canvass.getUserMessageHistory;apiVersion=v1;count=10;index=null;lang=en-US;oauthConsumerKey=frontpage.oauth.canvassKey;oauthConsumerSecret=frontpage.oauth.canvassSecret;region=US;sortBy=createdAt;userId={0}?bkt=%5B%22NewsRevenue06%22%2C%22nel-desktop-video-test1%22%2C%22us-news-desktop-ncp-nonpersonal-test1%22%5D&device=desktop&ecma=modern&intl=us&lang=en-US&partner=none&prid=4m4nph1f9p83i&region=US&site=news&tz=Europe%2FMadrid&ver=0.0.12105250&returnMeta=true";
            int total = messages.Count();
            int count = 1;
            foreach (var m  in messages)
            {
                Console.WriteLine("Pulling number of messages, author {0} of {1}", count, total);
                try
                {
                    // {0} takes the author guid; the rest of the template is sent unchanged.
                    driver.Url = String.Format(userMessagesUrlStr,m.meta_author_guid);
                    IWebElement contents = driver.FindElement(By.XPath("/html/body/pre"));
                    dynamic data = JsonConvert.DeserializeObject(contents.GetAttribute("innerText"));
                    // Implicit dynamic conversion to int; a missing or non-numeric field throws
                    // and is handled by the catch below.
                    int numMessages = data.data.total.count;
                    m.meta_author_numMessages = numMessages;

                    // Saved per message, so progress survives a later failure or an interrupted
                    // run.
                    db.SaveChanges();
                    Console.WriteLine("Num messages properly parsed for autor: {0}", m.meta_author_nickname);
                }
                catch(Exception e)
                {
                    // A failure is logged and the loop continues with the next message, leaving
                    // this one null.
                    dberror.error.Add(new error { description = String.Format("Error pulling number of messages for message: {0}. Details: {1}", m.messageId, e.ToString()), type = "Error pulling number of messages" });
                    dberror.SaveChanges();
                    Console.WriteLine("Error pulling number of messages for message: {0}. Details: {1}", m.messageId, e.ToString());
                }

                count++;
            }
            driver.Quit();
        }

        public static void DeleteMessages()
        {
            
        }

        /// <summary>
        /// Rollback for one news item: removes all its messages and marks it unprocessed again,
        /// with five-second pauses before and after.
        /// </summary>
        public static void DeleteMessages(string contextId)
        {
            Console.WriteLine("DELETING ALL MESSAGES FOR CONTEXT: {0}", contextId);
            Thread.Sleep(5000);
            yahooEntities db = new yahooEntities();
            // Queued removals; nothing is deleted until SaveChanges below.
            db.message.RemoveRange(db.message.Where(m => m.contextId == contextId));
            // Loads the matching news rows and sets processed to 0 on the tracked entities; Wait
            // blocks until that loop is done so the change is pending before SaveChanges.
            db.news.Where(n => n.context == contextId).ForEachAsync(n => n.processed = 0).Wait();
            // One SaveChanges commits both the deletions and the processed reset.
            db.SaveChanges();
            Console.WriteLine("ALL MESSAGES HAS BEEN DELETED FOR CONTEXT: {0}", contextId);
            Thread.Sleep(5000);
        }

        //Print Messages:

        public static void PrintMessages()
        {
            // The news query is enumerated on db while each message query runs on the second
            // context.
            yahooEntities db = new yahooEntities();
            yahooEntities dberror = new yahooEntities();

            var news = db.news.Where(n => n.processed == 1);
            foreach (var newsItem in news)
            {
                Console.WriteLine("Showing messages in news {0}", newsItem.link);
                // Ordered by the stored position, so messages print in the order they were
                // scraped.
                var messages = dberror.message.Where(m => m.contextId == newsItem.context).OrderBy(m => m.position);
                Console.WriteLine("");
                foreach (var m in messages)
                {
                    Console.WriteLine("Message in position {0}:", m.position);
                    Console.WriteLine(m.details_userText);
                    Console.WriteLine("");
                }

                // Pauses for Enter after each news item before showing the next.
                Console.ReadLine();
            }


        }

        /// <summary>
        /// Same listing as PrintMessages(), but Take(num) limits each item to its first num
        /// messages by position (none when num is 0), and there is no pause between items.
        /// </summary>
        public static void PrintMessages(int num)
        {
            yahooEntities db = new yahooEntities();
            yahooEntities dberror = new yahooEntities();

            var news = db.news.Where(n => n.processed == 1);
            foreach (var newsItem in news)
            {
                Console.WriteLine("Showing first 10 messages in news {0}", newsItem.link);
                var messages = dberror.message.Where(m => m.contextId == newsItem.context).OrderBy(m => m.position).Take(num);
                Console.WriteLine("");
                foreach (var m in messages)
                {
                    Console.WriteLine("Message in position {0}:", m.position);
                    Console.WriteLine(m.details_userText);
                    Console.WriteLine("");
                }
            }
        }

        private static void PrintStatistics()
        {
            yahooEntities db = new yahooEntities();
            // Counts every message row in the database, across all news items.
            Console.WriteLine("Total number of messages: {0}", db.message.Count(), System.Drawing.Color.Aqua);
            Console.WriteLine("\nPress any key to continue...");
            Console.ReadKey();
        }
    }
}
