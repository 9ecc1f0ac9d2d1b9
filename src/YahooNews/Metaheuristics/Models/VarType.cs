namespace YahooNews.Metaheuristics.Models
{
    /// <summary>
    /// Message values a formula can read. FormulaResult replaces the names as plain substrings in
    /// this order, so each *_last name comes before the shorter name it starts with.
    /// </summary>
    public enum VarType
    {
        lastActivity_activityAt,
        meta_author_numMessages,
        meta_createdAt,
        reactionStats_abuseVoteCount_last,
        reactionStats_downVoteCount_last,
        reactionStats_replyCount_last,
        reactionStats_upVoteCount_last,
        reactionStats_abuseVoteCount,
        reactionStats_downVoteCount,
        reactionStats_replyCount,
        reactionStats_upVoteCount,
        reactionStats_agreeVoteCount
    }
}
