/*
 * Checks the statistics option of the news and messages menus against rows stored in a fresh
 * database, running each menu until it waits for a key.
 */
using YahooNews.Controllers;
using Xunit;

namespace YahooNews.Tests
{
    public class StatisticsTests : TestDatabase
    {
        [Fact]
        public void NewsStatisticsCountAllProcessedAndPendingLargeNews()
        {
            yahooEntities db = new yahooEntities();
            db.news.Add(new news { guid = "a", processed = 1, numMessages = 2000 });
            db.news.Add(new news { guid = "b", processed = 0, numMessages = 1000 });
            // Only pending news are counted against the threshold: the pending 1000 is counted and
            // 999 is not, while the processed 2000 is excluded.
            db.news.Add(new news { guid = "c", processed = 0, numMessages = 999 });
            db.SaveChanges();
            // Option 5 of the news menu prints the statistics.
            Input("5\n");

            UntilKeyWait(NewsController.Menu);

            string printed = output.ToString();
            Assert.Contains("Total number of news: 3", printed);
            Assert.Contains("Number of news processed: 1", printed);
            Assert.Contains("Number of non processed news having more than 1000 messages: 1", printed);
        }

        [Fact]
        public void MessagesStatisticsCountTheStoredMessages()
        {
            yahooEntities db = new yahooEntities();
            db.message.Add(new message { messageId = "m1", contextId = "c" });
            db.message.Add(new message { messageId = "m2", contextId = "c" });
            db.SaveChanges();
            // Option 4 of the messages menu prints the message count.
            Input("4\n");

            UntilKeyWait(MessagesController.Menu);

            Assert.Contains("Total number of messages: 2", output.ToString());
        }
    }
}
