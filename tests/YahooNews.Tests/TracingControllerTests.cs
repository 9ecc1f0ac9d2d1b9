using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using YahooNews.Controllers;
using Xunit;

namespace YahooNews.Tests
{
    public class TracingControllerTests : TestDatabase
    {
        [Fact]
        public void ExportTracingWritesTheNewsMessagesByPositionWithTheirSteps()
        {
            yahooEntities db = new yahooEntities();
            db.news.Add(new news { guid = "story-1.html", context = "ctx" });
            db.message.Add(new message { messageId = "second", contextId = "ctx", position = 2 });
            db.message.Add(new message { messageId = "first", contextId = "ctx", position = 1, reactionStats_upVoteCount_step0 = 4 });
            db.message.Add(new message { messageId = "other", contextId = "elsewhere", position = 1 });
            db.SaveChanges();
            Input("2\nstory-1.html\n");

            UntilKeyWait(TracingController.Menu);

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
