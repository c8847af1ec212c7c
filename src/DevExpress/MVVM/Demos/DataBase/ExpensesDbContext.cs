/*
 * Entity Framework 6 context over a SQLite file of customers, groups and transactions. The
 * parameterless constructor uses CreateConnection, which resolves the file path once and caches
 * it; the others accept a connection string or connection.
 */
using System.Data.Common;
using System.Data.Entity;
using System.IO;
using System.Data.SQLite;
using DevExpress.Internal;
using Market_Customers;

namespace DevExpress.MVVM.Demos.DataBase
{
    public class ExpensesDbContext : DbContext
    {
        static string filePath;

        public ExpensesDbContext()
            : base(CreateConnection(), true)
        {
        }
        public ExpensesDbContext(string connectionString)
            : base(connectionString)
        {
        }
        public ExpensesDbContext(DbConnection connection)
            : base(connection, true)
        {
        }
        static ExpensesDbContext()
        {
            // A null initializer keeps Entity Framework from creating or altering the database, so
            // the file must already hold the schema.
            Database.SetInitializer<ExpensesDbContext>(null);
        }


        public DbSet<customer> Customers { get; set; }
        public DbSet<group> Groups { get; set; }
        public DbSet<transaction> Transactions { get; set; }
  

        static DbConnection CreateConnection()
        {
            if (filePath == null)
                filePath = DataDirectoryHelper.GetFile("expenses.sqlite3", "Data");
            FileInfo fileInfo = new FileInfo(filePath);
            // Clears the read-only flag so writes to the file can succeed.
            fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.ReadOnly;
            DbProviderFactory factory = DbProviderFactories.GetFactory("System.Data.SQLite.EF6");
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = new SQLiteConnectionStringBuilder { DataSource = filePath }.ConnectionString;
            return connection;
        }
    }
}
