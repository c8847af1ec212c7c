/*
 * Entity Framework context over a SQLite connection built from the stored connection string. It
 * exposes four tables and the cus_curr view as sets.
 */
namespace Market_Customers.Modules2.marketEntities3DataModel
{
    using System.Data.Entity;
    using System.Data.SQLite;

    /// <summary>The ledger's tables and the cus_curr view in market.db.</summary>
    public class marketEntities3 : DbContext
    {
        static marketEntities3()
        {
            // A null initializer stops Entity Framework from creating or checking the schema.
            Database.SetInitializer<marketEntities3>(null);
        }

        public marketEntities3()
            : base(new SQLiteConnection(Properties.Settings.Default.marketConnectionString4), true)
        {
        }

        public DbSet<customer> customers { get; set; }
        public DbSet<group> groups { get; set; }
        public DbSet<transaction> transactions { get; set; }
        public DbSet<currency> currencies { get; set; }
        public DbSet<cus_curr> cus_curr { get; set; }
    }
}
