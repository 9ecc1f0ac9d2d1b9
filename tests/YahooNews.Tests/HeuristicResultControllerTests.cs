/*
 * Runs the heuristic-result menu and the SymbolicRegression search against messages stored for a
 * test context. Option 4 prints the largest ordering error for a list, 2 runs the genetic search
 * for a context, and 1 prints the order of a saved result. SetElite and Run are also called
 * directly with fewer permutations, so the searches stay short.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using YahooNews.Controllers;
using YahooNews.SymbolicRegression.Models;
using Xunit;

namespace YahooNews.Tests
{
    public class HeuristicResultControllerTests : TestDatabase
    {
        /// <summary>
        /// Messages stored in the order of their up votes, most first, and alike in all else, so
        /// that any formula of the search ranks them perfectly.
        /// </summary>
        internal static List<message> RankedByUpVotes(params int[] ups)
        {
            return ups.Select((up, i) => new message { messageId = "m" + i, contextId = "ctx", position = i + 1, reactionStats_upVoteCount = up, reactionStats_abuseVoteCount_step143 = 0, timestamp = 7200 }).ToList();
        }

        [Fact]
        public void MaxErrorSumsThePrintedTermsOfAReversedList()
        {
            // 4 asks for the largest ordering error, for a list of 5 numbers.
            Input("4\n5\n");

            UntilKeyWait(HeuristicResultController.Menu);

            string printed = output.ToString();
            Assert.Contains("Error of ABS(5 - 1) = 4", printed);
            // The reversed list 5,4,3,2,1 against 1..5 sums |5-1|+|4-2|+|3-3|+|2-4|+|1-5| =
            // 4+2+0+2+4 = 12.
            Assert.Equal(2, Regex.Matches(printed, "for a list of 5 numbers is: 12").Count);
        }

        [Fact]
        public void RunGeneticAlgorithmOfAnUnknownContextSaysSo()
        {
            // No news has the context "nowhere", so the search is expected to stop with a message.
            Input("2\nnowhere\n");

            UntilKeyWait(HeuristicResultController.Menu);

            Assert.Contains("No news found for the context nowhere", output.ToString());
        }

        /// <summary>
        /// Setup runs SetElite, then EliteExploration, whose ten million samples are fixed; the
        /// elite search is run here as Setup starts it, with fewer permutations.
        /// </summary>
        [Fact]
        public void RunGeneticAlgorithmSavesAnEliteOfTenWithinTwentyPercent()
        {
            yahooEntities db = new yahooEntities();
            db.message.AddRange(RankedByUpVotes(9, 5, 1));
            db.SaveChanges();
            // The context matches the contextId that RankedByUpVotes gives every message.
            Metaheuristics.SymbolicRegression search = new Metaheuristics.SymbolicRegression { numPermutations = 20, context = "ctx" };

            search.SetElite();

            List<heuristicresult> saved = new yahooEntities().heuristicresult.ToList();
            Assert.Equal(10, saved.Count);
            // Fitness is the negated error, as the PrintResultOrder test shows, so 0.0 means each
            // formula puts the three messages in position order.
            Assert.All(saved, r => Assert.Equal((0.0, "ctx", 20), (r.fitness, r.context, r.numPermutations)));
            // Up votes are the only value that differs between the messages, so every saved
            // formula is expected to subtract a weighted up-vote term.
            Assert.All(saved, r => Assert.Contains(" - (reactionStats_upVoteCount)*", r.expression));
        }

        [Fact]
        public void PrintResultOrderSumsTheDisplacementThatTheSearchScored()
        {
            // The modulo terms spread the counts so that they do not follow position, which gives
            // the order a nonzero displacement.
            List<message> messages = Enumerable.Range(1, 8).Select(i => new message
            {
                messageId = "m" + i, contextId = "ctx", position = i, timestamp = 1607360000,
                reactionStats_upVoteCount = i * 37 % 11, reactionStats_downVoteCount = i * 5 % 7, reactionStats_replyCount = i % 3,
                reactionStats_abuseVoteCount = i % 2, meta_author_numMessages = i * 3, meta_createdAt = 1607353445 + i * 60,
                lastActivity_activityAt = 1607353445 + i * 90, reactionStats_upVoteCount_step130 = i * 2, reactionStats_downVoteCount_step143 = 9 - i
            }).ToList();
            Chromosome chromosome = new Chromosome();
            chromosome.GenerateParent();
            yahooEntities db = new yahooEntities();
            db.message.AddRange(messages);
            // Fitness is computed here on the same eight messages, so the menu's printed error
            // must equal its negation.
            heuristicresult result = new heuristicresult { context = "ctx", numMessages = 8, expression = chromosome.Display(), fitness = chromosome.GetFitness(messages) };
            db.heuristicresult.Add(result);
            db.SaveChanges();
            // 1 picks the result printout, and the id is then typed as text.
            Input("1\n" + result.id + "\n");

            UntilKeyWait(HeuristicResultController.Menu);

            string printed = output.ToString();
            Assert.Contains("Error obtained: " + (-result.fitness), printed);
            // One line is expected for each of the eight messages of the context.
            Assert.Equal(8, Regex.Matches(printed, "Position in algorithm: ").Count);
        }

        [Fact]
        public void PrintResultOrderOfAnUnknownIdSaysSo()
        {
            // A non-numeric id is expected to be echoed in the not-found message.
            Input("1\nseven\n");

            UntilKeyWait(HeuristicResultController.Menu);

            Assert.Contains("No metaheuristic result has the ID seven", output.ToString());
        }

        /// <summary>
        /// Up and down votes that only a narrow ratio of their weights puts in position order, so
        /// that a random first parent is seldom the best the climb finds.
        /// </summary>
        [Fact]
        public void RunSavesTheBestChromosomeThatItFound()
        {
            int[] ups = { 140, 120, 160, 100, 180, 80, 200, 60, 220, 40, 20, 240, 0, 260, 280, 300 };
            int[] downs = { 66, 47, 87, 29, 109, 15, 137, 7, 177, 3, 1, 237, 0, 357, 597, 1097 };
            yahooEntities db = new yahooEntities();
            db.message.AddRange(ups.Select((up, i) => new message { messageId = "m" + i, contextId = "ctx", position = i + 1, reactionStats_upVoteCount = up, reactionStats_downVoteCount = downs[i], timestamp = 7200 }));
            db.SaveChanges();
            // Permutations are lowered from the search default so the climb stays short.
            Metaheuristics.SymbolicRegression search = new Metaheuristics.SymbolicRegression { numPermutations = 1000, context = "ctx" };

            UntilKeyWait(search.Run);

            double saved = new yahooEntities().heuristicresult.Single().fitness;
            // Every child fitness printed during the climb must be at most the saved fitness, so
            // the saved formula is the best one seen.
            Assert.All(Regex.Matches(output.ToString(), @"Child Fitness: (-?\d+)"), m => Assert.True(int.Parse(m.Groups[1].Value) <= saved));
        }
    }
}
