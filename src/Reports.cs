/*
 * Builds account statements from a SQLite database and shows them in a banded grid grouped by
 * currency. Choosing a customer empties the group lookup and runs button1_Click. Choosing a group
 * empties the customer lookup and runs button5_Click. The date button runs button2_Click: one
 * customer's statement with an opening balance, or the rows of a group or of every customer over a
 * range. Statement handlers compute a per-currency running balance before binding, and
 * gridView1_CustomSummaryCalculate finishes the balance footer from the sums saved in sumCrItem
 * and sumDbItem. The clear flags stop the lookups' mutual clearing from starting a second report,
 * and dt2, dt3 and the band caption feed printing.
 */
using DevExpress.XtraBars;
using DevExpress.XtraPrinting;
using Market_Customers.app_code;
using Market_Customers.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Localization;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Scrolling;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Printing;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;

namespace Market_Customers
{
    public partial class Reports : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Reports_Load sets this to null. The query methods take their connection string from the
        /// application settings, not from this field.
        /// </summary>
        string conn_string;
        AutoHeightHelper helper;
        /// <summary>
        /// The statement table from the last run of button1_Click, or an empty table when that run
        /// found no customer chosen. The thermal print button checks that this table has rows
        /// before it prints.
        /// </summary>
        DataTable dt2;
        /// <summary>
        /// The last customer statement that had rows, from button1_Click or from the customer
        /// branch of button2_Click. This table, not dt2, goes to the thermal printer form. A later
        /// empty report leaves it unchanged.
        /// </summary>
        DataTable dt3;
        string total_type = "المجموع";
        /// <summary>
        /// Running sums of the id column, keyed by data-source row index. FillCumulativeData
        /// rebuilds it from scratch.
        /// </summary>
        Hashtable cumulatives = new Hashtable();
        double sum;
        int row_height;


        /// <summary>
        /// The group-summary items for the third and fourth grid columns, which are عليه and له in
        /// the customer statement queries. They are captured while summaries are built so that the
        /// custom balance summary can read their per-group totals.
        /// </summary>
        private GridGroupSummaryItem sumCrItem;
        private GridGroupSummaryItem sumDbItem;
        /// <summary>
        /// The field names that get a group-footer summary. In customer statements الرصيد gets the
        /// custom balance summary; in button5_Click it is summed like the other two.
        /// </summary>
        private string[] num_col_names = new string[] { "له", "عليه", "الرصيد"};

        /// <summary>
        /// The size of the last measured الوصف text. The row-height handlers write it and the
        /// custom draw handler reads it. It is one shared value, not one per row.
        /// </summary>
        Size sizeText;
        public Reports()
        {
            // Must run before style_right_bar, which adds buttons and handlers to the lookups
            // created here.
            InitializeComponent();
            style_right_bar();
        }

