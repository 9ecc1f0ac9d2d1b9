/*
 * Scores a message from a list of genes. Compute walks the genes, and each one adds or subtracts
 * its Value times a number taken from the message. That number is either a message variable read
 * by GetVarValue, or the gap between the message's timestamp and that variable divided by 3600.
 * GetVarValue reads nullable counters as 0 and hands the _last kinds to GetLastSums, which totals
 * one counter over its step120 to step143 fields. All methods are static and no fields exist, so a
 * score depends only on the genes and the message passed in.
 */
using System.Collections.Generic;
using YahooNews.Metaheuristics.Models;
using YahooNews.SymbolicRegression.Models;

namespace YahooNews.SymbolicRegression.Manager
{
    /// <summary>
    /// Holds only static methods and no fields.
    /// </summary>
    public class ComputationManager

    {
        /// <summary>
        /// The score is a plain sum of one term per gene, so reordering genes changes it at most by
        /// floating-point rounding. An empty list gives 0.
        /// </summary>
        public static double Compute(List<Gene> Genes,message message)
        {
            double result = 0;
            foreach (Gene gene in Genes)
            {
                // The gene's Operation picks the kind of term. An Operation with no case here
                // leaves result unchanged.
                switch (gene.Operation) {
                    // Weighted term. For example, Value 2 on a reactionStats_upVoteCount of 5 adds
                    // 10. A following SubtractPonderatedVar gene with Value 0.5 on a down-vote
                    // count of 4 then takes away 2, leaving 8.
                    case Geneset.AddPonderatedVar: result += gene.Value * GetVarValue(gene.VarType, message); break;
                    case Geneset.SubtractPonderatedVar: result -= gene.Value * GetVarValue(gene.VarType, message); break;
                    // Time term: the gap between the variable and message.timestamp is divided by
                    // 3600 before weighting. GetVarValue returns double, so the division keeps
                    // fractions; a gap of 7200 with Value 1.5 adds 3, and a gap of 1800 with Value
                    // 1 adds 0.5.
                    case Geneset.AddTimeDifferenceVar: result += gene.Value * ((message.timestamp - GetVarValue(gene.VarType, message)) / 3600); break;
                    // Same gap as the addition above, but subtracted. A variable larger than the
                    // timestamp makes the gap negative, which flips the sign of the term.
                    case Geneset.SubstractTimeDifferenceVar: result -= gene.Value * ((message.timestamp - GetVarValue(gene.VarType, message)) / 3600); break;
                }
            }
            // Rounding is not applied; the raw double is returned.
            return result;
        }
        /// <summary>
        /// Same mapping as HeuristicResultController.GetValueByVarType. A change here must be made
        /// there too, or gene scores and formula scores will read different inputs.
        /// </summary>
        private static double GetVarValue(VarType varType,message message) {
            switch (varType) {
                // lastActivity_activityAt and meta_createdAt are returned as stored. The counters
                // below may be null, and then count as 0.
                case VarType.lastActivity_activityAt: return message.lastActivity_activityAt;
                case VarType.meta_author_numMessages: return message.meta_author_numMessages ?? 0;
                case VarType.meta_createdAt: return message.meta_createdAt;
                case VarType.reactionStats_abuseVoteCount: return message.reactionStats_abuseVoteCount ?? 0;
                case VarType.reactionStats_downVoteCount: return message.reactionStats_downVoteCount ?? 0;
                case VarType.reactionStats_replyCount: return message.reactionStats_replyCount ?? 0;
                case VarType.reactionStats_upVoteCount: return message.reactionStats_upVoteCount ?? 0;
                // The _last kinds are not single fields but 24-step totals from GetLastSums.
                case VarType.reactionStats_abuseVoteCount_last: return GetLastSums("abuse", message);
                case VarType.reactionStats_downVoteCount_last: return GetLastSums("down", message);
                case VarType.reactionStats_replyCount_last: return GetLastSums("reply", message);
                case VarType.reactionStats_upVoteCount_last: return GetLastSums("up", message);
                // A VarType without a case gives 0. A weighted gene on it then adds nothing, while
                // a time gene uses the whole timestamp as the gap, for example 36000 / 3600 = 10
                // per unit of Value.
                default: return 0;
            }
        }

