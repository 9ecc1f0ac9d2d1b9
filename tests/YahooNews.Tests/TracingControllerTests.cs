/*
 * Tests the tracing controller against a fresh database and the shared news-site stub. They cover
 * pulling a trace from an article URL and filling a round's step, handling a page without context,
 * resuming unfinished traces, exporting a news item's messages to JSON, and shifting a stopped
 * trace to the end of the step range. Each test seeds rows and scripts menu input where a menu is
 * run, then checks the stored rows and the printed text.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using YahooNews.Controllers;
using Xunit;

namespace YahooNews.Tests
{
    /// <summary>
    /// Joining the collection makes xUnit pass the single NewsSite instance to the constructor, so
    /// Serve here changes what the stub returns for this test.
    /// </summary>
    [Collection("news site")]
    public class TracingControllerTests : TestDatabase
    {
        private readonly NewsSite site;

        public TracingControllerTests(NewsSite site)
        {
            this.site = site;
        }

        [Fact]
        public void TraceNewsStoresTheArticleAndARoundFillsItsStep()
        {
            // Total 1200 becomes the news item's message count; the first, second and fourth vote
            // values come back as the up, down and reply counts of step 143.
            site.Serve(NewsSite.Article("story", "ctx-s", 1200, NewsSite.Comment("ann", "known", 5, 1, 0, 2), NewsSite.Comment("bob", "new", 1, 0, 0, 0)));
            yahooEntities db = new yahooEntities();
            // The pull expects the message table to be empty afterwards, so this older row of the
            // same context is removed and no comment is stored at step 0.
            db.message.Add(new message { messageId = "older-trace", contextId = "ctx-s" });
            db.SaveChanges();
            // The stored guid is the last path segment, story.html.
            Input(site.Url + "/story.html\n");

            TracingController.PullTraceNews();

            news stored = new yahooEntities().news.Single();
            Assert.Equal(new object[] { "story.html", "ctx-s", "Title of story", "About story", 0 }, new object[] { stored.guid, stored.context, stored.title, stored.description, stored.UTCDiff });
            Assert.Equal(new DateTime(2020, 12, 7, 15, 4, 5), stored.pubDate);
            Assert.Equal((sbyte?)1, stored.tracing);
            Assert.Equal(0, stored.tracingStep);
            Assert.Empty(new yahooEntities().message);

            // As if round 142 had seen the first comment: the last round keeps it and adds the new one.
            db = new yahooEntities();
            // Message ids are the context followed by the position, so the stub's second comment
            // is expected as ctx-s-2.
            db.message.Add(new message { messageId = "ctx-s-1", contextId = "ctx-s", position = 1, reactionStats_upVoteCount = 3, reactionStats_upVoteCount_step142 = 3 });
            db.SaveChanges();

            TracingController.TraceMessages("story.html", 143);

            db = new yahooEntities();
            message known = db.message.Single(m => m.messageId == "ctx-s-1");
            // Step 142 is kept, while step 143 and the current up-vote count take the page's
            // values, so 3 becomes 5.
            Assert.Equal(new int?[] { 3, 5, 1, 2, 5 }, new[] { known.reactionStats_upVoteCount_step142, known.reactionStats_upVoteCount_step143, known.reactionStats_downVoteCount_step143, known.reactionStats_replyCount_step143, known.reactionStats_upVoteCount });
            message added = db.message.Single(m => m.messageId == "ctx-s-2");
            Assert.Equal(2, added.position);
            Assert.Equal(1, added.reactionStats_upVoteCount_step143);
            news traced = db.news.Single();
            // After round 143 the step moves to 144, and the trace is marked processed and
            // finished (tracing 2).
            Assert.Equal(new object[] { 144, (sbyte)1, (sbyte)2, 1200 }, new object[] { traced.tracingStep, traced.processed, traced.tracing, traced.numMessages });
        }

        [Fact]
        public void TraceNewsOfAPageWithoutContextTracesNothing()
        {
            // With noContext set, the controller is expected to record a FindElement error and
            // store no news.
            site.Serve(new { id = "bare", noContext = true, title = "B", description = "D", published = "2020-12-08T09:30:00", context = "ctx-b" });
            // Option 1 of the tracing menu asks for the article URL.
            Input("1\n" + site.Url + "/bare.html\n");

            UntilKeyWait(TracingController.Menu);

            Assert.Empty(new yahooEntities().news);
            Assert.Equal("Selenium FindElement error", new yahooEntities().error.Single().type);
            Assert.Contains("FINISH", output.ToString());
        }

        [Fact]
        public void KeepTracingResumesTheUnfinishedTraceWithMostMessages()
        {
            yahooEntities db = new yahooEntities();
            db.news.Add(new news { guid = "most", context = "a", tracing = 1, tracingStep = 144, numMessages = 50 });
            db.news.Add(new news { guid = "fewer", context = "b", tracing = 1, tracingStep = 5, numMessages = 10 });
            // Only the unfinished trace at step 144 is expected to close; the one at step 5 stays
            // at tracing 1.
            db.news.Add(new news { guid = "done", context = "c", tracing = 2, tracingStep = 144, numMessages = 90, processed = 1 });
            db.SaveChanges();

            UntilKeyWait(TracingController.KeepTracing);

            db = new yahooEntities();
            Assert.Equal((sbyte?)2, db.news.Single(n => n.guid == "most").tracing);
            Assert.Equal((sbyte)1, db.news.Single(n => n.guid == "most").processed);
            Assert.Equal((sbyte?)1, db.news.Single(n => n.guid == "fewer").tracing);
            Assert.Contains("FINISH", output.ToString());
        }
        [Fact]
        public void ExportTracingWritesTheNewsMessagesByPositionWithTheirSteps()
        {
            yahooEntities db = new yahooEntities();
            db.news.Add(new news { guid = "story-1.html", context = "ctx" });
            db.message.Add(new message { messageId = "second", contextId = "ctx", position = 2 });
            db.message.Add(new message { messageId = "first", contextId = "ctx", position = 1, reactionStats_upVoteCount_step0 = 4 });
            // A message of another context must not be exported, and the two of ctx are expected
            // in position order even though they were inserted in reverse.
            db.message.Add(new message { messageId = "other", contextId = "elsewhere", position = 1 });
            db.SaveChanges();
            Input("2\nstory-1.html\n");

            UntilKeyWait(TracingController.Menu);

            // The export is written to the current directory, which TestDatabase set to the test's
            // directory, and is named after the guid plus .json.
            JArray exported = JArray.Parse(File.ReadAllText(Path.Combine(directory, "story-1.html.json")));
            Assert.Equal(new[] { "first", "second" }, exported.Select(m => (string)m["messageId"]));
            Assert.Equal(4, (int)exported[0]["reactionStats_upVoteCount_step0"]);
            Assert.Contains("Exported 2 messages to story-1.html.json", output.ToString());
        }

        [Fact]
        public void ExportTracingOfAnUnknownGuidSaysSo()
        {
            Input("2\nmissing\n");

            UntilKeyWait(TracingController.Menu);

            Assert.Contains("No news found for the guid missing", output.ToString());
            Assert.False(File.Exists(Path.Combine(directory, "missing.json")));
        }

        [Fact]
        public void DisplaceLastShiftsAStoppedTraceToTheEndAndClosesIt()
        {
            yahooEntities db = new yahooEntities();
            db.news.Add(new news { guid = "stopped", context = "s", tracing = 1, tracingStep = 3 });
            db.news.Add(new news { guid = "finished", context = "f", tracing = 2, tracingStep = 144, processed = 1 });
            // The stopped trace ends at step 3, so each value moves up by 141 = 144 − 3: step 0
            // goes to 141, step 2 to 143 and reply step 1 to 142, and the old columns are cleared;
            // the finished trace is not shifted.
            db.message.Add(new message { messageId = "s1", contextId = "s", reactionStats_upVoteCount_step0 = 1, reactionStats_upVoteCount_step2 = 3, reactionStats_replyCount_step1 = 7 });
            db.message.Add(new message { messageId = "f1", contextId = "f", reactionStats_upVoteCount_step0 = 5 });
            db.SaveChanges();
            Input("3\n");

            UntilKeyWait(TracingController.Menu);

            yahooEntities after = new yahooEntities();
            message shifted = after.message.Single(m => m.messageId == "s1");
            Assert.Null(shifted.reactionStats_upVoteCount_step0);
            Assert.Null(shifted.reactionStats_upVoteCount_step2);
            Assert.Equal(1, shifted.reactionStats_upVoteCount_step141);
            Assert.Equal(3, shifted.reactionStats_upVoteCount_step143);
            Assert.Equal(7, shifted.reactionStats_replyCount_step142);
            news stopped = after.news.Single(n => n.guid == "stopped");
            Assert.Equal((sbyte)1, stopped.processed);
            Assert.Equal((sbyte?)2, stopped.tracing);
            Assert.Equal(144, stopped.tracingStep);
            Assert.Equal(5, after.message.Single(m => m.messageId == "f1").reactionStats_upVoteCount_step0);
            Assert.Contains("1 news displaced", output.ToString());
        }
    }
}
