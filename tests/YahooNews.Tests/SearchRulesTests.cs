/*
 * Unit tests of the symbolic-regression pieces that need no database: Compute applied to single
 * genes, chromosome fitness against a ranked list, cloning after ranges are narrowed from an
 * elite, and agreement between Compute and the parser of a saved formula string.
 */
using System.Collections.Generic;
using YahooNews.Controllers;
using YahooNews.Metaheuristics.Models;
using YahooNews.SymbolicRegression.Manager;
using YahooNews.SymbolicRegression.Models;
using Xunit;

namespace YahooNews.Tests
{
    public class SearchRulesTests
    {
        [Theory]
        [InlineData(Geneset.AddPonderatedVar, VarType.reactionStats_upVoteCount, 20)]
        [InlineData(Geneset.SubtractPonderatedVar, VarType.reactionStats_upVoteCount, -20)]
        [InlineData(Geneset.AddTimeDifferenceVar, VarType.meta_createdAt, 3)]
        [InlineData(Geneset.SubstractTimeDifferenceVar, VarType.meta_createdAt, -3)]
        [InlineData(Geneset.AddPonderatedVar, VarType.reactionStats_upVoteCount_last, 14)]
        public void ComputeAppliesEachOperationToItsVariable(Geneset operation, VarType variable, double expected)
        {
            // With weight 2, upVoteCount 10 gives ±20, and the time difference (9000 − 3600) /
            // 3600 = 1.5 hours gives ±3; the saved expression in the last test spells out the same
            // hours formula.
            message message = new message { reactionStats_upVoteCount = 10, meta_createdAt = 3600, timestamp = 9000, reactionStats_upVoteCount_step119 = 100, reactionStats_upVoteCount_step120 = 3, reactionStats_upVoteCount_step143 = 4 };

            Assert.Equal(expected, ComputationManager.Compute(new List<Gene> { new Gene(operation, variable, 2) }, message));
        }

        [Fact]
        public void FitnessIsZeroForThePerfectOrderAndMinusTheDisplacementOtherwise()
        {
            Chromosome chromosome = new Chromosome();
            chromosome.GenerateParent();

            Assert.Equal(0, chromosome.GetFitness(HeuristicResultControllerTests.RankedByUpVotes(9, 5, 1)));
            // Reversing three items leaves the middle one in place and moves the outer two by two
            // places each, hence −4; the ideal order gives 0.
            Assert.Equal(-4, chromosome.GetFitness(HeuristicResultControllerTests.RankedByUpVotes(1, 5, 9)));
        }

        [Fact]
        public void ACloneDrawsItsGenesFromTheNarrowedRanges()
        {
            // One elite chromosome narrows every range to its own fractional weight.
            Chromosome elite = new Chromosome();
            elite.GenerateParent();
            Chromosome narrowed = new Chromosome();
            narrowed.SetPonderations(new List<Chromosome> { elite });
            narrowed.GenerateParent();

            Chromosome clone = narrowed.Clone();
            // Every range has collapsed to the elite's own weight, so regenerating the clone must
            // reproduce the elite's genes; matching Display strings show that Clone keeps the
            // narrowed ranges.
            clone.GenerateParent();

            Assert.Equal(elite.Display(), clone.Display());
        }

        [Fact]
        public void FormulaResultAgreesWithComputeOnASavedExpression()
        {
            message message = new message { reactionStats_upVoteCount = 7, reactionStats_upVoteCount_step121 = 5, reactionStats_upVoteCount_step143 = 6, reactionStats_downVoteCount = 2, meta_createdAt = 1607353445, timestamp = 1607360000 };
            List<Gene> genes = new List<Gene>
            {
                new Gene(Geneset.SubtractPonderatedVar, VarType.reactionStats_upVoteCount_last, 2.5),
                new Gene(Geneset.SubtractPonderatedVar, VarType.reactionStats_upVoteCount, 0.75),
                new Gene(Geneset.AddPonderatedVar, VarType.reactionStats_downVoteCount, 31.25),
                new Gene(Geneset.AddTimeDifferenceVar, VarType.meta_createdAt, 1.5E-05)
            };
            // The string lists the same four genes in order, starting from 0, with each weight
            // written as printed, including 1.5E-05 in exponent form, so the parser must read that
            // notation.
            string saved = "0 - (reactionStats_upVoteCount_last)*2.5 - (reactionStats_upVoteCount)*0.75 + (reactionStats_downVoteCount)*31.25 + ((timestamp - meta_createdAt)/3600)*1.5E-05";

            Assert.Equal(ComputationManager.Compute(genes, message), HeuristicResultController.FormulaResult(saved, message));
        }
    }
}