        /// <summary>
        /// Returns the total of one counter over step fields 120 to 143, with null steps counting
        /// as 0. type must be "up", "down", "abuse" or "reply".
        /// </summary>
        public static double GetLastSums(string type,message message) {
            switch (type) {
                case "up":
                    // The sum is computed in int arithmetic. The step range must match the one in
                    // HeuristicResultController.GetLastSums, or the two scorers will disagree.
                    int dayUp = (message.reactionStats_upVoteCount_step120 ?? 0) +
                    (message.reactionStats_upVoteCount_step121 ?? 0) +
                    (message.reactionStats_upVoteCount_step122 ?? 0) +
                    (message.reactionStats_upVoteCount_step123 ?? 0) +
                    (message.reactionStats_upVoteCount_step124 ?? 0) +
                    (message.reactionStats_upVoteCount_step125 ?? 0) +
                    (message.reactionStats_upVoteCount_step126 ?? 0) +
                    (message.reactionStats_upVoteCount_step127 ?? 0) +
                    (message.reactionStats_upVoteCount_step128 ?? 0) +
                    (message.reactionStats_upVoteCount_step129 ?? 0) +
                    (message.reactionStats_upVoteCount_step130 ?? 0) +
                    (message.reactionStats_upVoteCount_step131 ?? 0) +
                    (message.reactionStats_upVoteCount_step132 ?? 0) +
                    (message.reactionStats_upVoteCount_step133 ?? 0) +
                    (message.reactionStats_upVoteCount_step134 ?? 0) +
                    (message.reactionStats_upVoteCount_step135 ?? 0) +
                    (message.reactionStats_upVoteCount_step136 ?? 0) +
                    (message.reactionStats_upVoteCount_step137 ?? 0) +
                    (message.reactionStats_upVoteCount_step138 ?? 0) +
                    (message.reactionStats_upVoteCount_step139 ?? 0) +
                    (message.reactionStats_upVoteCount_step140 ?? 0) +
                    (message.reactionStats_upVoteCount_step141 ?? 0) +
                    (message.reactionStats_upVoteCount_step142 ?? 0) +
                    (message.reactionStats_upVoteCount_step143 ?? 0);
                    // Example: with step130 at 4, step131 at 1 and every other step null, the
                    // result is 5.
                    return dayUp;
                // The same 24-step total, over the down-vote counters.
                case "down":
                    int dayDown = (message.reactionStats_downVoteCount_step120 ?? 0) +
                    (message.reactionStats_downVoteCount_step121 ?? 0) +
                    (message.reactionStats_downVoteCount_step122 ?? 0) +
                    (message.reactionStats_downVoteCount_step123 ?? 0) +
                    (message.reactionStats_downVoteCount_step124 ?? 0) +
                    (message.reactionStats_downVoteCount_step125 ?? 0) +
                    (message.reactionStats_downVoteCount_step126 ?? 0) +
                    (message.reactionStats_downVoteCount_step127 ?? 0) +
                    (message.reactionStats_downVoteCount_step128 ?? 0) +
                    (message.reactionStats_downVoteCount_step129 ?? 0) +
                    (message.reactionStats_downVoteCount_step130 ?? 0) +
                    (message.reactionStats_downVoteCount_step131 ?? 0) +
                    (message.reactionStats_downVoteCount_step132 ?? 0) +
                    (message.reactionStats_downVoteCount_step133 ?? 0) +
                    (message.reactionStats_downVoteCount_step134 ?? 0) +
                    (message.reactionStats_downVoteCount_step135 ?? 0) +
                    (message.reactionStats_downVoteCount_step136 ?? 0) +
                    (message.reactionStats_downVoteCount_step137 ?? 0) +
                    (message.reactionStats_downVoteCount_step138 ?? 0) +
                    (message.reactionStats_downVoteCount_step139 ?? 0) +
                    (message.reactionStats_downVoteCount_step140 ?? 0) +
                    (message.reactionStats_downVoteCount_step141 ?? 0) +
                    (message.reactionStats_downVoteCount_step142 ?? 0) +
                    (message.reactionStats_downVoteCount_step143 ?? 0);
                    return dayDown;
                // The same 24-step total, over the abuse-vote counters.
                case "abuse":
                    int dayAbuse = (message.reactionStats_abuseVoteCount_step120 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step121 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step122 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step123 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step124 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step125 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step126 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step127 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step128 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step129 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step130 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step131 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step132 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step133 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step134 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step135 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step136 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step137 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step138 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step139 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step140 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step141 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step142 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step143 ?? 0);
                    return dayAbuse;
                // The same 24-step total, over the reply counters.
                case "reply":
                    int dayReply = (message.reactionStats_replyCount_step120 ?? 0) +
                    (message.reactionStats_replyCount_step121 ?? 0) +
                    (message.reactionStats_replyCount_step122 ?? 0) +
                    (message.reactionStats_replyCount_step123 ?? 0) +
                    (message.reactionStats_replyCount_step124 ?? 0) +
                    (message.reactionStats_replyCount_step125 ?? 0) +
                    (message.reactionStats_replyCount_step126 ?? 0) +
                    (message.reactionStats_replyCount_step127 ?? 0) +
                    (message.reactionStats_replyCount_step128 ?? 0) +
                    (message.reactionStats_replyCount_step129 ?? 0) +
                    (message.reactionStats_replyCount_step130 ?? 0) +
                    (message.reactionStats_replyCount_step131 ?? 0) +
                    (message.reactionStats_replyCount_step132 ?? 0) +
                    (message.reactionStats_replyCount_step133 ?? 0) +
                    (message.reactionStats_replyCount_step134 ?? 0) +
                    (message.reactionStats_replyCount_step135 ?? 0) +
                    (message.reactionStats_replyCount_step136 ?? 0) +
                    (message.reactionStats_replyCount_step137 ?? 0) +
                    (message.reactionStats_replyCount_step138 ?? 0) +
                    (message.reactionStats_replyCount_step139 ?? 0) +
                    (message.reactionStats_replyCount_step140 ?? 0) +
                    (message.reactionStats_replyCount_step141 ?? 0) +
                    (message.reactionStats_replyCount_step142 ?? 0) +
                    (message.reactionStats_replyCount_step143 ?? 0);
                    return dayReply;
            }
            // Any other type string, including a misspelt or null one, returns 0 rather than
            // failing, so a wrong key silently zeroes the term.
            return 0;
        }
    }
}
