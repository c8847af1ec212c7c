using System.Data.Entity; // from EF 
using System.Linq;

namespace Market_Customers.Modules2.DataBase
{
    using System.Data.Entity;

    /// <summary>
    /// Provides context class for the entity framework.
    /// </summary>
    public class MyDbContext2 : DbContext
    {
        /// <summary>
        /// No migrating.
        /// </summary>
        static MyDbContext2()
        {
            // Passing null turns off the database initializer, so Entity Framework never creates
            // or migrates the schema. The database must already match these entity sets, or
            // queries fail at run time.
            Database.SetInitializer<MyDbContext2>(null);
        }

        /// <summary>
        /// Creates the entity set 'customer'.
        /// </summary>
        public DbSet<marketEntities3DataModel.customer> customer { get; set; }
        /// <summary>
        /// Creates the entity set 'transaction'.
        /// </summary>
        public DbSet<marketEntities3DataModel.transaction> transaction { get; set; }
        /// <summary>
        /// Creates the entity set 'group'.
        /// </summary>
        public DbSet<marketEntities3DataModel.group> group { get; set; }
        /// <summary>
        /// Creates the entity set 'cus_curr'.
        /// </summary>
        public DbSet<marketEntities3DataModel.cus_curr> cus_curr { get; set; }
    }
}
