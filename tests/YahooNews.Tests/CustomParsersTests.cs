/*
 * Checks the two date parsers. PubDateParse reads a feed date and splits it into its wall-clock
 * time and a numeric offset. InWebDateParse reads a page timestamp. Both are expected to throw
 * FormatException on text of another form.
 */
using System;
using YahooNews.Entities;
using YahooNews.Utilities;
using Xunit;

namespace YahooNews.Tests
{
    public class CustomParsersTests
    {
        /// <summary>
        /// The offset is expected as hours and minutes joined into one integer: -0500 gives -500,
        /// and the zone name GMT gives 0, the same as +0000.
        /// </summary>
        [Theory]
        [InlineData("Mon, 07 Dec 2020 15:04:05 +0000", 0)]
        [InlineData("Mon, 07 Dec 2020 15:04:05 -0500", -500)]
        [InlineData("Mon, 07 Dec 2020 15:04:05 GMT", 0)]
        public void PubDateParseSplitsDateAndOffset(string pubDate, int utcDiff)
        {
            // The date is expected to stay 15:04:05 whatever the offset, so the offset is kept
            // apart and not applied to it.
            PubDate parsed = CustomParsers.PubDateParse(pubDate);

            Assert.Equal(new DateTime(2020, 12, 7, 15, 4, 5), parsed.Date);
            Assert.Equal(utcDiff, parsed.UTCDiff);
        }

        [Fact]
        public void PubDateParseRejectsAnotherDateForm()
        {
            Assert.Throws<FormatException>(() => CustomParsers.PubDateParse("2020-12-07 15:04:05 +0000"));
        }

        [Fact]
        public void InWebDateParseDropsTheFractionAndZone()
        {
            // The fraction ".000" and the "Z" are dropped, and UTCDiff is expected to be 0.
            PubDate parsed = CustomParsers.InWebDateParse("2020-12-07T15:04:05.000Z");

            Assert.Equal(new DateTime(2020, 12, 7, 15, 4, 5), parsed.Date);
            Assert.Equal(0, parsed.UTCDiff);
        }

        [Fact]
        public void InWebDateParseRejectsTextThatIsNoDate()
        {
            Assert.Throws<FormatException>(() => CustomParsers.InWebDateParse("yesterday.000Z"));
        }
    }
}
