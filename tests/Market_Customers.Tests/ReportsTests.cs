/*
 * Exercises the Reports page in two ways. Its statement, group and date-range queries are called
 * directly, and its controls are driven through the main window by reading private fields and
 * invoking handlers by reflection. Data builds one group with two customers. A gets a local in-1
 * row of 100, a local in-(-1) row of 30, a dollar row of 7 and a transfer of 50 to B. In-1 amounts
 * land under عليه, in-(-1) amounts under له, and the balance is عليه minus له. Tests that need the
 * window start it with Ledger.Start and open the reports tab; the others only call TestDb.Prepare.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Market_Customers.Tests
{
    public class ReportsTests
    {
        /// <summary>
        /// Reads a private instance field of Reports by name. A misspelt name makes GetField return
        /// null, and GetValue then fails with a null reference.
        /// </summary>
        static T Field<T>(Reports reports, string name) => (T)typeof(Reports).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reports);

        static (long a, long b, long group) Data(string prefix)
        {
            var groups = new Modules2.marketEntities3DataModel.group { name = prefix + " group" };
            long group = Ledger.Add(groups);
            long a = Ledger.Customer(prefix + " A", group), b = Ledger.Customer(prefix + " B", group);
            Ledger.Transaction(a, "1", "100", date: "10-01-2025");
            Ledger.Transaction(a, "-1", "30", date: "05-03-2025");
            Ledger.Transaction(a, "1", "7", currency: 1, date: "06-03-2025");
            // Because this row has a target, it appears on both statements: under عليه on A's and
            // under له on B's.
            Ledger.Transaction(a, "1", "50", target: b, date: "07-03-2025");
            return (a, b, group);
        }

        /// <summary>
        /// Finds the single tab page whose first control is the Reports page. Single throws if
        /// there is none or more than one.
        /// </summary>
        static XtraTabPage ReportsPage(XtraMain main) => main.Controls.OfType<XtraTabControl>().Single().TabPages.Cast<XtraTabPage>().Single(p => p.Controls[0] is Reports);

        /// <summary>Opens the reports page of the main window, as its tab does.</summary>
        static Reports Open(XtraMain main)
        {
            // Selecting the tab is what loads the page. The pump lets that load finish before the
            // page is handed back.
            XtraTabPage page = ReportsPage(main);
            ((XtraTabControl)page.Parent).SelectedTab = page;
            Ledger.Pump();
            return (Reports)page.Controls[0];
        }

        [Fact]
        public void Statement_query_lists_own_rows_and_transfers_both_ways()
        {
            TestDb.Prepare();
            var (a, b, _) = Data("statement");
            var reports = new Reports();
            DataTable rows = reports.cust_tran(a.ToString());
            // A's four rows include the transfer it sent, with both currencies in one table.
            Assert.Equal(4, rows.Rows.Count);
            // The columns come in a fixed order with Arabic names. The filters and grid lookups
            // below address columns by these names.
            Assert.Equal(new[] { "العملة", "الرصيد", "عليه", "له", "الوصف", "التاريخ" }, rows.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // DataTable.Select filter syntax. On the sender's statement the transfer sits under
            // عليه, and its description starts with the receiver's name.
            DataRow transfer = rows.Select("عليه = 50").Single();
            Assert.StartsWith("لـ statement B", transfer["الوصف"].ToString());
            // B's only row is the incoming transfer: the amount is under له and the description
            // names the sender.
            DataRow received = reports.cust_tran(b.ToString()).Rows.Cast<DataRow>().Single();
            Assert.Equal(50.0, received["له"]);
            Assert.StartsWith("من statement A", received["الوصف"].ToString());
        }

        [Fact]
        public void Date_range_statement_starts_from_the_opening_balance_and_keeps_fractions()
        {
            using (XtraMain main = Ledger.Start())
            {
                var (a, _, _) = Data("range");
                // An extra local 0.25 on the last day of the range checks that fractions survive
                // the running balance.
                Ledger.Transaction(a, "1", "0.25", date: "06-03-2025");
                Reports reports = Open(main);
                Field<SearchLookUpEdit>(reports, "lookUpEdit1").EditValue = a;
                // The range starts after the first 100 and ends before the transfer. The 100
                // therefore comes in as the opening-balance row, and the transfer is left out.
                Field<DateTimePicker>(reports, "dateTimePicker1").Value = new DateTime(2025, 3, 1);
                Field<DateTimePicker>(reports, "dateTimePicker2").Value = new DateTime(2025, 3, 6);
                Field<SimpleButton>(reports, "button2").PerformClick();
                var view = (GridView)Field<GridControl>(reports, "gridControl1").MainView;
                var local = Enumerable.Range(0, view.RowCount).Where(i => (string)view.GetRowCellValue(i, "العملة") == "محلي").ToList();
                Assert.Equal("رصيد سابق", view.GetRowCellValue(local[0], "الوصف"));
                // Worked: the opening balance is 100, the 30 row brings it to 70, and the 0.25
                // brings it to 70.25. The dollar row of 7 is filtered out by currency.
                Assert.Equal(new[] { 100.0, 70.0, 70.25 }, local.Select(i => Convert.ToDouble(view.GetRowCellValue(i, "الرصيد"))));
            }
        }

        [Fact]
        public void Group_and_all_transactions_reports()
        {
            TestDb.Prepare();
            var (a, b, group) = Data("category");
            // Per customer and currency: A's local عليه is 100 + 50 = 150, له is 30, and the
            // balance is 120. B has only the 50 received under له, so its balance is -50.
            DataTable totals = new Reports().cust_tran_group(group.ToString());
            DataRow local = totals.Select("الإسم = 'category A' and العملة = 'محلي'").Single();
            Assert.Equal(150.0, local["عليه"]);
            Assert.Equal(30.0, local["له"]);
            Assert.Equal(120.0, local["الرصيد"]);
            Assert.Equal(-50.0, totals.Select("الإسم = 'category B'").Single()["الرصيد"]);

            // cust_tran_date takes year-month-day bounds and an optional group id. The window
            // holds A's 30 row, dollar row and transfer, plus B's received side: four rows in all.
            // The newest comes first, with its date in year-month-day form.
            DataTable inRange = new Reports().cust_tran_date("2025-03-05", "2025-03-07", group);
            Assert.Equal(4, inRange.Rows.Count);
            Assert.Equal("2025-03-07", inRange.Rows[0]["التاريخ"]);
            // With no group, customers from other tests appear as well, but A's first row still
            // falls outside the window.
            Assert.DoesNotContain(new Reports().cust_tran_date("2025-03-05", "2025-03-07", null).Rows.Cast<DataRow>(), r => r["التاريخ"].ToString() == "2025-01-10");
        }

        [Fact]
        public void Picking_a_customer_shows_the_running_balance_per_currency_and_back_returns_to_the_ledger()
        {
            using (XtraMain main = Ledger.Start())
            {
                var (a, _, _) = Data("running");
                var reports = Open(main);
                var tabs = (XtraTabControl)reports.Parent.Parent;
                var customer = Field<SearchLookUpEdit>(reports, "lookUpEdit1");
                var grid = Field<GridControl>(reports, "gridControl1");
                var view = (GridView)grid.MainView;
                // With the group pick cleared, setting the customer alone runs the report, with no
                // button click.
                Field<GridLookUpEdit>(reports, "LookUpEdit2").EditValue = null;
                customer.EditValue = a;
                // The local running balance goes 100, then 70, then 120 after the transfer of 50.
                // Dollars run in their own rows and end at 7.
                Assert.Equal(new[] { 100.0, 70.0, 120.0 }, Enumerable.Range(0, view.RowCount)
                    .Where(i => (string)view.GetRowCellValue(i, "العملة") == "محلي").Select(i => Convert.ToDouble(view.GetRowCellValue(i, "الرصيد"))));
                Assert.Equal(7.0, Convert.ToDouble(view.GetRowCellValue(Enumerable.Range(0, view.RowCount).Single(i => (string)view.GetRowCellValue(i, "العملة") == "دولار"), "الرصيد")));
                // A single-customer report offers the thermal print.
                Assert.Equal(BarItemVisibility.Always, Field<BarButtonItem>(reports, "barButtonItem_thermal").Visibility);

                // The header lines written in header.txt and the logo head the A4 print.
                File.WriteAllLines(Path.Combine(TestDb.Folder, "C:\\dbm\\header.txt"), new[] { "Shop", "Street", "Phone", "Ledger" });
                Directory.CreateDirectory(Path.Combine(TestDb.Folder, "C:\\dbm"));
                // A 3-by-2 PNG named logo. Its width is checked after printing to show that the
                // print loaded this file.
                using (var logo = new System.Drawing.Bitmap(3, 2))
                    logo.Save(Path.Combine(TestDb.Folder, "C:\\dbm", "logo"), System.Drawing.Imaging.ImageFormat.Png);
                // Each print raises one dialog, which Answer(null) dismisses. The A4 print loads
                // the header lines and the logo into fun's static fields.
                Assert.Single(Dialogs.Answer(null, () => Field<BarButtonItem>(reports, "barButtonItem3").PerformClick()));
                Assert.Equal(new[] { "Shop", "Street", "Phone", "Ledger" }, fun.header_s);
                Assert.Equal(3, fun.myLogo.Width);
                Assert.Single(Dialogs.Answer(null, () => Field<BarButtonItem>(reports, "barButtonItem_thermal").PerformClick()));

                // The all-customers summary hides the thermal print and totals عليه and له.
                void Run(string handler) => typeof(Reports).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(reports, new object[] { null, null });
                // Run calls a private click handler with null sender and event args; button3 is
                // the all-customers summary.
                Run("button3_Click");
                Assert.Equal(BarItemVisibility.Never, Field<BarButtonItem>(reports, "barButtonItem_thermal").Visibility);
                // Only the عليه and له columns carry a summary, in that order.
                Assert.Equal(new[] { "عليه", "له" }, view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Where(c => c.Summary.Count > 0).Select(c => c.FieldName));
                // An export cancelled in its dialog leaves the last export's file as it was.
                string exported = Path.Combine(TestDb.Folder, "export.xls");
                File.WriteAllText(exported, "last export");
                // The dialog's file name is preset to an existing file. Answering Cancel to the
                // export must leave its content untouched.
                Field<SaveFileDialog>(reports, "saveFileDialog1").FileName = exported;
                Dialogs.Answer("Cancel", () => Run("button4_Click"));
                Assert.Equal("last export", File.ReadAllText(exported));

                // Clearing the pick starts no report.
                int rows = view.RowCount;
                // With clear_customer set, emptying the customer pick must not rerun the report,
                // so the row count stays as it was.
                typeof(Reports).GetField("clear_customer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(reports, true);
                customer.EditValue = null;
                Assert.Equal(rows, view.RowCount);

                // barButtonItem5 sends the tab control back to its first tab.
                Field<BarButtonItem>(reports, "barButtonItem5").PerformClick();
                Assert.Equal(0, tabs.SelectedIndex);

                // Opened again, the page offers the customers and groups added meanwhile.
                var (late, _, lateGroup) = Data("late");
                // Reopening the tab reloads both lookups' data sources, so the customer and group
                // added while the page was away appear by ID.
                Open(main);
                Assert.Contains(late, ((BindingSource)customer.Properties.DataSource).Cast<DataRowView>().Select(r => (long)r["ID"]));
                Assert.Contains(lateGroup, ((BindingSource)Field<GridLookUpEdit>(reports, "LookUpEdit2").Properties.DataSource).Cast<DataRowView>().Select(r => (long)r["ID"]));
            }
        }
    }
}
