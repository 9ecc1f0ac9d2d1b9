/*
 * Entity Framework context whose connection and model come from the "yahooEntities" configuration
 * entry; each search and save opens a new instance.
 */
namespace YahooNews
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class yahooEntities : DbContext
    {
        public yahooEntities()
            : base("name=yahooEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here blocks Code First, so the model must come from the configured mapping.
            throw new UnintentionalCodeFirstException();
        }

        public virtual DbSet<error> error { get; set; }
        public virtual DbSet<message> message { get; set; }
        public virtual DbSet<news> news { get; set; }
        public virtual DbSet<heuristicresult> heuristicresult { get; set; }
    }
}
