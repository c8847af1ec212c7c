/*
 * Integration tests that drive the ledger program through its view models. Each test starts the
 * main window with Ledger.Start and writes customers and transactions straight into the database
 * through the program's DbContext. It then opens documents through the registered document manager
 * and asserts on the view models' entity lists, on grid display text, or on private controls read
 * by reflection. Modal dialogs raised by deletes or closes are answered with Dialogs.Answer. The
 * tests share the document manager and static fields of the view classes, so each test reads such
 * a field right after the call that sets it.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Market_Customers.Modules2.ViewModels;
using Market_Customers.Modules2.Views.customerCollectionView;
using Market_Customers.Modules2.Views.transactionCollectionView;
using Market_Customers.Modules2.marketEntities3DataModel;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Market_Customers.Tests
{
    public class LedgerTests
    {
        /// <summary>
        /// Finds the balances-list row for one customer in one currency; Single throws when the
        /// customer has no such row or more than one, so a missing customer fails the test at once.
        /// Currency 0 is also the default that Ledger.Transaction writes.
        /// </summary>
        static cus_curr Row(cus_currCollectionViewModel list, long customer, long currency = 0)
            => list.Entities.Single(x => x.ID == customer && x.curr_id == currency);

        /// <summary>A private control of the view that shows the view model.</summary>
        static T Control<T>(object viewModel, string name)
        {
            // Looks up the one Document whose Content is this view model and reads the named
            // private field of its view by reflection; Single throws if no document or several
            // show the view model, and a wrong field name makes GetField give null, so GetValue
            // throws.
            object view = Ledger.Documents.Documents.OfType<Document>().Single(d => d.Content == viewModel).View;
            return (T)view.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        [Fact]
        public void Balances_list_shows_credit_debit_and_balance_per_currency()
        {
            // Start prepares the test database and closes documents left from an earlier test;
            // disposing the main window at the end of the using block ends this test's session.
            using (Ledger.Start())
            {
                long a = Ledger.Customer("balances A"), b = Ledger.Customer("balances B"), idle = Ledger.Customer("balances idle");
                Ledger.Transaction(a, "1", "100");
                Ledger.Transaction(a, "-1", "30");
                Ledger.Transaction(a, "1", "20", currency: 1);
                Ledger.Transaction(a, "1", "50", target: b);

                var list = Ledger.Open<cus_currCollectionViewModel>("cus_currCollectionView");

                // In currency 0, customer a has sign 1 rows of 100 and 50 (the transfer also
                // counts for its owner), giving db 150, and one sign -1 row of 30, giving cr 30;
                // the balance is 150 - 30 = 120, while the currency-1 row of 20 gets its own line.
                cus_curr local = Row(list, a);
                Assert.Equal(30, local.cr);
                Assert.Equal(150, local.db);
                Assert.Equal(120, local.balance);
                Assert.Equal(20, Row(list, a, 1).balance);
                Assert.Equal("دولار", Row(list, a, 1).curr);
                // The transfer's target gets it as credit, with the opposite sign.
                Assert.Equal(50, Row(list, b).cr);
                Assert.Equal(-50, Row(list, b).balance);
                // A customer with no transactions still gets a currency-0 row with a zero balance
                // and the name of group 1, the default group of Ledger.Customer.
                Assert.Equal(0, Row(list, idle).balance);
                Assert.Equal("عملاء", Row(list, idle).g_name);
            }
        }

        [Fact]
        public void New_customer_view_and_edit_modes_and_saving_a_change()
        {
            using (Ledger.Start())
            {
                var list = Ledger.Open<cus_currCollectionViewModel>("cus_currCollectionView");
                // NewCustomer opens a customer document whose entity stays new until Save gives it
                // a key.
                list.NewCustomer();
                var created = Ledger.Last<customerViewModel>();
                Assert.True(created.IsNew());
                created.Entity.name = "customer new";
                created.Entity.g_id = 2;
                created.Save();
                Assert.False(created.IsNew());
                long id = created.Entity.ID;
                // Saving reloads the balances list.
                Assert.Contains(list.Entities, x => x.ID == id && x.name == "customer new");
                // A transaction saved with a plain save shows in the new customer's document once closed.
                created.NewTransaction1_();
                var tx = Ledger.Last<transactionViewModel>();
                tx.Entity.@in = "1";
                tx.Entity.@out = "10";
                tx.Entity.curr_id = 1;
                tx.Save();
                tx.Close();
                Ledger.Pump();
                Assert.Equal(new[] { "10" }, created.CustomerTransactions.Entities.Select(t => t.@out));

                // The balances list is refreshed first so that a currency-1 row exists for the new
                // customer; EditCustomer then opens a view-only document, which clears edit_type
                // and takes curr_id from the selected row's currency.
                list.Refresh();
                list.SelectedEntity = Row(list, id, 1);
                list.EditCustomer();
                Ledger.Pump();
                var viewed = Ledger.Last<customerViewModel>();
                Assert.False(customerCollectionView.edit_type);
                Assert.Equal(1, customerCollectionView.curr_id);
                Assert.Equal(id, viewed.Entity.ID);
                Assert.Equal(new[] { "10" }, viewed.CustomerTransactions.Entities.Select(t => t.@out));

                list.SelectedEntity = Row(list, id, 1);
                // EditCustomer2 opens the same customer for editing and sets edit_type; the saved
                // change shows in the list row together with the name of group 2, set at creation.
                list.EditCustomer2();
                var edited = Ledger.Last<customerViewModel>();
                Assert.True(customerCollectionView.edit_type);
                edited.Entity.gsm = "555";
                edited.Save();
                Assert.Equal("555", Row(list, id, 1).gsm);
                Assert.Equal("موردين", Row(list, id, 1).g_name);
            }
        }

        [Fact]
        public void New_transaction_saves_and_the_reloaded_list_shows_the_balance()
        {
            using (Ledger.Start())
            {
                long id = Ledger.Customer("transaction owner");
                var list = Ledger.Open<cus_currCollectionViewModel>("cus_currCollectionView");
                list.SelectedEntity = Row(list, id);
                list.NewTransaction1();
                var tx = Ledger.Last<transactionViewModel>();
                Assert.Equal(id, tx.Entity.cus_id);
                tx.Entity.@in = "1";
                tx.Entity.@out = "75";
                tx.Entity.date_ = "03-04-2026";
                tx.Entity.remarks = "first";
                // Counts the messages sent with the token sender_cus_id; SaveAndNew_remarks must
                // send exactly one and leave the document on a new transaction for the same
                // customer. Unregistering right after keeps later messages out of the count.
                int sent = 0;
                Messenger.Default.Register<CustomerCurrencySelected>(this, "sender_cus_id", m => sent++);
                tx.SaveAndNew_remarks();
                Messenger.Default.Unregister<CustomerCurrencySelected>(this, "sender_cus_id");
                Assert.Equal(1, sent);
                Assert.True(tx.IsNew());
                Assert.Equal(id, tx.Entity.cus_id);
                tx.Entity.@in = "-1";
                tx.Entity.@out = "25";
                tx.Save();
                Assert.False(tx.IsNew());

                // Closing the document sends sender4, on which the list reloads.
                tx.Close();
                Ledger.Pump();
                // One sign 1 row of 75 and one sign -1 row of 25 give db 75, cr 25 and a balance
                // of 75 - 25 = 50.
                Assert.Equal(50, Row(list, id).balance);
                Assert.Equal(25, Row(list, id).cr);
            }
        }

        [Fact]
        public void Sign_editor_shows_exactly_its_value_after_save_and_new()
        {
            using (Ledger.Start())
            {
                long id = Ledger.Customer("sign owner");
                Ledger.Open<customerViewModel>("customerView", id).NewTransaction1_();
                var tx = Ledger.Last<transactionViewModel>();
                // The sign editor is a private LookUpEdit of the transaction view; setting its
                // value to "1" shows its display text and writes through to the entity's in field.
                var sign = Control<LookUpEdit>(tx, "signEdit");
                sign.EditValue = "1";
                Assert.Equal("عليه", sign.Text);
                Assert.Equal("1", tx.Entity.@in);
                tx.Entity.@out = "500";
                tx.SaveAndNew_remarks();
                Ledger.Pump();
                // After save and new the entity's sign is null, and the editor must show empty
                // text rather than the previous row's display text.
                Assert.Null(tx.Entity.@in);
                Assert.Equal("", sign.Text);
            }
        }

        [Fact]
        public void Customer_transactions_grid_shows_sign_currency_and_customer_names_read_at_each_reload()
        {
            using (Ledger.Start())
            {
                long a = Ledger.Customer("names A"), b = Ledger.Customer("names B");
                Ledger.Transaction(a, "1", "10", currency: 1, target: b);
                // Opened with no CustomerCurrency message, the document lists the customer's rows.
                var customer = Ledger.Open<customerViewModel>("customerView", a);
                Ledger.Pump();
                // The grid shows names, not keys: sign 1 as its text, currency 1 by name, and the
                // transfer target by the customer's name.
                var view = (GridView)Control<GridControl>(customer, "transactionsGrid").MainView;
                Assert.Equal(new[] { "عليه", "دولار", "names B" }, new[] { "in", "curr_id", "t_cus_id" }.Select(f => view.GetRowCellDisplayText(0, view.Columns[f])));

                // A currency added after the document opened must still show by name after
                // Refresh, which proves the lookups are read again at each reload; sign -1 shows
                // as its own text.
                long currency = Ledger.Add(new currency { name = "names currency" });
                Ledger.Transaction(a, "-1", "5", currency: currency);
                customer.CustomerTransactions.Refresh();
                Ledger.Pump();
                Assert.Equal(new[] { "عليه|دولار", "له|names currency" }, Enumerable.Range(0, view.RowCount)
                    .Select(i => view.GetRowCellDisplayText(i, view.Columns["in"]) + "|" + view.GetRowCellDisplayText(i, view.Columns["curr_id"])));
            }
        }

        [Fact]
        public void Transfer_cannot_be_saved_without_a_target_or_to_the_same_customer()
        {
            using (Ledger.Start())
            {
                long from = Ledger.Customer("transfer from"), to = Ledger.Customer("transfer to");
                var list = Ledger.Open<cus_currCollectionViewModel>("cus_currCollectionView");
                list.SelectedEntity = Row(list, from);
                // NewTransaction2 opens a transfer, which sets move_tran_flag; saving is allowed
                // only when the target is set and differs from the source customer.
                list.NewTransaction2();
                Assert.True(transactionCollectionView.move_tran_flag);
                var tx = Ledger.Last<transactionViewModel>();
                tx.Entity.@in = "1";
                tx.Entity.@out = "40";
                Assert.False(tx.CanSave());
                tx.Entity.t_cus_id = from;
                Assert.False(tx.CanSave());
                tx.Entity.t_cus_id = to;
                Assert.True(tx.CanSave());
                tx.Save();
                Assert.False(tx.IsNew());
            }
        }

        [Fact]
        public void Delete_customer_is_refused_when_a_transfer_links_it_else_removes_its_transactions()
        {
            using (Ledger.Start())
            {
                long linked = Ledger.Customer("delete linked"), other = Ledger.Customer("delete other"), alone = Ledger.Customer("delete alone");
                Ledger.Transaction(other, "1", "5", target: linked);
                long ownTransaction = Ledger.Transaction(alone, "1", "9");
                var list = Ledger.Open<cus_currCollectionViewModel>("cus_currCollectionView");

                list.SelectedEntity = Row(list, linked);
                // The linked customer is the target of another customer's transfer, so the delete
                // is refused with a message that OK dismisses, and the row stays.
                Dialogs.Answer("OK", list.DeleteCustomer);
                Assert.Contains(list.Entities, x => x.ID == linked);

                list.SelectedEntity = Row(list, alone);
                Dialogs.Answer("No", list.DeleteCustomer);
                Assert.Contains(list.Entities, x => x.ID == alone);

                list.SelectedEntity = Row(list, alone);
                // Answering Yes removes the customer and its own transaction; the check uses a new
                // context, so it reads the database rather than entities cached by the view model.
                Dialogs.Answer("Yes", list.DeleteCustomer);
                Assert.DoesNotContain(list.Entities, x => x.ID == alone);
                using (var context = new marketEntities3())
                {
                    Assert.Null(context.transactions.Find(ownTransaction));
                    Assert.NotNull(context.customers.Find(linked));
                }
            }
        }

        [Fact]
        public void Transactions_module_lists_creates_and_edits()
        {
            using (Ledger.Start())
            {
                long id = Ledger.Customer("module owner");
                long existing = Ledger.Transaction(id, "1", "11");
                var list = Ledger.Open<transactionCollectionViewModel>("transactionCollectionView");
                Assert.Contains(list.Entities, t => t.ID == existing);

                list.NewTransaction1();
                // Starting a transaction from the transactions module sets the screen number to
                // 20.
                Assert.Equal(20, fun.screen_no);
                var created = Ledger.Last<transactionViewModel>();
                created.Entity.cus_id = id;
                created.Entity.@in = "-1";
                created.Entity.@out = "12";
                created.Save();
                created.Close();
                Ledger.Pump();
                // Closing the saved document and pumping messages lets the module's list reload
                // and include the new transaction.
                Assert.Contains(list.Entities, t => t.ID == created.Entity.ID);

                list.Edit(list.Entities.Single(t => t.ID == existing));
                var edited = Ledger.Last<transactionViewModel>();
                Assert.Equal("11", edited.Entity.@out);
                edited.Entity.@out = "13";
                edited.Save();

                // The customer document edits its transactions too.
                var customer = Ledger.Open<customerViewModel>("customerView", id);
                // ShowForCustomer loads this customer's transactions into the document, so the
                // edit made above through the transactions module is visible as 13 before
                // EditTransaction opens the selected row.
                customer.ShowForCustomer(id);
                customer.CustomerTransactions.SelectedEntity = customer.CustomerTransactions.Entities.Single(t => t.ID == existing);
                Assert.Equal("13", customer.CustomerTransactions.SelectedEntity.@out);
                customer.EditTransaction();
                Assert.Equal(existing, Ledger.Last<transactionViewModel>().Entity.ID);
            }
        }

        [Fact]
        public void Group_shows_its_customers_with_balances_and_opens_one()
        {
            using (Ledger.Start())
            {
                var groups = Ledger.Open<groupCollectionViewModel>("groupCollectionView");
                groups.New();
                var group = Ledger.Last<groupViewModel>();
                group.Entity.name = "test group";
                group.Save();
                // The target stays in the default group, so the new group has only the member,
                // which the Single below relies on.
                long member = Ledger.Customer("group member", group.Entity.ID), target = Ledger.Customer("group target");
                Ledger.Transaction(member, "-1", "30");
                Ledger.Transaction(member, "1", "10");
                Ledger.Transaction(target, "1", "5", target: member);

                var opened = Ledger.Open<groupViewModel>("groupView", group.Entity.ID);
                customer row = opened.groupcustomersDetails.Entities.Single();
                Assert.Equal(member, row.ID);
                // Builds the event arguments for an unbound column with the given field name and
                // the member's row, lets the view model's UnboundData handler fill in the value
                // and returns it; the cast throws if the handler leaves Value unset.
                double Unbound(string field)
                {
                    var column = new DevExpress.XtraGrid.Columns.GridColumn { FieldName = field };
                    var e = new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs(column, row, 0);
                    opened.UnboundData(e);
                    return (double)e.Value;
                }
                // Own rows count in*out*-1, transfers naming it count in*out (always as credit).
                Assert.Equal(30 - 10 + 5, Unbound("balance"));
                Assert.Equal(30 + 5, Unbound("cr"));
                Assert.Equal(10, Unbound("db"));

                // With no customer selected the view button does nothing.
                opened.ViewCustomer_details();
                opened.groupcustomersDetails.SelectedEntity = row;
                // With the member selected, the view button opens that customer's document.
                opened.ViewCustomer_details();
                Assert.Equal(member, Ledger.Last<customerViewModel>().Entity.ID);
                groups.Refresh();
                Assert.Contains(groups.Entities, g => g.name == "test group");

                // Closing the window with the name changed asks to save it; Yes saves.
                opened.Entity.name = "test group renamed";
                // Close(false) lets the view ask about the unsaved name change; Yes saves it,
                // which a new context then reads from the database.
                Dialogs.Answer("Yes", () => Ledger.Documents.Documents.OfType<Document>().Single(d => d.Content == opened).Close(false));
                using (var context = new marketEntities3())
                    Assert.Equal("test group renamed", context.groups.Find(group.Entity.ID).name);
            }
        }

        [Fact]
        public void Currency_shows_its_transactions_and_opens_one()
        {
            using (Ledger.Start())
            {
                var currencies = Ledger.Open<currencyCollectionViewModel>("currencyCollectionView");
                currencies.New();
                var currency = Ledger.Last<currencyViewModel>();
                currency.Entity.name = "test currency";
                currency.Save();
                long owner = Ledger.Customer("currency owner");
                long tx = Ledger.Transaction(owner, "1", "7", currency: currency.Entity.ID);

                var opened = Ledger.Open<currencyViewModel>("currencyView", currency.Entity.ID);
                // The currency's details list only the one transaction made in that currency; the
                // first view call, with nothing selected, opens nothing.
                Assert.Equal(new[] { tx }, opened.currencytransactionssDetails.Entities.Select(t => t.ID));
                opened.ViewTransaction_details();
                opened.currencytransactionssDetails.SelectedEntity = opened.currencytransactionssDetails.Entities[0];
                opened.ViewTransaction_details();
                Assert.Equal(tx, Ledger.Last<transactionViewModel>().Entity.ID);
                currencies.Refresh();
                Assert.Contains(currencies.Entities, c => c.name == "test currency");

                // Closing with the name changed asks to save it; Cancel keeps the document open.
                opened.Entity.name = "test currency renamed";
                // Answer returns the texts of the dialogs shown, so Single asserts that exactly
                // one question appeared; Cancel leaves the document in the manager.
                Assert.Single(Dialogs.Answer("Cancel", () => Ledger.Documents.Documents.OfType<Document>().Single(d => d.Content == opened).Close(false)));
                Assert.Contains(Ledger.Documents.Documents, d => d.Content == opened);
            }
        }
    }
}
