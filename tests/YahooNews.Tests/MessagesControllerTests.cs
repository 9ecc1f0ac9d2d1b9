/*
 * Checks the messages menu against the NewsSite fixture shared by the "news site" collection. The
 * tests serve article pages with comments and store matching news rows. They then check that
 * comments are stored in arrival order, that an article whose comment fails is rolled back whole,
 * and that author message counts are filled in.
 */
using System.Diagnostics;
using System.Linq;
using YahooNews.Controllers;
using Xunit;

namespace YahooNews.Tests
{
    [Collection("news site")]
    public class MessagesControllerTests : TestDatabase
    {
        private readonly NewsSite site;

        public MessagesControllerTests(NewsSite site)
        {
            this.site = site;
        }

        [Fact]
        public void PullMessagesStoresEveryPageInArrivalOrderThenPrintsThem()
        {
            object[] comments = Enumerable.Range(1, 45).Select(i => NewsSite.Comment("user" + i % 3, "comment " + i, i, 0, 0, 1)).ToArray();
            // Both articles carry the same comments, but only "big" is expected to be pulled and
            // marked processed.
            site.Serve(NewsSite.Article("big", "ctx-big", 1250, comments), NewsSite.Article("small", "ctx-small", 999, comments[0]));
            Store(new news { guid = "big", context = "ctx-big", numMessages = 1250 }, new news { guid = "small", context = "ctx-small", numMessages = 999 });
            Input("1\n3\n\n4\n");

            UntilKeyWait(MessagesController.Menu);

            yahooEntities db = new yahooEntities();
            // Each messageId is the context plus "-" and the comment's index, and positions run
            // 1..45 in the order the comments were served.
            Assert.Equal(Enumerable.Range(1, 45).Select(i => "ctx-big-" + i), db.message.OrderBy(m => m.position).Select(m => m.messageId).ToList());
            Assert.Equal(Enumerable.Range(1, 45), db.message.OrderBy(m => m.position).Select(m => m.position).ToList());
            Assert.Equal(45, db.message.Single(m => m.position == 45).reactionStats_upVoteCount);
            Assert.Equal((sbyte)1, db.news.Single(n => n.guid == "big").processed);
            Assert.Equal((sbyte)0, db.news.Single(n => n.guid == "small").processed);
            // Carriage returns are removed so the check holds on either line ending.
            Assert.Contains("Message in position 45:\ncomment 45", output.ToString().Replace("\r", ""));
            Assert.Contains("Total number of messages: 45", output.ToString());
        }

        [Fact]
        public void PullMessagesRollsBackAnArticleWhoseCommentFailsToStore()
        {
            // "many" as the up-vote count makes the second comment fail to store after the first
            // has been read.
            site.Serve(NewsSite.Article("big", "ctx-big", 1000, NewsSite.Comment("ann", "fine", 1, 0, 0, 0), NewsSite.Comment("bob", "broken", "many", 0, 0, 0)));
            Store(new news { guid = "big", context = "ctx-big", numMessages = 1000 });
            Input("1\n5\n");
            // Chromedriver processes are counted before the pull, so the test can check that the
            // failing pull leaves no driver running.
            int drivers = Process.GetProcessesByName("chromedriver").Length;

            MessagesController.Menu();

            Assert.Equal(drivers, Process.GetProcessesByName("chromedriver").Length);
            yahooEntities db = new yahooEntities();
            Assert.Empty(db.message);
            Assert.Equal((sbyte)0, db.news.Single().processed);
            // Neither comment is kept, not even the valid first one, and the failure is logged
            // with the type ROLLBACK.
            Assert.Contains(db.error.ToList(), e => e.type == "ROLLBACK");
        }

        [Fact]
        public void PullAuthorNumMessagesCountsTheAuthorsCommentsWhereMissing()
        {
            site.Serve(NewsSite.Article("a", "ctx-a", 3, NewsSite.Comment("ann", "x", 0, 0, 0, 0), NewsSite.Comment("ann", "y", 0, 0, 0, 0), NewsSite.Comment("bob", "z", 0, 0, 0, 0)));
            // m3 already has a count and keeps it; only m1 and m2 are filled in.
            Store(new message { messageId = "m1", meta_author_guid = "ann" }, new message { messageId = "m2", meta_author_guid = "bob" }, new message { messageId = "m3", meta_author_guid = "ann", meta_author_numMessages = 9 });
            Input("2\n5\n");

            MessagesController.Menu();

            yahooEntities db = new yahooEntities();
            // ann wrote two of the three served comments, so she gets 2 and bob gets 1.
            Assert.Equal(2, db.message.Single(m => m.messageId == "m1").meta_author_numMessages);
            Assert.Equal(1, db.message.Single(m => m.messageId == "m2").meta_author_numMessages);
            Assert.Equal(9, db.message.Single(m => m.messageId == "m3").meta_author_numMessages);
        }
    }
}
