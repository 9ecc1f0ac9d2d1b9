namespace YahooNews
{
    using System;
    
    /// <summary>
    /// Row of the heuristicresult table as mapped by the model: one formula found by the search,
    /// with the settings it was found with; id is given by the database.
    /// </summary>
    public class heuristicresult
    {
        public int id { get; set; }
        public int numPermutations { get; set; }
        public int mutationDegree_Rate { get; set; }
        public int ponderationsMax { get; set; }
        public int numMessages { get; set; }
        public string context { get; set; }
        public string expression { get; set; }
        public double fitness { get; set; }
    }
}
