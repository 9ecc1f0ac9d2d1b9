/*
 * Checks the news menu against the NewsSite fixture. The tests cover pulling feed items once,
 * logging an unparsable date and going on, reading each stored article's context from its page,
 * reading comment totals, and option 2, which runs the context and total steps one after the
 * other.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using YahooNews.Controllers;
using Xunit;

namespace YahooNews.Tests
{
    [Collection("news site")]
    public class NewsControllerTests : TestDatabase
    {
        private readonly NewsSite site;

        public NewsControllerTests(NewsSite site)
        {
            this.site = site;
        }

        private news Stored(string guid)
        {
            return new yahooEntities().news.Single(n => n.guid == guid);
        }

        [Fact]
        public void PullNewsAddsTheSiteNewsOfTheFourFeedsOnce()
        {
            // "politics" appears in two feeds but is expected to be stored once; "wire" links to
            // another site and is expected not to be stored.
            site.Serve(NewsSite.Article("local", "c1", 0),
                new { id = "politics", feeds = new[] { "politics", "mostviewed" }, title = "P", description = "D", published = "2020-12-08T09:30:00", context = "c2" },
                new { id = "virus", feeds = new[] { "coronavirus" }, title = "V", description = "D", pubDate = "Tue, 08 Dec 2020 10:00:00 -0500", context = "c3" },
                new { id = "wire", feeds = new[] { "" }, link = "https://www.example.org/wire.html", title = "W", description = "D", published = "2020-12-08T09:30:00", context = "c4" });
            // The pull runs twice, yet only three "Added news item" lines are expected, so the
            // second pull adds nothing.
            Input("1\n1\n6\n");

            NewsController.Menu();

            Assert.Equal(new[] { "local", "politics", "virus" }, new yahooEntities().news.Select(n => n.guid).OrderBy(g => g).ToList());
            Assert.Equal(new DateTime(2020, 12, 7, 15, 4, 5), Stored("local").pubDate);
            // An offset of -0500 is stored as -500.
            Assert.Equal(-500, Stored("virus").UTCDiff);
            // The link is built from the site address and the guid.
            Assert.Equal(site.Url + "/local.html", Stored("local").link);
            Assert.Equal(3, Regex.Matches(output.ToString(), "Added news item").Count);
        }

        [Fact]
        public void PullNewsLogsAnUnparsableDateAndPullsTheRest()
        {
            // The first item's date cannot be parsed; it is logged once, and the items after it
            // are still added.
            site.Serve(new { id = "bad", feeds = new[] { "" }, title = "B", description = "D", pubDate = "yesterday noon", context = "c1" },
                NewsSite.Article("after", "c2", 0),
                new { id = "other", feeds = new[] { "politics" }, title = "O", description = "D", published = "2020-12-08T09:30:00", context = "c3" });
            Input("1\n6\n");

            NewsController.Menu();

            Assert.Equal("Format Exception", new yahooEntities().error.Single().type);
            Assert.Equal(new[] { "after", "other" }, new yahooEntities().news.Select(n => n.guid).OrderBy(g => g).ToList());
        }

        [Fact]
        public void PullContextsSetsEachContextAndLogsAPageWithoutOne()
        {
            site.Serve(NewsSite.Article("first", "ctx-1", 0),
                new { id = "bare", noContext = true, title = "B", description = "D", published = "2020-12-08T09:30:00", context = "ctx-2" },
                NewsSite.Article("last", "ctx-3", 0));
            // Each stored row has only a link, from which its page is read.
            Store(new news { guid = "first", link = site.Url + "/first.html" }, new news { guid = "bare", link = site.Url + "/bare.html" }, new news { guid = "last", link = site.Url + "/last.html" });
            Input("3\n6\n");

            NewsController.Menu();

            Assert.Equal("ctx-1", Stored("first").context);
            // The page without a context leaves the field null and logs one FindElement error, and
            // the next page is still read.
            Assert.Null(Stored("bare").context);
            Assert.Equal("ctx-3", Stored("last").context);
            Assert.Equal("Selenium FindElement error", new yahooEntities().error.Single().type);
        }

        [Fact]
        public void PullContextsGoesOnWhereNoConsentPageIsShown()
        {
            // Without a consent page the context is still expected to be read, and no error is
            // logged.
            site.ServeWithoutConsent(NewsSite.Article("a", "ctx-a", 0));
            Store(new news { guid = "a", link = site.Url + "/a.html" });
            Input("3\n6\n");

            NewsController.Menu();

            Assert.Equal("ctx-a", Stored("a").context);
            Assert.Empty(new yahooEntities().error);
        }

        [Fact]
        public void PullNumMessagesReadsTheTotalOfNewsWithAContext()
        {
            site.Serve(NewsSite.Article("a", "ctx-a", 1250));
            // "b" has no context, so its total stays 5; only news with a context are read.
            Store(new news { guid = "a", context = "ctx-a" }, new news { guid = "b", numMessages = 5 });
            Input("4\n6\n");

            NewsController.Menu();

            Assert.Equal(1250, Stored("a").numMessages);
            Assert.Equal(5, Stored("b").numMessages);
        }

        [Fact]
        public void ParseNewsPullsTheContextsThenTheirTotals()
        {
            site.Serve(NewsSite.Article("a", "ctx-a", 77));
            Store(new news { guid = "a", link = site.Url + "/a.html" });
            // 2 alone runs both steps, then the menu waits for a key.
            Input("2\n");

            UntilKeyWait(NewsController.Menu);

            Assert.Equal("ctx-a", Stored("a").context);
            Assert.Equal(77, Stored("a").numMessages);
            Assert.Contains("News Properly parsed", output.ToString());
        }
    }
}
