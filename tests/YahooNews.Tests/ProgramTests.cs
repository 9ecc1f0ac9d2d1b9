/*
 * Walks Program.Main through every submenu with scripted console input, backing out of each, then
 * checks that each submenu's first option appears in the captured output.
 */
using Xunit;

namespace YahooNews.Tests
{
    public class ProgramTests : TestDatabase
    {
        [Fact]
        public void EveryMenuOpensAndItsBackReturnsThenSixExits()
        {
            // News (6 back), Messages (5), Tracing (4), Errors (3), Metaheuristics (3), then exit.
            Input("1\n6\n2\n5\n3\n4\n4\n3\n5\n3\n7\n6\n");

            // Main returns once the final 6 is read as the exit choice.
            Program.Main(new string[0]);

            string printed = output.ToString();
            Assert.Contains("1) Pull news.", printed);
            Assert.Contains("1) Pull messages.", printed);
            Assert.Contains("1) Trace news", printed);
            Assert.Contains("1) Print errors.", printed);
            Assert.Contains("1) Print metaheuristics result order.", printed);
        }
    }
}
