/*
 * Drives the errors menu with typed input. Option 1 prints the stored rows and option 2 empties
 * the table.
 */
using System.Linq;
using YahooNews.Controllers;
using Xunit;

namespace YahooNews.Tests
{
    public class ErrorsControllerTests : TestDatabase
    {
        [Fact]
        public void PrintErrorsListsTheRowsAddedWithTheirDatabaseDate()
        {
            // No date is given here; the test expects the database to fill datetime when the row
            // is added.
            ErrorsController.AddError("page not found", "Selenium FindElement error");
            Input("1\n");

            UntilKeyWait(ErrorsController.Menu);

            string printed = output.ToString();
            Assert.Contains("Type: Selenium FindElement error", printed);
            Assert.Contains("Description: page not found", printed);
            Assert.Matches(@"Date: \S+", printed);
            Assert.NotNull(new yahooEntities().error.Single().datetime);
        }

        [Fact]
        public void DeleteErrorsEmptiesTheTableAndBackLeaves()
        {
            ErrorsController.AddError("one", "Format Exception");
            ErrorsController.AddError("two", "ROLLBACK");
            // 2 deletes both rows and 3 leaves, so Menu is expected to return without waiting for
            // a key.
            Input("2\n3\n");

            ErrorsController.Menu();

            Assert.Equal(0, new yahooEntities().error.Count());
        }
    }
}
