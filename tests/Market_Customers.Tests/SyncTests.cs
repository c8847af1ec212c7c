/*
 * Tests syncing between devices through a sync server on local port 8086. OtherDevice runs C# code
 * in a separate csharp process, with the program's assembly referenced and a working folder of its
 * own, so the second device keeps its own database and settings; each line it prints is one
 * result. The first test syncs changes both ways between an owner and a second user, then checks
 * how errors show on OnlineStatusForm. The other tests cover list reloads on the sync message,
 * query building in firestore_db, encryption and the device id, and the Db semaphore.
 */
using DevExpress.Mvvm;
using Market_Customers.app_code.sync;
using Market_Customers.app_code.sync.YourApp.Online;
using Market_Customers.Modules2.marketEntities3DataModel;
using Market_Customers.Properties;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Market_Customers.Tests
{
    public class SyncTests
    {
        const string Server = "http://127.0.0.1:8086/";

        /// <summary>
        /// Runs the program's own code as a second device, in a working folder of its own, and
        /// gives what it printed.
        /// </summary>
        static string OtherDevice(string folder, string code)
        {
            Directory.CreateDirectory(folder);
            // The whole script is passed as one quoted -e argument, so its double quotes are
            // escaped with backslashes.
            var start = new ProcessStartInfo("csharp", "-r:\"" + typeof(XtraMain).Assembly.Location + "\" -e \"" + code.Replace("\"", "\\\"") + "\"")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(start))
            {
                // All output is read before WaitForExit, so the child cannot block on a full
                // output pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// A script fragment that runs one sync on the device and prints its True or False result.
        /// </summary>
        const string Sync = "print(Market_Customers.app_code.sync.YourApp.Online.firestore_db2.Sync(new Market_Customers.fun(), null));";

        [Fact]
        public void A_change_passes_from_one_device_to_another_and_back()
        {
            TestDb.Prepare();
            // An eight-character random suffix makes both account names unique, so server data
            // from earlier runs is not shared.
            string id = Guid.NewGuid().ToString("N").Substring(0, 8);
            string owner = "owner" + id + "@mail.example", second = "second" + id + "@mail.example";
            string folder = Path.Combine(TestDb.Folder, "device_b");
            SecretStore.SavePrefs("PREF_ACCOUNT_NAME", owner, true);
            SecretStore.SavePrefs("online_last_request_id", "0", true);
            Settings.Default.sync_server_uri = Server;
            try
            {
                // The first sync as owner makes this device the online server.
                Assert.True(firestore_db2.Sync(new fun(), null));
                Assert.True(SecretStore.LoadPrefs("online_server", false, true));
                // The second account is added as a user before the other device signs in with it.
                firestore_db2.AddUserAsync(second).Wait();

                // The other device creates and upgrades its database, points at the same server,
                // signs in as the second user and syncs. It must print True for the sync and True
                // for online_client.
                string device = "var s = Market_Customers.XtraMain.get_sqlite(); s.upgrade_db(); s.fix_db_structure(false);"
                    + "Market_Customers.Properties.Settings.Default.sync_server_uri = \"" + Server + "\"; Market_Customers.Properties.Settings.Default.Save();"
                    + "Market_Customers.app_code.sync.SecretStore.SavePrefs(\"PREF_ACCOUNT_NAME\", \"" + second + "\", true);" + Sync
                    + "print(Market_Customers.app_code.sync.SecretStore.LoadPrefs(\"online_client\", false, true));";
                Assert.Equal(new[] { "True", "True" }, OtherDevice(folder, device).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));

                long customer = Ledger.Add(new customer { name = "synced " + id, gsm = "0509999999", g_id = 2 });
                // A dollar row of 65 out for a customer in group 2, which the other device sees by
                // its group name.
                Ledger.Transaction(customer, "-1", "65", currency: 1, date: "03-04-2026");
                Assert.True(firestore_db2.Sync(new fun(), null));
                // The document count is the server's, with the document just pushed.
                string docs = new WebClient().DownloadString(Server + "accounts/" + Uri.EscapeDataString(owner) + "/docs?after=0");
                Assert.Equal("عدد المستندات: " + JObject.Parse(docs)["count"], SecretStore.LoadPrefs("online_data_cnt", "", true));

                // The device syncs and prints the row joined as
                // name|gsm|group|in|out|date|currency. It then sets every out to 70, adds a group
                // and a customer whose names hold apostrophes (doubled inside the SQL), and syncs
                // again.
                string read = Sync + "var f = new Market_Customers.fun();"
                    + "print(f.excute_query(\"select a.name||'|'||a.gsm||'|'||g.name||'|'||t.[in]||'|'||t.out||'|'||t.date_||'|'||c.name from transactions t join customers a on a.id=t.cus_id join groups g on g.id=a.g_id join currency c on c.id=t.curr_id\"));"
                    + "f.excute_query_(\"update transactions set out='70'\"); f.excute_query_(\"insert into groups (name) values ('Ali''s')\");"
                    + "f.excute_query_(\"insert into customers (name, g_id) values ('O''Neil', (select id from groups where name='Ali''s'))\");" + Sync;
                Assert.Equal(new[] { "True", "synced " + id + "|0509999999|موردين|-1|65|03-04-2026|دولار", "True" },
                    OtherDevice(folder, read).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));

                // Names with a quote arrive as they are; a failed sync leaves its error on the status
                // screen, once, until a sync succeeds.
                var status = new OnlineStatusForm();
                object Private(string name) => typeof(OnlineStatusForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(status);
                // The page, loaded, first shows the user's status; its timer's refresh (a ping of
                // www.google.com, then a sync of its own) is not wanted here.
                ((Timer)Private("timer1")).Interval = int.MaxValue;
                // Reading Handle creates the window so the form loads. The loop then pumps up to
                // 100 times, 50 ms apart, until infoName has text.
                IntPtr handle = status.Handle;
                for (int i = 0; i < 100 && ((RichTextBox)Private("infoName")).Text.Length == 0; i++)
                {
                    Ledger.Pump();
                    System.Threading.Thread.Sleep(50);
                }
                // Syncing with the status form pulls in the other device's customer, group and
                // edit.
                Assert.True(firestore_db2.Sync(new fun(), status));
                Assert.Equal("1", new fun().excute_query("select count(*) from customers c join groups g on g.id=c.g_id where c.name='O''Neil' and g.name='Ali''s'"));
                // Pointing the uri at port 9 makes the next sync fail.
                Settings.Default.sync_server_uri = "http://127.0.0.1:9/";
                Assert.False(firestore_db2.Sync(new fun(), status));
                Ledger.Pump();
                string shown = ((RichTextBox)Private("infoName")).Text;
                // The error starts on a new line. Its first and last index being equal means the
                // word Error appears exactly once.
                Assert.StartsWith("\nError: ", shown);
                Assert.Equal(shown.IndexOf("Error"), shown.LastIndexOf("Error"));
                // A second failure must not append a second error.
                Assert.False(firestore_db2.Sync(new fun(), status));
                Ledger.Pump();
                shown = ((RichTextBox)Private("infoName")).Text;
                Assert.Equal(shown.IndexOf("Error"), shown.LastIndexOf("Error"));
                // The other device's change of out to 70 has arrived here.
                using (var context = new marketEntities3())
                    Assert.Equal("70", context.transactions.Single(t => t.cus_id == customer).@out);
            }
            finally
            {
                // The online flags are turned off in the finally so later tests start offline.
                SecretStore.SavePrefs("online_user", "", true);
                SecretStore.SavePrefs("online_server", false, true);
            }
        }

        [Fact]
        public void Lists_reload_after_a_sync_from_the_sync_page()
        {
            using (Ledger.Start())
            {
                var balances = Ledger.Open<Modules2.ViewModels.cus_currCollectionViewModel>("cus_currCollectionView");
                var transactions = Ledger.Open<Modules2.ViewModels.transactionCollectionViewModel>("transactionCollectionView");
                long customer = Ledger.Customer("arrived by sync");
                long transaction = Ledger.Transaction(customer, "1", "5");
                // What XtraMain.start_firestore sends when the sync page's sync ends.
                Messenger.Default.Send("This message is sent from the sync", "sender_refresh");
                Ledger.Pump();
                Assert.Contains(balances.Entities, x => x.ID == customer);
                Assert.Contains(transactions.Entities, t => t.ID == transaction);
            }
        }

        [Fact]
        public void Prepare_Query_List_builds_insert_update_delete_and_keeps_only_whitelisted_queries()
        {
            TestDb.Prepare();
            // Each Prepare_Query_List call rebuilds query_params, which Values joins in order.
            var db = new firestore_db(new fun(), true, null);
            string row = "[{\"name\":\"Query Test\",\"gsm\":5,\"g_name_\":\"عملاء\",\"online_ref2\":\"dev-7\",\"id\":3}]";
            string Values() => string.Join("|", db.query_params.Values);

            Assert.Equal(new[] { "insert or ignore into customers (name,gsm,g_id,online_ref2) values(@p0,@p1,(select id from groups where name=@p3),@p4); " },
                db.Prepare_Query_List("customers", "insert", " where online_ref2='dev-7'", row, "", "dev-7"));
            // The parameters in order are name, gsm, g_name_ twice, online_ref2, id, and the ref
            // for the condition. Only @p0, @p1, @p3 and @p4 appear in the insert.
            Assert.Equal("Query Test|5|عملاء|عملاء|dev-7|3|dev-7", Values());
            // The update's where clause matches on @p6, the ref number, not on the condition text.
            Assert.Equal(new[] { "update customers set  name=@p0, gsm=@p1, g_id=(select id from groups where name=@p3), online_ref2=@p4  where online_ref2=@p6 ; " },
                db.Prepare_Query_List("customers", "update", " where online_ref2='dev-7'", row, "", "dev-7"));
            // A deletion names its row by the document's ref_no, whatever its condition says.
            Assert.Equal(new[] { "delete from  customers where online_ref2=@p0" },
                db.Prepare_Query_List("customers", "delete", " where 1=1", "", "", "dev-7"));
            Assert.Equal("dev-7", Values());
            // A row with an empty online_ref2 and no ref gives a single space instead of a query.
            Assert.Equal(new[] { " " }, db.Prepare_Query_List("customers", "insert", "", "[{\"name\":\"No Ref\",\"online_ref2\":\"\"}]", "", ""));
            // The first year's patch keeps a bill's amount positive.
            Assert.Matches(@"values\(abs\(@p0\),", db.Prepare_Query_List("bills", "insert", "", "[{\"amount\":-5,\"online_ref2\":\"b-1\",\"online_ref3\":\"b-1\"}]", "", "patch#first_year").Single());
            Assert.Equal("-5", db.query_params["@p0"]);

            // Under a close: ref, the query text is split on ';' and only allowed forms are kept.
            // The delete from customers, the drop trigger with a where, and the cus_limit delete
            // are dropped. delete_transactions expands to four statements: they delete
            // transactions dated up to the day before @p0, then table_action rows added since the
            // recorded max id.
            var queries = db.Prepare_Query_List("customers", "query",
                "drop TRIGGER if EXISTS closing_year_delete_tr;delete from customers;create table if not exists t1 as select 1 where 1=2;delete_transactions;drop TRIGGER if EXISTS closing_year_delete_tr where name='x';delete from cus_limit where cus_id=5", "", "", "close:2025-01-01");
            Assert.Equal(new[]
            {
                "drop TRIGGER if EXISTS closing_year_delete_tr",
                "create table if not exists t1 as select 1 where 1=2",
                "drop table if EXISTS tmp_max_action_id",
                "create TEMPORARY table tmp_max_action_id as select ifnull(max(id),0) as _id from table_action",
                "delete from transactions where strftime('%Y-%m-%d',substr(date_,7,4)||'-'||substr(date_,4,2)||'-'||substr(date_,1,2)) <=date(@p0,'-1 day')",
                "delete from table_action where init=0 and id>(select b._id from tmp_max_action_id b )"
            }, queries);
            // The close date is the only parameter.
            Assert.Equal("2025-01-01", Values());

            // Another device's closing of one customer's balance, for a name with a quote: all but
            // the customer's last row up to the date go.
            long customer = Ledger.Customer("O'Hara");
            long kept = Ledger.Transaction(customer, "1", "5", date: "02-01-2024");
            Ledger.Transaction(customer, "1", "6", date: "01-01-2024");
            Ledger.Transaction(customer, "1", "7", date: "03-01-2024");
            // close, then currency, customer name and date, separated by colons. All three rows
            // fall before the date, and only the out-7 row, latest both by date and by insertion,
            // must stay.
            queries = db.Prepare_Query_List("transactions", "query", "delete_transactions_cus_curr", "", "", "close:محلي:O'Hara:2024-12-31");
            // The batch runs with the current max action id and the prepared parameters, and
            // returns "1" on success.
            Assert.Equal("1", XtraMain.get_sqlite().execute_transactions_batch_Sync(queries.ToArray(), firestore_db.GetMaxActionId(new fun()), db.query_params));
            using (var context = new marketEntities3())
                Assert.Equal(new[] { "7" }, context.transactions.Where(t => t.cus_id == customer).Select(t => t.@out).ToArray());
        }

        [Fact]
        public void Sync_preferences_device_id_and_status_text()
        {
            TestDb.Prepare();
            // Each encryption has its own IV; a value written before IVs were used still reads.
            string first = Protect.encrypt("user@drive.example"), second = Protect.encrypt("user@drive.example");
            Assert.NotEqual(first, second);
            Assert.Equal("user@drive.example", Protect.decrypt(second));
            Assert.Equal("user@drive.example", Protect.decrypt("24VqQcKu4e7M8vUlTHG+j8We+KxwNdJ7QRyRtdtlOuQ="));

            // A device id in the preferences and none in sys_conf: a new one is made for both.
            SecretStore.SavePrefs("online_dev_id", "20250101000000", true);
            // sys_conf 100 holds the device id. Clearing it while a device id is still in the
            // preferences must make GetDevId create a new id and store it in both.
            new fun().excute_query("update sys_conf set value_=null where id=100");
            string id = Fun3.GetDevId(new fun());
            Assert.Equal(id, new fun().excute_query("select value_ from sys_conf where id=100"));

            // A user with no subscription time yet still sees the status text.
            SecretStore.SavePrefs("online_users_un", "status_user", true);
            SecretStore.SavePrefs("online_users_p_un", "status_user", true);
            // An empty subscription time must not stop the status text from showing.
            SecretStore.SavePrefs("online_users_ts", "", true);
            using (var status = new OnlineStatusForm())
            {
                // Reading Handle creates the form's window before SetUserStatus runs; the pump
                // then lets the text appear.
                IntPtr handle = status.Handle;
                status.SetUserStatus();
                Ledger.Pump();
                var info = (RichTextBox)typeof(OnlineStatusForm).GetField("infoName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(status);
                Assert.Contains("status_user", info.Text);
            }
        }

        [Fact]
        public void Commands_on_the_shared_connection_wait_for_one_that_holds_it()
        {
            TestDb.Prepare();
            // Holding the Db singleton's private semaphore makes both commands below wait for it.
            var semaphore = (System.Threading.SemaphoreSlim)typeof(Db).GetField("_semaphore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Db.Instance);
            semaphore.Wait();
            var exec = System.Threading.Tasks.Task.Run(() => Db.Instance.Exec("update sys_conf set value_=value_ where id=100"));
            var scalar = System.Threading.Tasks.Task.Run(() => Db.Instance.Scalar<string>("select 1"));
            // After 300 ms neither command may have finished. Once released, the scalar returns
            // "1" and the update reports one row.
            bool waited = !exec.Wait(300) && !scalar.IsCompleted;
            semaphore.Release();
            Assert.True(waited);
            Assert.Equal("1", scalar.Result);
            Assert.Equal(1, exec.Result);
        }
    }
}
