namespace YahooNews.Metaheuristics.Models
{
    /// <summary>
    /// How a gene's weighted variable enters the formula.
    /// </summary>
    public enum Geneset
    {
        AddPonderatedVar,
        SubtractPonderatedVar,
        AddTimeDifferenceVar,
        SubstractTimeDifferenceVar
    }
}
