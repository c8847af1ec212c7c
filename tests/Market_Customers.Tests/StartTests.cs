/*
 * Checks that TestDb.Prepare builds the database with its tables, seed rows and views, and that
 * running it again keeps existing data. Also checks that SecretStore preferences outlast a
 * settings reload, stored encrypted or in plain text as asked.
 */
using Market_Customers.app_code.sync;
using Market_Customers.Properties;
using System.IO;
using Xunit;

namespace Market_Customers.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_prepares_a_new_database_with_the_schema_and_views()
        {
            fun_sqlite sqlite = TestDb.Prepare();

            Assert.True(File.Exists(TestDb.DbFile));
            // Seed rows and schema: the app version row, groups 0 to 2, sys_conf 100, a curr_id
            // column on transactions and currency 0.
            Assert.Equal("1", sqlite.excute_query("select count(*) from app_ver where name='PC.10004'"));
            Assert.Equal("3", sqlite.excute_query("select count(*) from groups where id in (0,1,2)"));
            Assert.Equal("1", sqlite.excute_query("select count(*) from sys_conf where id=100"));
            Assert.Equal("1", sqlite.excute_query("select count(*) from pragma_table_info('transactions') where name='curr_id'"));
            Assert.Equal("1", sqlite.excute_query("select count(*) from currency where id=0"));

            sqlite.excute_query_update_del("insert into customers (name, gsm, g_id) values ('start test', '777', 1)");
            // customers_groups and cus_curr are views. A new customer in group 1 shows its group
            // name there and a balance of 0 with no transactions.
            Assert.Equal("عملاء", sqlite.excute_query("select g_name from customers_groups where name='start test'"));
            Assert.Equal("0", sqlite.excute_query("select balance from cus_curr where name='start test'"));

            // A second start runs the scripts again without losing the data.
            TestDb.Prepare();
            // The count of one shows the second run neither dropped nor duplicated the row.
            Assert.Equal("1", sqlite.excute_query("select count(*) from customers where name='start test'"));
        }

        [Fact]
        public void SecretStore_values_last_across_a_reload_and_stay_encrypted()
        {
            TestDb.Prepare();
            SecretStore.SavePrefs("test_pref", "secret value", true);
            SecretStore.SavePrefs("test_plain", "plain value", false);
            SecretStore.SavePrefs("test_flag", true, true);

            // Reload rereads the saved settings, so the loads below come from storage rather than
            // from memory.
            Settings.Default.Reload();

            Assert.Equal("secret value", SecretStore.LoadPrefs("test_pref", "", true));
            Assert.Equal("plain value", SecretStore.LoadPrefs("test_plain", "", false));
            Assert.True(SecretStore.LoadPrefs("test_flag", false, true));
            // A key that was never saved returns the default passed in.
            Assert.Equal("missing", SecretStore.LoadPrefs("test_missing", "missing", true));
            string file = File.ReadAllText(Path.Combine(TestDb.Folder, "user_settings.xml"));
            // The encrypted value does not appear in clear in the settings file; the plain one
            // does.
            Assert.DoesNotContain("secret value", file);
            Assert.Contains("plain value", file);
        }
    }
}
