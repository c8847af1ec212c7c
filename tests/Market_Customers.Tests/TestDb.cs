using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Market_Customers.Tests
{
    /// <summary>
    /// Every test runs in one new working folder, where C:\dbm\market.db and the settings file
    /// are created, as in the program's run/ folder.
    /// </summary>
    public static class TestDb
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "market_tests_" + Guid.NewGuid().ToString("N"));

        static TestDb()
        {
            Directory.CreateDirectory(Folder);
            Environment.CurrentDirectory = Folder;
        }

        public static string DbFile => Path.Combine(Folder, "C:\\dbm\\market.db");

        /// <summary>Moves to the test folder and prepares the database as the program's start does.</summary>
        public static fun_sqlite Prepare()
        {
            Environment.CurrentDirectory = Folder;
            fun_sqlite sqlite = XtraMain.get_sqlite();
            sqlite.upgrade_db();
            sqlite.fix_db_structure(false);
            return sqlite;
        }
    }
}
