/*
 * Checks the licence gate in two ways. Directly, check_version_type must refuse a machine with no
 * stored mac or with mac_block set. Through the transaction editor, once the transactions table
 * reaches 200 rows the editor shows one dialog, queues its exit and will not save. Both tests work
 * through SecretStore preferences. Each clears the block flag or the filler rows it added once it
 * is done.
 */
using Market_Customers.app_code.sync;
using Market_Customers.Modules2.ViewModels;
using Market_Customers.Modules2.marketEntities3DataModel;
using System.IO;
using System.Linq;
using Xunit;

namespace Market_Customers.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void Check_version_type_refuses_an_unlicensed_or_blocked_machine()
        {
            TestDb.Prepare();
            var sqlite = XtraMain.get_sqlite();
            // An empty mac makes the machine unlicensed. mac_block 0 keeps the block flag out of
            // this first check, so only the missing licence is tested.
            SecretStore.SavePrefs("mac", "", true);
            SecretStore.SavePrefs("mac_block", "0", true);

            Assert.False(sqlite.check_version_type());
            // If the call left a mac in the preferences, it must also have stored mac_valid as 0.
            string mac = SecretStore.LoadPrefs("mac", "", true);
            if (mac.Length > 0)
                Assert.Equal("0", SecretStore.LoadPrefs("mac_valid", "", true));
            // The call writes mac.txt as mac, 0 and mac_valid, joined by colons. The default v
            // only shows up if mac_valid was never saved.
            Assert.Equal(mac + ":0:" + SecretStore.LoadPrefs("mac_valid", "v", true), File.ReadAllText(Path.Combine(TestDb.Folder, "C:\\dbm\\mac.txt")));

            // With the block flag set, the check fails too. The flag is cleared right after, so
            // later tests see an unblocked machine.
            SecretStore.SavePrefs("mac_block", "1", true);
            Assert.False(sqlite.check_version_type());
            SecretStore.SavePrefs("mac_block", "0", true);
        }

        [Fact]
        public void From_200_transactions_the_editor_opens_activation_and_refuses_to_save()
        {
            using (Ledger.Start())
            {
                long id = Ledger.Customer("licence owner");
                var f = new fun();
                int existing = int.Parse(f.excute_query("select count(*) from transactions"));
                // The editor saves one row and the loop below fills the rest up to exactly 200, so
                // the starting count must leave room for that one normal save.
                Assert.True(existing < 199);
                var list = Ledger.Open<cus_currCollectionViewModel>("cus_currCollectionView");
                list.SelectedEntity = list.Entities.Single(x => x.ID == id);
                list.NewTransaction1();
                var below = Ledger.Last<transactionViewModel>();
                Assert.True(below.CanSave());
                below.Entity.@in = "1";
                below.Entity.@out = "1";
                below.Save();
                Assert.False(below.IsNew());
                below.Close();

                using (var context = new marketEntities3())
                {
                    // Worked: with 10 existing rows, the editor's save makes 11, and i runs from
                    // 11 to 199, adding 189 rows for a total of 200.
                    for (int i = existing + 1; i < 200; i++)
                        context.transactions.Add(new transaction { cus_id = id, @in = "1", @out = "1", date_ = "01-01-2026", remarks = "gate" });
                    context.SaveChanges();
                }
                try
                {
                    transactionViewModel gated = null;
                    // Answer with null dismisses whatever dialogs the action raises and returns
                    // them. Opening a new transaction at the limit must raise exactly one.
                    var dialogs = Dialogs.Answer(null, () =>
                    {
                        list.NewTransaction1();
                        gated = Ledger.Last<transactionViewModel>();
                    });
                    Assert.Single(dialogs);
                    // At the limit the editor is in ExitQueued and CanSave is false. Save leaves
                    // the entity new and mac_valid stays 0.
                    Assert.Equal(transactionViewModel.AppState.ExitQueued, gated.State);
                    gated.Entity.@in = "1";
                    gated.Entity.@out = "5";
                    Assert.False(gated.CanSave());
                    gated.Save();
                    Assert.True(gated.IsNew());
                    Assert.Equal("0", SecretStore.LoadPrefs("mac_valid", "0", true));
                    gated.DocumentOwner.Close(gated);
                }
                finally
                {
                    // The filler rows are found by their remarks and deleted even if an assertion
                    // failed. This brings the count back under the limit for other tests.
                    f.excute_query_("delete from transactions where remarks='gate'");
                }
            }
        }
    }
}
