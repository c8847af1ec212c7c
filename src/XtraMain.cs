using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using System.Drawing;
using System.Windows.Forms;

namespace Market_Customers
{
    /// <summary>
    /// The main window: a tab control whose first page holds the ledger and whose other pages
    /// hold the screens that go back to it.
    /// </summary>
    public class XtraMain : XtraForm
    {
        readonly XtraTabControl xtraTabControl1 = new XtraTabControl { Dock = DockStyle.Fill };

        public XtraMain()
        {
            Text = "Market_Customers";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Size = new Size(1100, 700);
            AddPage("الحسابات", new Panel());
            Controls.Add(xtraTabControl1);

            fun_sqlite sqlite = get_sqlite();
            sqlite.upgrade_db();
            sqlite.fix_db_structure(false);
        }

        void AddPage(string text, Control content)
        {
            var page = new XtraTabPage { Text = text };
            content.Dock = DockStyle.Fill;
            page.Controls.Add(content);
            xtraTabControl1.TabPages.Add(page);
        }

        public static fun_sqlite get_sqlite()
        {
            return new fun_sqlite { conn_string = Properties.Settings.Default.marketConnectionString4 };
        }
    }
}