        private void style_right_bar()
        {
            barButtonItem3.Border = BorderStyles.Simple;
            barButtonItem_thermal.Border = BorderStyles.Simple;

            // Add a delete button at the end of the search box
            lookUpEdit1.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Delete));

            // The handler checks the button's Kind, not the instance added above, so it keeps
            // working after UpdateClearButton removes and re-creates the Delete buttons.
            lookUpEdit1.Properties.ButtonClick += (s, e) =>
            {
                if (e.Button.Kind == ButtonPredefines.Delete)
                {
                    // Check if there is something to clear
                    if (lookUpEdit1.EditValue != null)
                    {
                        // The flag is raised before the value is nulled.
                        // lookUpEdit1_EditValueChanged then treats the change as a clear: it
                        // resets the flags and returns without running a report.
                        clear_customer = true;
                        lookUpEdit1.EditValue = null;
                    }

                    // Update the button visibility
                    UpdateClearButton();
                }
            };

            // Add a delete button at the end of the search box
            LookUpEdit2.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Delete));

            // The group lookup uses the same scheme. clear_group lets LookUpEdit2_EditValueChanged
            // skip the report when its value goes to null.
            LookUpEdit2.Properties.ButtonClick += (s, e) =>
            {
                if (e.Button.Kind == ButtonPredefines.Delete)
                {
                    // Check if there is something to clear
                    if (LookUpEdit2.EditValue != null)
                    {
                        clear_group = true;
                        LookUpEdit2.EditValue = null;
                    }

                    // Update the button visibility
                    UpdateClearButton();
                }
            };

            // At construction both lookups are empty, so this removes the Delete buttons just
            // added. They return once a value is chosen.
            UpdateClearButton();
        }

        /// <summary>
        /// Rebuilds each lookup's Delete button so it shows only while a value is selected; null
        /// and DBNull both count as empty. For example, with customer ID 7 selected and no group
        /// chosen, lookUpEdit1 ends with one Delete button and LookUpEdit2 with none.
        /// </summary>
        private void UpdateClearButton()
        {
            // Show the delete button only if there's a value selected/typed
            bool hasValue = lookUpEdit1.EditValue != null
                            && lookUpEdit1.EditValue != DBNull.Value;

            // Remove existing delete button if any
            for (int i = lookUpEdit1.Properties.Buttons.Count - 1; i >= 0; i--)
            {
                // Walking from the last index down keeps RemoveAt from shifting buttons not yet
                // checked. Removing every Delete button first leaves at most one after the add
                // below.
                if (lookUpEdit1.Properties.Buttons[i].Kind == ButtonPredefines.Delete)
                {
                    lookUpEdit1.Properties.Buttons.RemoveAt(i);
                }
            }

            // Add delete button only if there's content
            if (hasValue)
            {
                lookUpEdit1.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Delete));
            }



            // Show the delete button only if there's a value selected/typed
            bool hasValue2 = LookUpEdit2.EditValue != null
                            && LookUpEdit2.EditValue != DBNull.Value;

            // Remove existing delete button if any
            for (int i = LookUpEdit2.Properties.Buttons.Count - 1; i >= 0; i--)
            {
                // Same backward sweep for the group lookup, so repeated calls never pile up Delete
                // buttons.
                if (LookUpEdit2.Properties.Buttons[i].Kind == ButtonPredefines.Delete)
                {
                    LookUpEdit2.Properties.Buttons.RemoveAt(i);
                }
            }

            // Add delete button only if there's content
            if (hasValue2)
            {
                LookUpEdit2.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Delete));
            }
        }

        /// <summary>
        /// Guard flags, each set just before code nulls a lookup. The matching EditValueChanged
        /// handler sees the flag together with a null value, resets both flags and returns instead
        /// of starting a report.
        /// </summary>
        bool clear_group = false;
        bool clear_customer = false;
        private void barDockControlRight_Paint(object sender, PaintEventArgs e)
        {
            // The one-pixel inset keeps the rectangle's right and bottom edges inside the client
            // area. The pen width scales with DPI: at 144 DPI the ratio is 1.5, so the border is
            // 1.5 pixels wide.
            Rectangle rc = Rectangle.Inflate(((Control)sender).ClientRectangle, -1, -1);
            float dpiRatio = e.Graphics.DpiX / 96f;
            using (Pen p = new Pen(Color.Gray, 1 * dpiRatio))
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.DrawRectangle(p, rc);
            }
        }


        private void Reports_Load(object sender, EventArgs e)
        {
            // The table adapters are set to clear before filling, so a repeated Fill replaces rows
            // instead of duplicating them. customers_groups backs the customer lookup (value
            // member ID) and groups backs the group lookup.
            customersTableAdapter.Fill(marketData2.customers);
            customers_groupsTableAdapter.Fill(marketData2.customers_groups);
            groupsTableAdapter.Fill(marketData2.groups);
            customers_groupsTableAdapter.Fill(marketData2.customers_groups);
            groupsTableAdapter.Fill(marketData2.groups);
            conn_string = null;
            customersTableAdapter.Fill(marketData2.customers);

            // Added once here. button2_Click removes and re-adds it, so the handler count stays at
            // one.
            gridView1.CustomSummaryCalculate += gridView1_CustomSummaryCalculate;
            // Each time the page is opened its lists offer the customers and groups added since.
            VisibleChanged += (s, ev) => { if (Visible) { customers_groupsTableAdapter.Fill(marketData2.customers_groups); groupsTableAdapter.Fill(marketData2.groups); } };

            // Thermal printing is offered only after a customer statement with rows has been
            // shown.
            hide_thermal(false);
        }
        /// <summary>
        /// true makes the thermal print button visible and false hides it.
        /// </summary>
        void hide_thermal(bool status_)
        {
            if (status_)
            {
                barButtonItem_thermal.Visibility = BarItemVisibility.Always;
            }
            else
            {
                barButtonItem_thermal.Visibility = BarItemVisibility.Never;
            }
        }
        private void OnGridViewRowCountChanged(object sender, EventArgs e)
        {
        }
        private void OnGridViewColumnWidthChanged(object sender, ColumnEventArgs e)
        {

        }
        private void OnGridViewDragObjectDrop(object sender, DragObjectDropEventArgs e)
        {

        }

        #region SQLlite functions
        /// <summary>
        /// Renders an id for direct insertion into SQL. Text that parses as a 64-bit integer under
        /// the invariant culture comes back as plain digits: " 42" gives "42". Anything else,
        /// including null and "%", gives NULL, and b.id=NULL matches no row.
        /// </summary>
        static string sql_id(object value)
        {
            long n;
            if (value != null && long.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                return n.ToString(CultureInfo.InvariantCulture);
            return "NULL";
        }

        /// <summary>
        /// Escapes a value for a single-quoted SQL literal by doubling each quote, so O'Neil
        /// becomes O''Neil. null becomes an empty string.
        /// </summary>
        static string sql_text(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns one customer's full statement. The value "%" returns the all-customers summary
        /// instead.
        /// </summary>
        public DataTable cust_tran(string id)
        {
            // Per transaction row, an in-flagged transaction counts as عليه unless this customer
            // is its transfer target; everything else counts as له. For transfers, الوصف names the
            // other party with a من or لـ prefix. date_ is read as day in characters 1-2, month in
            // 4-5 and year in 7-10, and is rebuilt as YYYY-MM-DD so it sorts and compares. الرصيد
            // is a 0 placeholder that the caller fills.
            string sql1 = "SELECT  c.name as [العملة] ,0*1.0 as [الرصيد],( case when a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null) then a.out else 0 end)*1.0 as [عليه] ,(case when not(a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null)) then a.out else 0 end )*1.0 as [له] ,(case when (a.t_cus_id=b.id) then 'من '||(select name from customers where id=a.cus_id)||'//'||a.remarks " +
                 " when (a.cus_id=b.id and a.t_cus_id is not null) then 'لـ '||(select name from customers where id=a.t_cus_id)||'//'||a.remarks  " +
                 " else (a.remarks) end)    as [الوصف],date(strftime('%Y-%m-%d',substr(a.date_,7,4)||'-' ||substr(a.date_,4,2)||'-'||substr(a.date_,1,2) )) as [التاريخ]" +
                 " FROM transactions a,customers b,currency c where a.curr_id=c.id and (a.cus_id = b.id or a.t_cus_id=b.id) and b.id=" + sql_id(id) + " order by c.name, [التاريخ] ";
            // "%" selects one summary row per customer instead. There, الرصيد is له minus عليه,
            // and the columns run العملة, الرصيد, الإسم, التلفون, عليه, له.
            if (id.Equals("%"))
            {
                sql1 = "SELECT c.name as [العملة] ,  sum(case when a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null) then -1*a.out else a.out*1 end)*1.0 as [الرصيد], b.name as [الإسم],b.gsm as [التلفون] ,\r\n                    \r\n                    sum(case  when a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null) then a.out else 0 end)*1.0 as [عليه] ,\r\n                sum(case when not(a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null)) then a.out else 0 end )*1.0 as [له]\r\n               \r\n          FROM transactions a,customers b,currency c where a.curr_id=c.id and (a.cus_id = b.id or a.t_cus_id=b.id) group by b.name,b.id,b.gsm order by b.name ";
            }

            // fun_sqlite runs the SQL text with the connection string from the application
            // settings. The same three lines end every query method below.
            fun_sqlite cf = new fun_sqlite();
            cf.conn_string = Settings.Default.marketConnectionString4;
            return cf.Get_Data(sql1);
        }


        /// <summary>
        /// f_date and t_date must be strings that SQLite's date() can read; the callers pass
        /// yyyy-MM-dd. A non-numeric id gives b.id=NULL and an empty result.
        /// </summary>
        public DataTable cust_tran(string id, string f_date, string t_date)
        {
            // The first part of the union is one opening row per currency: it sums عليه and له
            // over transactions before f_date, is described as رصيد سابق and takes the date of the
            // latest such transaction. A currency with no earlier transactions gets no opening
            // row. The second part is each transaction from f_date to t_date inclusive, shaped as
            // in cust_tran. The opening row's date is earlier than every row in the range, so
            // ordering by date puts it first.
            string sql1 = "SELECT  c.name as [العملة] ,0*1.0 as [الرصيد],ifnull((select sum( case when e.[in] = 1 and (e.t_cus_id<>b.id or e.t_cus_id is null) then e.out else 0 end)*1.0  from transactions e where (e.cus_id=b.id or e.t_cus_id=b.id) and e.curr_id=c.id  and date(strftime('%Y-%m-%d',substr(e.date_,7,4)||'-' || substr(e.date_, 4, 2) || '-' || substr(e.date_, 1, 2) )) < date('" + sql_text(f_date) + "') ) ,0) as [عليه] ,ifnull((select sum(case when not(e.[in] = 1 and (e.t_cus_id<>b.id or e.t_cus_id is null)) then e.out else 0 end )*1.0  from transactions e where (e.cus_id=b.id or e.t_cus_id=b.id) and e.curr_id=c.id  and date(strftime('%Y-%m-%d',substr(e.date_,7,4)||'-' || substr(e.date_, 4, 2) || '-' || substr(e.date_, 1, 2) )) < date('" + sql_text(f_date) + "') ) ,0)  as [له] ,'رصيد سابق'   as [الوصف], strftime('%Y-%m-%d',max  (( substr(a.date_,7,4)||'-'|| substr(a.date_, 4, 2) || '-' || substr(a.date_, 1, 2) ))) as [التاريخ] FROM transactions a,customers b,currency c where a.curr_id=c.id and (a.cus_id = b.id or a.t_cus_id=b.id) and b.id=" + sql_id(id) + " and date(strftime('%Y-%m-%d',substr(a.date_,7,4)||'-' ||substr(a.date_,4,2)||'-'||substr(a.date_,1,2) )) <  date('" + sql_text(f_date) + "') group by b.name ,c.id,c.name " +
                 " union all SELECT  c.name as [العملة] ,0*1.0 as [الرصيد],( case when a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null) then a.out else 0 end)*1.0 as [عليه] ,(case when not(a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null)) then a.out else 0 end )*1.0 as [له] ,(case when (a.t_cus_id=b.id) then 'من '||(select name from customers where id=a.cus_id)||'//'||a.remarks " +
                 " when (a.cus_id=b.id and a.t_cus_id is not null) then 'لـ '||(select name from customers where id=a.t_cus_id)||'//'||a.remarks  " +
                 " else (a.remarks) end)    as [الوصف],date(strftime('%Y-%m-%d',substr(a.date_,7,4)||'-' ||substr(a.date_,4,2)||'-'||substr(a.date_,1,2) )) as [التاريخ]" +
                 " FROM transactions a,customers b,currency c where a.curr_id=c.id and (a.cus_id = b.id or a.t_cus_id=b.id) and b.id=" + sql_id(id) + " and date(strftime('%Y-%m-%d',substr(a.date_,7,4)||'-' ||substr(a.date_,4,2)||'-'||substr(a.date_,1,2) )) between date('" + sql_text(f_date) + "') and date('" + sql_text(t_date) + "')  order by [التاريخ] ";
            // With "%" the date range is ignored and the same all-customers summary as in
            // cust_tran is returned.
            if (id.Equals("%"))
            {
                sql1 = "SELECT c.name as [العملة] ,  sum(case when a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null) then -1*a.out else a.out*1 end)*1.0 as [الرصيد], b.name as [الإسم],b.gsm as [التلفون] ,\r\n                    \r\n                    sum(case  when a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null) then a.out else 0 end)*1.0 as [عليه] ,\r\n                sum(case when not(a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null)) then a.out else 0 end )*1.0 as [له]\r\n               \r\n          FROM transactions a,customers b,currency c where a.curr_id=c.id and (a.cus_id = b.id or a.t_cus_id=b.id) group by b.name,b.id,b.gsm order by b.name ";
            }

            fun_sqlite cf = new fun_sqlite();
            cf.conn_string = Settings.Default.marketConnectionString4;
            return cf.Get_Data(sql1);
        }


        public DataTable cust_tran_group(string g_id)
        {
            // One row per customer and currency in group g_id. Here الرصيد is عليه minus له, and
            // the columns are العملة, الرصيد, عليه, له, التلفون, الإسم.
            string sql1 = "SELECT c.name as [العملة],\r\nsum(case when a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null) then 1*a.out else a.out*-1 end)*1.0 as [الرصيد],\r\n                    \r\n                    sum(case  when a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null) then a.out else 0 end)*1.0 as [عليه] ,\r\n                sum(case when not(a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null)) then a.out else 0 end )*1.0 as [له]\r\n ,b.gsm as [التلفون] ,b.name as [الإسم]\r\n              FROM transactions a,customers b,currency c where a.curr_id=c.id and (a.cus_id = b.id or a.t_cus_id=b.id) and b.g_id=" + sql_id(g_id) + " group by b.name,b.id,b.gsm,c.name,c.id order by b.name ";
            // "%" drops the group filter and lists every customer. In that query الرصيد is له
            // minus عليه.
            if (g_id.Equals("%"))
            {
                sql1 = "SELECT   c.name as [العملة],\r\nsum(case when a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null) then -1*a.out else a.out*1 end)*1.0 as [الرصيد]\r\n,\r\n                    \r\n                    sum(case  when a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null) then a.out else 0 end)*1.0 as [عليه] ,\r\n                sum(case when not(a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null)) then a.out else 0 end )*1.0 as [له]\r\n,b.gsm as [التلفون] ,b.name as [الإسم]\r\n              FROM transactions a,customers b,currency c where a.curr_id=c.id and (a.cus_id = b.id or a.t_cus_id=b.id) group by b.name,b.id,b.gsm,c.name,c.id order by b.name ";
            }


            fun_sqlite cf = new fun_sqlite();
            cf.conn_string = Settings.Default.marketConnectionString4;
            return cf.Get_Data(sql1);
        }




        /// <summary>
        /// g_id is the group lookup's value, passed as object so that null can mean no group
        /// filter.
        /// </summary>
        public DataTable cust_tran_date(string f_date, string t_date, Object g_id)
        {
            // Detail rows for the range, newest first, optionally limited to group g_id; a null
            // g_id adds no filter. There is no الرصيد column, so callers sum only عليه and له. A
            // transfer between two matching customers yields one row per party, one marked من and
            // one marked لـ.
            string sql1 = "SELECT \r\nc.name as [العملة],     \r\n\r\n         \r\n                \r\n                (case  when a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null) then a.out else 0 end)*1.0 as [عليه] ,\r\n                (case when not(a.[in] = 1 and (a.t_cus_id<>b.id or a.t_cus_id is null)) then a.out else 0 end )*1.0 as [له]  \r\n  ,(case when (a.t_cus_id=b.id) then 'من '||(select name from customers where id=a.cus_id)||'//'||a.remarks \r\n      when (a.cus_id=b.id and a.t_cus_id is not null) then 'لـ '||(select name from customers where id=a.t_cus_id)||'//'||a.remarks \r\n                  else (a.remarks) end)    as [الوصف],date(strftime('%Y-%m-%d',substr(a.date_,7,4)||'-' ||substr(a.date_,4,2)||'-'||substr(a.date_,1,2) )) as [التاريخ]\r\n,b.name as الإسم\r\n" +

                 " FROM transactions a,customers b,currency c where \r\n" +
                 "a.curr_id=c.id and \r\n" +
                 "(a.cus_id = b.id or a.t_cus_id=b.id) " + ((g_id == null) ? " " : " and b.g_id=" + sql_id(g_id)) + " and date(strftime('%Y-%m-%d',substr(a.date_,7,4)||'-' ||substr(a.date_,4,2)||'-'||substr(a.date_,1,2) )) between date('" + sql_text(f_date) + "') and date('" + sql_text(t_date) + "') order by [التاريخ] desc ";



            fun_sqlite cf = new fun_sqlite();
            cf.conn_string = Settings.Default.marketConnectionString4;
            return cf.Get_Data(sql1);
        }
        #endregion

        #region معالجة الجدول
        private void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // Gives any unbound column named Total the constant 100.
            if (e.Column.FieldName == "Total")
                e.Value = 100;
        }
        private void AddColumn()
        {
            gridControl1.ForceInitialize();

            var column = gridView1.Columns.AddVisible("Balance", string.Empty);

            gridView1.Columns.Add(column);
        }

        private void onCustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            MessageBox.Show(e.Column.FieldName);
            if (e.Column.FieldName == "الرصيد" && e.IsGetData)
            {
                GridView view = (GridView)sender;
                int level0GroupStartHandle = (view.GroupCount == 0) ? 0 : view.GetChildRowHandle(view.GetParentRowHandle(e.ListSourceRowIndex), 0);


                Double running_total = 0;
                for (int listSourceRowIndex = level0GroupStartHandle; listSourceRowIndex <= e.ListSourceRowIndex; listSourceRowIndex++)
                {
                    running_total += Convert.ToDouble(view.GetRowCellValue(listSourceRowIndex, "له")) - Convert.ToDouble(view.GetRowCellValue(listSourceRowIndex, "عليه"));
                }
                     e.Value = Math.Round(running_total, 2).ToString();


            }
        }
        #endregion

        private void button1_Click(object sender, EventArgs e)
        {
            // Stays hidden until this statement turns out to have rows.
            hide_thermal(false);

            dt2 = new DataTable();

            // The customer lookup's value is the customer ID; without one there is nothing to
            // query.
            if (lookUpEdit1.EditValue == null)
            {
                XtraMessageBox.Show("إختـــــــــر اسم العميل ");
                return;

            }
            // Columns are cleared so that the new table's columns, grouping and summaries are
            // rebuilt from scratch inside one update batch.
            gridControl1.BeginUpdate();
            gridView1.Columns.Clear();


            DataTable d2 = cust_tran(lookUpEdit1.EditValue.ToString());
            dt2 = d2;
            double hash_val = 0;
            string currency = "";
            // Holds one entry per currency with its running balance. The first row's currency is
            // seeded with 0, so that row takes the found branch.
            List<Hashtable> sums = new List<Hashtable>();

            if (d2.Rows.Count > 0)
            {
                currency = d2.Rows[0][0].ToString();

                Hashtable sum = new Hashtable();
                sum.Add("curr", currency);
                sum.Add("bal", hash_val);
                sums.Add(sum);
            }
            // The wrap width for الوصف, read once per run from the config file.
            int j = max_length();
            foreach (DataRow row_ in d2.Rows)
            {

                // Long descriptions get a line break every j characters, so the memo editors and
                // auto row height show them on several lines.
                row_["الوصف"] = SpliceText(row_["الوصف"].ToString(), j);

                Boolean found = false;
                // The balance is عليه (column 2) minus له (column 3), added up per currency in row
                // order. Example: USD rows of 100/0 and then 0/30 give balances of 100 and 70. A
                // following EUR row of 50/0 starts a new entry at 50.
                foreach (Hashtable sum in sums)
                {
                    if (sum["curr"].Equals(row_[0].ToString()))
                    {
                        hash_val = Convert.ToDouble(sum["bal"]);
                        hash_val += Convert.ToDouble(row_[2].ToString()) - Convert.ToDouble(row_[3].ToString());
                        row_["الرصيد"] = Math.Round(hash_val, 2);
                        // The new balance is written back so the currency's next row continues
                        // from it.
                        sum["bal"] = hash_val;
                        found = true;
                    }
                }
                // The first row of a currency not seen before starts its own balance from zero.
                if (!found)
                {
                    currency = row_[0].ToString();
                    hash_val = 0;
                    hash_val += Convert.ToDouble(row_[2].ToString()) - Convert.ToDouble(row_[3].ToString());
                    row_["الرصيد"] = Math.Round(hash_val, 2);
                    Hashtable hash_cl = new Hashtable();
                    hash_cl.Add("curr", currency);
                    hash_cl.Add("bal", hash_val);
                    sums.Add(hash_cl);
                }
            }



            gridControl1.DataSource = d2;

            // GridLocalizer.Active is static, so this replaces the grid's interface strings for
            // every grid, not only this view.
            GridLocalizer.Active = new MyGridLocalizer();

            // Column 0 is العملة, so the statement is grouped by currency and the per-currency
            // balances line up with the groups.
            gridView1.Columns[0].GroupIndex = 0;

            gridView1.BestFitColumns();

            // Must follow binding, because it walks the columns that binding has just created.
            attah_memo_edit();
            gridControl1.EndUpdate();


            // Runs after binding so that ColumnType reflects the table's column types when numeric
            // columns are picked.
            set_number_format();
            gridView1.ExpandAllGroups();
            gridBand4.Caption = " كشف حساب تفصيلي للزبون #" + lookUpEdit1.Text;
            // Group footers carry the totals, so the view-wide footer is switched off.
            gridView1.OptionsView.ShowFooter = false;

            gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.ShowAlways;

            // Summaries are created manually because the default grid row summary type
            // doesn't allow overwriting of the summary calculation algorithm.

            int i2 = 0;
            // Old summaries refer to the previous table's columns, so they are cleared before new
            // ones are added.
            gridView1.GroupSummary.Clear();
            foreach (GridColumn col_ in gridView1.Columns)
            {
                // i2 counts every column, not only the matched ones, so 3 and 4 are positions in
                // the query's column order. With cust_tran these are عليه and له.
                i2++;
                if (num_col_names.Contains(col_.FieldName))
                {
                    var summaryItem = new GridGroupSummaryItem();
                    summaryItem.FieldName = col_.FieldName;
                    summaryItem.DisplayFormat = "{0:" + fun.format_num + "}";
                    summaryItem.ShowInGroupColumnFooter = col_;
                    if (col_.FieldName.Equals("الرصيد"))
                    {
                        // The Custom type with Tag Balance sends this footer to
                        // gridView1_CustomSummaryCalculate. That handler sets it to the group's
                        // عليه total minus its له total, which equals the last running balance.
                        summaryItem.SummaryType = SummaryItemType.Custom;
                        summaryItem.Tag = "Balance";
                    }
                    else
                    {
                        summaryItem.SummaryType = SummaryItemType.Sum;
                    }
                    // Save the first item of GridGroupSummaryItems to the total balance GridView field.
                    if (i2 == 3)
                    {
                        sumCrItem = summaryItem;
                    }
                    else if (i2 == 4)
                    {
                        sumDbItem = summaryItem;
                    }
                    gridView1.GroupSummary.Add(summaryItem);

                    col_.BestFit();
                }
            }

            // Only a non-empty statement is kept for thermal printing and makes its button
            // visible.
            if (d2.Rows.Count > 0)
            {
                dt3 = d2;
                hide_thermal(true);
            }
        }

        private void GridView1_MeasurePreviewHeight(object sender, RowHeightEventArgs e)
        {

            // Stops without doing anything when the sender is not a GridView.
            var gridView = sender as GridView;
            if (gridView == null)
            {
                return;
            }
            // An empty Description gives the preview area no height.
            if (gridView.GetDataRow(e.RowHandle)["Description"].ToString() == string.Empty)
            {
                e.RowHeight = 0;
                return;
            }

            try
            {

                // Measure the size of the text to be displayed.
                using (Bitmap bitmap = new Bitmap(1, 1))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (GraphicsCache cache = new GraphicsCache(graphics))
                {
                    AppearanceObject ao = new AppearanceObject();
                    ao.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                    ao.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
                    ao.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;

                    // Measures الوصف wrapped at a fixed width of 100, using a default
                    // AppearanceObject font. Any failure is swallowed and leaves the row height
                    // unchanged.
                    SizeF strSize = cache.CalcTextSize(gridView.GetRowCellValue(e.RowHandle, "الوصف") as string, ao.Font,
                        ao.GetStringFormat(), 100);

                    sizeText = new Size((int)Math.Ceiling(strSize.Width), (int)Math.Ceiling(strSize.Height));
                }

                // Size the current row's height.
                e.RowHeight = sizeText.Height + 10;
            }
            catch (Exception)
            {
            }
        }
        private void GridView1_AfterPrintRow(object sender, PrintRowEventArgs e)
        {
            gridView1.EndUpdate();
        }

        /// <summary>
        /// Reads the ShipCountry cell as text. Returns true only for exactly US or Canada, and
        /// false whenever the read throws.
        /// </summary>
        bool IsShipToUSCanada(GridView view, int row)
        {
            try
            {
                string value = Convert.ToString(view.GetRowCellValue(row, "ShipCountry"));
                return value == "US" || value == "Canada";
            }
            catch
            {
                return false;
            }
        }

        private void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Every cell wraps. Together with RowAutoHeight, this lets the lines inserted by
            // SpliceText show in full.
            e.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
        }

        private void gridView1_CalcRowHeight(object sender, RowHeightEventArgs e)
        {
            // Negative handles belong to group rows and other non-data rows, which keep the
            // default height.
            if (e.RowHandle < 0) return;
            try
            {

                // Measure the size of the text to be displayed.
                using (Bitmap bitmap = new Bitmap(1, 1))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (GraphicsCache cache = new GraphicsCache(graphics))
                {
                    AppearanceObject ao = new AppearanceObject();
                    ao.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                    ao.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
                    ao.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;

                    // Measured at width 100, the same width gridView1_CustomDrawCell draws الوصف
                    // into, so the computed height fits the drawn lines. The row gets the measured
                    // height plus 10: 39 measured gives 49.
                    SizeF strSize = cache.CalcTextSize(gridView1.GetRowCellValue(e.RowHandle, "الوصف") as string, ao.Font,
                        ao.GetStringFormat(), 100);

                    sizeText = new Size((int)Math.Ceiling(strSize.Width), (int)Math.Ceiling(strSize.Height));
                }

                // Size the current row's height.
                e.RowHeight = sizeText.Height + 10;
            }
            catch (Exception) { }
        }


        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            try
            {
                // All other columns fall back to default painting.
                if (e.Column.FieldName != "الوصف")
                {
                    e.Handled = false;
                    return;
                }
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                e.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
                e.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;

                Rectangle r = e.Bounds;
                r.Width = sizeText.Width;
                r.Height = sizeText.Height;

                    // Draws in black into a fixed 100-pixel-wide box at the cell's left edge and
                    // full height. The cell is then marked handled so the default text is not
                    // painted over it.
                    e.Cache.DrawString(gridView1.GetRowCellValue(e.RowHandle, "الوصف") as string, e.Appearance.Font,
                  Brushes.Black,
                  new Rectangle(e.Bounds.X, e.Bounds.Y, 100, e.Bounds.Height), e.Appearance.GetStringFormat());


                e.Handled = true;
            }
            catch (Exception) { }
        }

        private void attah_memo_edit()
        {

            // Sets wrap, centering and print styles, then gives every bound column a read-only,
            // word-wrapping memo editor; with row auto height on, rows grow to fit multi-line
            // text. It walks gridView1.Columns, so it must run after the data source is set.
            gridView1.OptionsView.RowAutoHeight = true;


            gridView1.AppearancePrint.Row.TextOptions.WordWrap = WordWrap.Wrap;
            gridView1.OptionsPrint.UsePrintStyles = true;
            gridView1.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;


            gridView1.Appearance.FooterPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gridView1.Appearance.GroupFooter.TextOptions.HAlignment = HorzAlignment.Center;

            gridView1.AppearancePrint.GroupFooter.Options.UseTextOptions = true;
            gridView1.AppearancePrint.GroupFooter.TextOptions.HAlignment = HorzAlignment.Center;

            gridView1.AppearancePrint.FooterPanel.Options.UseTextOptions = true;
            gridView1.AppearancePrint.FooterPanel.TextOptions.HAlignment = HorzAlignment.Center;

            gridView1.AppearancePrint.GroupRow.Options.UseTextOptions = true;
            gridView1.AppearancePrint.GroupRow.TextOptions.HAlignment = HorzAlignment.Center;


            repositoryItemMemoEdit1.ReadOnly = true;
            repositoryItemMemoEdit1.AutoHeight = true;
            repositoryItemMemoEdit1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            repositoryItemMemoEdit1.WordWrap = true;

            for (int i = 0; i < gridView1.Columns.Count; i++)
            {

                // One shared repository item serves all columns, so a change to it affects every
                // column.
                gridView1.Columns[i].ColumnEdit = repositoryItemMemoEdit1;
                if (gridView1.Columns[i].FieldName == "الوصف")
                {
                    gridView1.Columns[i].AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
                    // الوصف is aligned Far with right-to-left reading; the other columns are
                    // centered.
                    gridView1.Columns[i].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                    gridView1.Columns[i].AppearanceCell.TextOptions.RightToLeft = true;
                }
                else
                {
                    gridView1.Columns[i].AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
                    gridView1.Columns[i].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;

                }


            }
        }

        private void update_gv_height()
        {
        }


        /// <summary>
        /// Centers and numeric-formats every column whose type is integral, floating-point or
        /// decimal, nullable or not. Unlike set_number_format, it also includes byte.
        /// </summary>
        public static void FixNumericAlignment(GridView gv)
        {
            foreach (GridColumn col in gv.Columns)
            {
                Type t = col.ColumnType;

                if (t == typeof(byte) || t == typeof(short) || t == typeof(int)
                    || t == typeof(long) || t == typeof(float)
                    || t == typeof(double) || t == typeof(decimal)
                    || t == typeof(Nullable<byte>) || t == typeof(Nullable<short>) || t == typeof(Nullable<int>)
                    || t == typeof(Nullable<long>) || t == typeof(Nullable<float>)
                    || t == typeof(Nullable<double>) || t == typeof(Nullable<decimal>))
                {
                    col.AppearanceCell.Options.UseTextOptions = true;
                    col.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                    col.DisplayFormat.FormatType = FormatType.Numeric;


                }
            }
        }

        public static void ScrollTop(GridView gv)
        {
            gv.BeginUpdate();
            try
            {
                gv.ClearSelection();
                gv.TopRowIndex = 0; // scroll to top
                int v = gv.GetVisibleRowHandle(0);
                // Only a data row (non-negative handle) gets focus. An empty view, or a group row
                // at the top, leaves focus unchanged.
                if (v >= 0) gv.FocusedRowHandle = v; // put focus on top row
            }
            finally { gv.EndUpdate(); }
        }

        // Attach this once the view is being rebuilt/reloaded:
        public static void WireFocusBehavior(GridView gv, IBindingList list)
        {
            // A null list attaches nothing. Otherwise each added item clears the selection,
            // scrolls to the top and focuses the first visible row inside one update batch.
            if (list == null) return;
            list.ListChanged += (s, e) =>
            {
                if (e.ListChangedType == ListChangedType.ItemAdded)
                {
                    gv.BeginUpdate(); try
                    {
                        gv.ClearSelection();
                        gv.TopRowIndex = 0;
                        gv.FocusedRowHandle = gv.GetVisibleRowHandle(0);
                    }
                    finally { gv.EndUpdate(); }
                }
            };
        }

        private void UpdateGridSize()
        {
            // Reads the view's non-public scrollInfo field by reflection. GetField returns null
            // when no field of that name exists, and the chained GetValue call then throws.
            GridViewInfo viewInfo = (GridViewInfo)gridView1.GetViewInfo();
            ScrollInfo scrollInfo = (ScrollInfo)typeof(GridView)
                    .GetField(
                        "scrollInfo",
                        BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(gridView1);

            // Calculate the Grid width according to its columns.
            int gridControlWidth = viewInfo.ViewRects.IndicatorWidth;
            foreach (GridColumn column in gridView1.VisibleColumns)
            {
                if (viewInfo.GetColumnLeftCoord(column) < viewInfo.ViewRects.ColumnPanelWidth)
                    gridView1.LeftCoord = gridControlWidth;
                // The width is the indicator width plus the width of each visible column.
                gridControlWidth += viewInfo.ColumnsInfo[column].Bounds.Width;
            }
            // A visible vertical scroll bar adds its width so that it does not cover the columns.
            if (scrollInfo.VScrollVisible)
                gridControlWidth += scrollInfo.VScrollSize;
            // Calculate the Grid height according to its total rows' count.
            int gridControlHeight = viewInfo.CalcRealViewHeight(
                new Rectangle(0, 0,
                this.ClientSize.Width, this.ClientSize.Height),
                true);
            if (scrollInfo.HScrollVisible)
                gridControlHeight += scrollInfo.HScrollSize;

            // Check the size limits.
            gridControlWidth = Math.Max(GridMinWidth, gridControlWidth);
            // The upper bound is applied after the lower one, so the space left in the control
            // wins. Columns totalling 300 are raised to 400, and if only 350 pixels remain to the
            // right of the grid's X, the width ends at 350.
            gridControlWidth = Math.Min(this.ClientSize.Width - gridControl1.Location.X, gridControlWidth);
            gridControlHeight = Math.Max(GridMinHeight, gridControlHeight);
            gridControlHeight = Math.Min(this.ClientSize.Height - gridControl1.Location.Y, gridControlHeight);

            // Set the Grid size.
            gridControl1.Size = new Size(gridControlWidth, gridControlHeight);

            // Calculate the scrollable viewing area.
            gridView1.LayoutChanged();

        }
        // The minimum allowed Grid size.
        const int GridMinWidth = 400;
        /// <summary>
        /// GridMinWidth (400) and GridMinHeight (200) are floors that UpdateGridSize applies before
        /// clamping to the client area left for the grid.
        /// </summary>
        const int GridMinHeight = 200;

        /// <summary>
        /// Summary of all customers, with footer sums on the 5th and 6th columns in query order
        /// (عليه and له).
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            // Builds the all-customers summary with view-footer totals instead of group summaries.
            // It needs no lookup value.
            hide_thermal(false);
            gridControl1.BeginUpdate();
            gridView1.Columns.Clear();


            DataTable d2 = cust_tran("%");

            gridControl1.DataSource = d2;
            gridControl1.EndUpdate();
            set_number_format();
            gridBand4.Caption = "كشف حساب إجمالي لكل الزبائن";

            gridView1.OptionsView.ShowFooter = true;
            string t = string.Empty;
            int i = 0;
            foreach (GridColumn col in gridView1.Columns)
            {
                i++;
                if (i >= 5 && i <= 6)
                {
                    col.Summary.Add(SummaryItemType.Sum, col.FieldName, " المجموع" + " ={0:" + fun.format_num + "}");
                    t = t + "[" + col.FieldName + "]" + " + ";
                    col.BestFit();
                }
            }

            t = t.Remove(t.Length - 3);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Branches on the customer lookup. When it is empty, this runs the range detail for
            // the chosen group or for all customers. When it is set, it runs that customer's
            // statement with an opening balance.
            hide_thermal(false);

            if (lookUpEdit1.EditValue == null)
            {


                gridControl1.BeginUpdate();
                gridView1.Columns.Clear();


                // dateTimePicker1 holds the from date and dateTimePicker2 the to date; both are
                // passed as yyyy-MM-dd, which SQLite's date() reads. A null group lookup gives all
                // customers.
                DataTable d2 = cust_tran_date(String.Format("{0:yyyy-MM-dd}", dateTimePicker1.Value), String.Format("{0:yyyy-MM-dd}", dateTimePicker2.Value), LookUpEdit2.EditValue);

                int j = max_length();
                foreach (DataRow row in d2.Rows)
                {
                    row["الوصف"] = SpliceText(row["الوصف"].ToString(), j);
                }
                gridControl1.DataSource = d2;


                // Grouping on column 0 (العملة) groups this detail by currency. No running balance
                // is computed because this query has no الرصيد column.
                gridView1.Columns[0].GroupIndex = 0;
                GridLocalizer.Active = new MyGridLocalizer();
                attah_memo_edit();
                gridView1.BestFitColumns();
                gridControl1.EndUpdate();

                set_number_format();
                gridView1.ExpandAllGroups();
                // The caption names the group only when one is chosen.
                string cus_title = LookUpEdit2.EditValue == null ? "" : "للتصنيف # " + LookUpEdit2.Text + " ";
                gridBand4.Caption = "كشف تفصيلي  " + cus_title + "من  " + dateTimePicker1.Value.ToShortDateString() + " إلى  " + dateTimePicker2.Value.ToShortDateString();

                gridView1.OptionsView.ShowFooter = false;

                gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.ShowAlways;

                int i2 = 0;
                gridView1.GroupSummary.Clear();
                foreach (GridColumn col_ in gridView1.Columns)
                {
                    i2++;
                    if (num_col_names.Contains(col_.FieldName))
                    {
                        var summaryItem = new GridGroupSummaryItem();
                        summaryItem.FieldName = col_.FieldName;
                        summaryItem.DisplayFormat = "{0:" + fun.format_num + "}";
                        summaryItem.ShowInGroupColumnFooter = col_;
                        // Every item here is a plain Sum, since this detail has no balance column
                        // to finish.
                        summaryItem.SummaryType = SummaryItemType.Sum;

                        gridView1.GroupSummary.Add(summaryItem);

                        col_.BestFit();
                    }
                }
            }
            else
            {


                gridControl1.BeginUpdate();
                gridView1.Columns.Clear();

                // The opening rows sort first, so the loop below starts each currency's running
                // balance from its pre-range totals. Example: an opening row with عليه 500 and له
                // 200 gives 300; a later range row with عليه 50 gives 350.
                DataTable d2 = cust_tran(lookUpEdit1.EditValue.ToString(), String.Format("{0:yyyy-MM-dd}", dateTimePicker1.Value), String.Format("{0:yyyy-MM-dd}", dateTimePicker2.Value));

                double hash_val = 0;
                string currency = "";
                List<Hashtable> sums = new List<Hashtable>();
                if (d2.Rows.Count > 0)
                {
                    currency = d2.Rows[0][0].ToString();

                    Hashtable sum = new Hashtable();
                    sum.Add("curr", currency);
                    sum.Add("bal", hash_val);
                    sums.Add(sum);
                }
                int j = max_length();
                foreach (DataRow row_ in d2.Rows)
                {
                    Boolean found = false;
                    foreach (Hashtable sum in sums)
                    {
                        if (sum["curr"].Equals(row_[0].ToString()))
                        {
                            hash_val = Convert.ToDouble(sum["bal"]);
                            hash_val += Convert.ToDouble(row_[2].ToString()) - Convert.ToDouble(row_[3].ToString());
                            row_["الرصيد"] = Math.Round(hash_val, 2);
                            sum["bal"] = hash_val;
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        currency = row_[0].ToString();
                        hash_val = 0;
                        hash_val += Convert.ToDouble(row_[2].ToString()) - Convert.ToDouble(row_[3].ToString());
                        row_["الرصيد"] = Math.Round(hash_val, 2);
                        Hashtable hash = new Hashtable();
                        hash.Add("curr", currency);
                        hash.Add("bal", hash_val);
                        sums.Add(hash);
                    }


                    // Descriptions are wrapped after the balance is computed; wrapping changes
                    // only الوصف.
                    row_["الوصف"] = SpliceText(row_["الوصف"].ToString(), j);


                }

                gridControl1.DataSource = d2;


                GridLocalizer.Active = new MyGridLocalizer();

                gridView1.Columns[0].GroupIndex = 0;
                attah_memo_edit();
                gridControl1.EndUpdate();
                gridView1.BestFitColumns();



                set_number_format();
                gridView1.ExpandAllGroups();
                gridBand4.Caption = " كشف حساب تفصيلي للزبون #" + lookUpEdit1.Text + " من " + dateTimePicker1.Value.ToShortDateString() + " إلى  " + dateTimePicker2.Value.ToShortDateString();


                gridView1.OptionsView.ShowFooter = false;

                gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.ShowAlways;
                // Subscribed once, whatever the number of runs.
                gridView1.CustomSummaryCalculate -= gridView1_CustomSummaryCalculate;
                gridView1.CustomSummaryCalculate += gridView1_CustomSummaryCalculate;

                // Summaries are created manually because the default grid row summary type
                // doesn't allow overwriting of the summary calculation algorithm.

                int i2 = 0;
                gridView1.GroupSummary.Clear();
                foreach (GridColumn col_ in gridView1.Columns)
                {
                    i2++;
                    if (num_col_names.Contains(col_.FieldName))
                    {
                        var summaryItem = new GridGroupSummaryItem();
                        summaryItem.FieldName = col_.FieldName;
                        summaryItem.DisplayFormat = "{0:" + fun.format_num + "}";
                        summaryItem.ShowInGroupColumnFooter = col_;
                        if (col_.FieldName.Equals("الرصيد"))
                        {
                            summaryItem.SummaryType = SummaryItemType.Custom;
                            summaryItem.Tag = "Balance";
                        }
                        else
                        {
                            summaryItem.SummaryType = SummaryItemType.Sum;
                        }
                        // Save the first item of GridGroupSummaryItems to the total balance GridView field.
                        if (i2 == 3)
                        {
                            sumCrItem = summaryItem;
                        }
                        else if (i2 == 4)
                        {
                            sumDbItem = summaryItem;
                        }
                        gridView1.GroupSummary.Add(summaryItem);

                        col_.BestFit();
                    }
                }

                if (d2.Rows.Count > 0)
                {
                    // The range statement replaces dt3 for thermal printing only when it has rows.
                    dt3 = d2;
                    hide_thermal(true);
                }
            }
        }
        private void set_number_format()
        {
            // Applies fun.format_num to every column of decimal, double, float, long, int or short
            // type and leaves the others as they are. An exception is swallowed and keeps the
            // formats applied so far.
            try
            {
                foreach (GridColumn col in gridView1.Columns)
                {

                    Type t = col.ColumnType;



                    if (t == typeof(decimal) || t == typeof(double) || t == typeof(float) || t == typeof(long) || t == typeof(int)
                                      || t == typeof(short))
                    {
                        col.DisplayFormat.FormatType = FormatType.Numeric;
                        col.DisplayFormat.FormatString = fun.format_num;
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The wrap width is the first line of C:\dbm\config2.txt. If the file is empty it defaults
        /// to 50; if it cannot be read, the file is written with 50 (its folder made first). A first line that is not an
        /// integer throws from int.Parse.
        /// </summary>
        int max_length()
        {
            string[] lines_;

            try
            {
                lines_ = System.IO.File.ReadAllLines(@"C:\dbm\config2.txt");
                if (lines_.Length < 1)
                {
                    lines_ = new string[1];
                    lines_[0] = "50";
                }
            }
            catch
            {
                lines_ = new string[1];
                lines_[0] = "50";

                // The folder is created first so that WriteAllText works when the folder is
                // missing. If the write still fails, the exception leaves this method.
                Directory.CreateDirectory(@"C:\dbm");
                System.IO.File.WriteAllText(@"C:\dbm\config2.txt", "50");
            }
            // int.Parse accepts surrounding spaces, so a first line of " 40 " gives 40.
            return int.Parse(lines_[0]);

        }


        public string SpliceText(string text, int lineLength)
        {
            // Text shorter than lineLength is returned as it is. Otherwise a newline follows every
            // full run of lineLength characters: with 4, abcdefghij gives abcd, efgh and ij on
            // three lines, and abcd gives abcd plus a trailing newline. The . pattern does not
            // match a newline, so counting restarts after each existing line break.
            if (text.Length < lineLength)
            {
                return text;
            }

            return Regex.Replace(text, "(.{" + lineLength + "})", "$1" + Environment.NewLine);
        }


        private void gridView1_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {
            var view = (GridView)sender;

            var item = e.Item as GridGroupSummaryItem;
            // Only summaries tagged Balance are handled here; every other summary is left
            // untouched.
            if (item == null || !Equals(item.Tag, "Balance"))
            {
                return;
            }

            // The value is set once, at the Finalize stage of a group summary. It is the group's
            // عليه total minus its له total, with a null total read as zero: 150 and 30 give 120.
            if (e.IsGroupSummary && e.SummaryProcess == CustomSummaryProcess.Finalize)
            {
                // Both items stay null until a customer statement has built its summaries; until
                // then, the footer gets no value here.
                if (sumCrItem != null && sumDbItem != null)
                {
                    var crTotal = Convert.ToDecimal(view.GetGroupSummaryValue(e.GroupRowHandle, sumCrItem) ?? decimal.Zero);
                    var dbTotal = Convert.ToDecimal(view.GetGroupSummaryValue(e.GroupRowHandle, sumDbItem) ?? decimal.Zero);

                    e.TotalValue = crTotal - dbTotal;
                }
            }
        }





        #region حفظ الجدول

        private void button4_Click(object sender, EventArgs e)
        {
            try
            {
                // Exports the grid to the chosen .xls file, then saves a full-height JPEG of the
                // grid beside it, then has Excel convert the .xls into a PDF with the same base
                // name. An error at any step is shown in a message box.
                this.gridBand4.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;

                saveFileDialog1.Filter = "Excel files (*.xls)|*.xls|All files (*.*)|*.*";

                if (saveFileDialog1.ShowDialog() == DialogResult.OK && saveFileDialog1.FileName != "")
                {
                    gridView1.OptionsPrint.AutoWidth = true;
                    gridView1.OptionsPrint.PrintDetails = true;
                    gridView1.OptionsPrint.ExpandAllDetails = true;




                    gridView1.ExportToXls(saveFileDialog1.FileName);

                    GridViewInfo viewInfo = (GridViewInfo)gridView1.GetViewInfo();
                    Size size = Size, gridSize = gridControl1.Size;

                    ScrollInfo scrollInfo = (ScrollInfo)typeof(GridView)
                                            .GetField("scrollInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                                            .GetValue(gridView1);

                    // Calculate the Grid height according to its total rows' count.
                    int gridControlHeight = viewInfo.CalcRealViewHeight(
                        new Rectangle(gridControl1.Location.X,
                            gridControl1.Location.Y,
                            gridControl1.Width,
                            10000),
                        true);


                    // The control grows by as much as the grid must grow, so the grid can be drawn
                    // whole. A grid of 422 that needs 900, in a control of 524, gives a control
                    // height of 1002.
                    this.Height = gridControlHeight + Height - gridControl1.Height;
                    this.Size = new Size(Width, Height);

                    gridControl1.Size = new Size(gridControl1.Width, gridControlHeight);




                    var bmp = new Bitmap(gridControl1.Width,
                                         gridControl1.Height);



                    gridControl1.DrawToBitmap(bmp, new Rectangle(0, 0, gridControl1.Width, gridControl1.Height));

                    // The image and the PDF take the chosen folder and base name, with .jpg and
                    // .pdf extensions.
                    string file_name = Path.GetDirectoryName(saveFileDialog1.FileName) + "\\" + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + ".jpg";
                    bmp.Save(file_name, ImageFormat.Jpeg);

                    // Puts back the control and grid sizes after the full-height capture.
                    this.Size = size;
                    gridControl1.Size = gridSize;


                    string file_name_pdf = Path.GetDirectoryName(saveFileDialog1.FileName) + "\\" + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + ".pdf";
                    // Any existing PDF is deleted first, so the export writes a fresh file.
                    if (File.Exists(file_name_pdf))
                    {
                        File.Delete(file_name_pdf);
                    }

                    // Excel automation opens the .xls just written and exports it as a PDF, so
                    // Excel must be installed.
                    Microsoft.Office.Interop.Excel.Application application = new Microsoft.Office.Interop.Excel.Application();
                    Microsoft.Office.Interop.Excel.Workbook workBook = application.Workbooks.Open(saveFileDialog1.FileName);
                    workBook.ExportAsFixedFormat(Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypePDF, file_name_pdf);
                    workBook.Close();
                }
            }
            catch (Exception ss)
            {
                System.Windows.Forms.MessageBox.Show(ss.Message);

            }

        }

        private void gridView1_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            ColumnView view = sender as ColumnView;
            // New rows start with header in the الإسم column, so the view must have a column of
            // that name.
            view.SetRowCellValue(e.RowHandle, view.Columns["الإسم"], "header");
        }

        public bool ThumbnailCallback()
        {
            return false;
        }
        public void SaveBitmap(Panel CtrlToSave, string fileName)
        {
            // Captures a scrolling Panel in viewport-sized tiles, working from the bottom-right
            // scroll position back to zero. Each tile goes into a ComposedImage at its scroll
            // offset. The joined image is saved as PNG, and the scroll position saved here is then
            // restored.
            Point currentScrollPos = new Point(CtrlToSave.HorizontalScroll.Value, CtrlToSave.VerticalScroll.Value);
            CtrlToSave.PerformLayout();

            ComposedImage composedImage = new ComposedImage(new Size(CtrlToSave.DisplayRectangle.Width, CtrlToSave.DisplayRectangle.Height));

            // The viewport size excludes any visible scroll bar, so the tiles hold only content.
            int tmpWidthSum = CtrlToSave.Width - (CtrlToSave.VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0);
            int tmpHeightSum = CtrlToSave.Height - (CtrlToSave.HorizontalScroll.Visible ? SystemInformation.HorizontalScrollBarHeight : 0);
            for (int hScroll = CtrlToSave.DisplayRectangle.Width - tmpWidthSum; hScroll >= 0; )
            {
                int tmpHeightSum2 = tmpHeightSum;
                for (int vScroll = CtrlToSave.DisplayRectangle.Height - tmpHeightSum2; vScroll >= 0; )
                {
                    CtrlToSave.HorizontalScroll.Value = hScroll;
                    CtrlToSave.VerticalScroll.Value = vScroll;
                    CtrlToSave.PerformLayout();

                    Bitmap tmpBitmap = new Bitmap(tmpWidthSum, tmpHeightSum2);
                    CtrlToSave.DrawToBitmap(tmpBitmap, new Rectangle(0, 0, tmpWidthSum, tmpHeightSum2));
                    composedImage.images.Add(new ImagePart(new Point(hScroll, vScroll), tmpBitmap));
                    // When less than a full viewport remains, the tile shrinks to the remainder of
                    // the display height. With a height of 1000 and a viewport of 400, the tiles
                    // at 600 and 200 are 400 tall and the tile at 0 is 200 tall. The next step
                    // goes to -200 and ends the loop.
                    if (vScroll - tmpHeightSum2 < CtrlToSave.DisplayRectangle.Height % tmpHeightSum2)
                        tmpHeightSum2 = CtrlToSave.DisplayRectangle.Height % tmpHeightSum2;
                    // An exact multiple, such as 800 with a viewport of 400, leaves a remainder of
                    // 0. This break then ends the column after the tile at 0.
                    if (tmpHeightSum2 == 0)
                        break;
                    vScroll -= tmpHeightSum2;
                }
                // The same stepping applies across columns, but the tile width carries over from
                // one column to the next instead of being reset.
                if (hScroll - tmpWidthSum < CtrlToSave.DisplayRectangle.Width % tmpWidthSum)
                    tmpWidthSum = CtrlToSave.DisplayRectangle.Width % tmpWidthSum;
                if (tmpWidthSum == 0)
                    break;
                hScroll -= tmpWidthSum;
            }
            composedImage.composeImage().Save(fileName, ImageFormat.Png);
            CtrlToSave.HorizontalScroll.Value = currentScrollPos.X;
            CtrlToSave.VerticalScroll.Value = currentScrollPos.Y;



        }

        #endregion




        private void gridView1_CustomUnboundColumnData_1(object sender, CustomColumnDataEventArgs e)
        {
            MessageBox.Show(e.Column.FieldName);
            if (e.Column.FieldName == "Balance")
                e.Value = 0;
        }

        private void FillCumulativeData()
        {
            // Rebuilds cumulatives as a running sum of id down the data rows, keyed by each row's
            // data-source index: ids 3 and then 5 store 3 and 8. The id cell must hold a boxed int
            // for the cast to work.
            cumulatives.Clear();
            int col_sum = 0;
            for (int i = 0; i < gridView1.DataRowCount; i++)
            {
                col_sum = col_sum + (int)gridView1.GetRowCellValue(i, "id");
                cumulatives.Add(gridView1.GetDataSourceRowIndex(i), col_sum);

            }
        }
        private void gridView1_CustomUnboundColumnData_2(object sender, CustomColumnDataEventArgs e)
        {
            MessageBox.Show(e.Column.FieldName);
        }

        private void gridView2_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            MessageBox.Show(e.Column.FieldName);
        }



        private void button5_Click(object sender, EventArgs e)
        {
            // Group summary: one row per customer and currency in the chosen group, grouped by
            // currency with summed footers. It needs a group and does not offer thermal printing.
            hide_thermal(false);
            if (LookUpEdit2.EditValue == null)
            {
                XtraMessageBox.Show("إختـــــــــر اسم التصنيف ");
                return;

            }

            gridControl1.BeginUpdate();
            gridView1.Columns.Clear();


            DataTable d2 = cust_tran_group(LookUpEdit2.EditValue.ToString());

            gridControl1.DataSource = d2;

            GridLocalizer.Active = new MyGridLocalizer();

            gridView1.Columns[0].GroupIndex = 0;
            attah_memo_edit();
            gridView1.BestFitColumns();
            gridControl1.EndUpdate();


            set_number_format();
            gridView1.ExpandAllGroups();
            gridBand4.Caption = " كشف حساب تفصيلي للتصنيف #" + LookUpEdit2.Text;


            int i2 = 0;
            gridView1.GroupSummary.Clear();
            foreach (GridColumn col_ in gridView1.Columns)
            {
                i2++;
                if (num_col_names.Contains(col_.FieldName))
                {
                    var summaryItem = new GridGroupSummaryItem();
                    summaryItem.FieldName = col_.FieldName;
                    summaryItem.DisplayFormat = "{0:" + fun.format_num + "}";
                    summaryItem.ShowInGroupColumnFooter = col_;
                    // The group query already holds a balance per customer, so الرصيد is summed
                    // like the other two columns.
                    summaryItem.SummaryType = SummaryItemType.Sum;
                    gridView1.GroupSummary.Add(summaryItem);

                    col_.BestFit();
                }
            }
        }

        private void lookUpEdit1_EditValueChanged(object sender, EventArgs e)
        {
            // A null value that follows a programmatic clear ends here and resets both flags. A
            // null value without the flag still reaches button1_Click, which asks for a customer.
            if (clear_customer && lookUpEdit1.EditValue == null)
            {
                clear_customer = false;
                clear_group = false;
                return;
            }
            // Choosing a customer empties the group lookup. clear_group makes that nested change
            // return early in LookUpEdit2_EditValueChanged.
            if (LookUpEdit2.EditValue != null)
            {
                clear_group = true;
                LookUpEdit2.EditValue = null;
            }
            // simpleButton2 is wired to button1_Click, the full customer statement.
            simpleButton2.PerformClick();
            UpdateClearButton();
        }

        private void LookUpEdit2_EditValueChanged(object sender, EventArgs e)
        {
            // Same guard for the group lookup: a null value that follows a programmatic clear only
            // resets the flags.
            if (clear_group && LookUpEdit2.EditValue == null)
            {
                clear_group = false;
                clear_customer = false;
                return;
            }
            // Choosing a group empties the customer lookup, with clear_customer guarding that
            // nested change.
            if (lookUpEdit1.EditValue != null)
            {
                clear_customer = true;
                lookUpEdit1.EditValue = null;
            }


            // button1 is wired to button5_Click, the group summary.
            button1.PerformClick();
            UpdateClearButton();

        }
        private DataSet FillDatasetFromGrid()
        {
            DataSet ds = new DataSet();

            ds.Tables.Add(dt2);
            ds.Tables[0].Rows.Clear();
            int rHandle;
            DataRow rowDS;
            for (int i = 0; i < gridView1.RowCount; i++)
            {
                rHandle = gridView1.GetVisibleRowHandle(i);
                if (!gridView1.IsGroupRow(rHandle))
                {
                    rowDS = gridView1.GetDataRow(rHandle);
                    ds.Tables[0].Rows.Add(rowDS.ItemArray);
                }
            }

            return ds;
        }
        private void barButtonItem3_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Does nothing when the grid reports that printing is not available.
            if (!gridControl1.IsPrintingAvailable)
                return;

            gridView1.OptionsPrint.UsePrintStyles = true;
            gridView1.AppearancePrint.Row.Options.UseFont = true;
            gridView1.AppearancePrint.Row.Options.UseTextOptions = true;
            // Print rows use Tahoma 8, aligned Far.
            gridView1.AppearancePrint.Row.Font = new Font("Tahoma", 8.0F);
            gridView1.AppearancePrint.Row.TextOptions.HAlignment = HorzAlignment.Far;


            var printableComponentLink1 = new PrintableComponentLink(new PrintingSystem())
            {
                Component = gridControl1,
            };
            printableComponentLink1.Margins.Top = 80;
            printableComponentLink1.Margins.Bottom = 40;
            printableComponentLink1.Margins.Left = 20;
            printableComponentLink1.Margins.Right = 20;

            // read_headers must run before header_s is read, and read_logo before myThumbnail is
            // added. [Image 0] in the header centre refers to the first image added to the link.
            fun.read_headers();




            // The header has page numbers on the left, the logo in the centre and four lines from
            // fun.header_s on the right, each followed by a newline, so header_s needs at least
            // four entries.
            string left = @"[Page # of Pages #]", center = "[Image 0]", right = fun.header_s[0] + Environment.NewLine + fun.header_s[1] + Environment.NewLine + fun.header_s[2] + Environment.NewLine + fun.header_s[3] + Environment.NewLine;
            fun.read_logo(5 * 10);
            PageHeaderFooter phf = printableComponentLink1.PageHeaderFooter as PageHeaderFooter;
            phf.Header.Content.Clear();
            printableComponentLink1.Images.Add(fun.myThumbnail);
            phf.Header.Content.AddRange(new string[] { left, center, right });
            phf.Header.LineAlignment = BrickAlignment.None;

            // The footer has a fixed caption on the left and the print date on the right.
            left = "بواسطة دفتر الحسابات";
            center =" ";
            right = "[Date Printed]";
            phf.Footer.Content.Clear();
            phf.Footer.Content.AddRange(new string[] { left, center, right });
            phf.Footer.LineAlignment = BrickAlignment.Far;

            var f = new Font("Tahoma", 8, FontStyle.Regular, GraphicsUnit.Point);
            phf.Header.Font = f;
            phf.Footer.Font = f;

            printableComponentLink1.PaperKind = DevExpress.Drawing.Printing.DXPaperKind.A4;

            // Exact splitting cuts content at the page edge when it is wider than the page.
            printableComponentLink1.VerticalContentSplitting = VerticalContentSplitting.Exact;

            // The document must be created before the preview is shown.
            printableComponentLink1.CreateDocument();
            printableComponentLink1.ShowPreview();

        }

        private void gridView1_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {

        }

        private void gridView1_BeforePrintRow(object sender, CancelPrintRowEventArgs e)
        {

        }

        private void gridView1_BeforePrintRow_1(object sender, CancelPrintRowEventArgs e)
        {
            GridView view = sender as GridView;
            foreach (GridRowInfo info in ((view.GetViewInfo()
                as GridViewInfo).RowsInfo))
            {
                if (info.RowHandle == e.RowHandle)
                {
                    // Get the bounds of a row.
                    int height = info.Bounds.Height;
                    view.GetRow(e.RowHandle);
                }
            }
            int handle = e.RowHandle;
        }

        private void BarButtonItem5_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Printing is allowed only when dt2 has rows. The table sent is dt3, with the band
            // caption as the title.
            if (dt2 != null)
                if (dt2.Rows.Count > 0)
                {
                    thermal_printer thr = new thermal_printer();
                    thr.dt = dt3;
                    thr.title = this.gridBand4.Caption;
                    thr.ShowDialog();
                }

        }

        private void barButtonItem5_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            // Returns to the first tab of the tab control that hosts this view.
            BackFromUserControl(this);

        }
        public static void BackFromUserControl(XtraUserControl userControl_)
        {
            // Finds the nearest XtraTabPage that contains the control. If there is none, or its
            // parent is not an XtraTabControl, nothing changes.
            XtraTabPage selectTab = FindParent<XtraTabPage>(userControl_);
            XtraTabControl tabPageControl = selectTab?.Parent as XtraTabControl;
            if (tabPageControl != null && selectTab != null)
            {
                tabPageControl.SelectedTabPageIndex = 0;
            }
        }
        public static T FindParent<T>(Control c) where T : Control
        {
            // The search starts at c itself, so c is returned when it already is a T. The result
            // is null when no ancestor matches.
            while (c != null && !(c is T))
            {
                c = c.Parent;
            }
            return c as T;
        }

        internal static string hy(string s)
        {
            // Prefixes U+200F, the right-to-left mark. null and empty strings come back unchanged.
            if (!string.IsNullOrEmpty(s))
                return "\u200F" + s;
            return s;
        }

    }
}
