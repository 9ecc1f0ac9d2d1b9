namespace YahooNews
{
    using System;
    
    /// <summary>
    /// Row of the error table as mapped by the model; id and datetime are filled by the database
    /// when the row is added.
    /// </summary>
    public class error
    {
        public int id { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public Nullable<System.DateTime> datetime { get; set; }
    }
}
