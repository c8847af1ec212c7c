using DevExpress.LookAndFeel;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Market_Customers.Modules2.ViewModels;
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
            if (Properties.Settings.Default.app_theme.Length > 0)
                UserLookAndFeel.Default.SetSkinStyle(Properties.Settings.Default.app_theme);
            Controls.Add(xtraTabControl1);

            fun_sqlite sqlite = get_sqlite();
            sqlite.upgrade_db();
            sqlite.fix_db_structure(false);

            AddPage("الحسابات", CreateLedger());
            AddPage("التقارير", new Reports());
            AddPage("الإعدادات", new XtraSetting_UC());
        }

        /// <summary>
        /// Page 0: a button for each module of the ledger; the chosen module's view fills the page
        /// and the documents it opens come up as windows.
        /// </summary>
        Control CreateLedger()
        {
            ServiceContainer.Default.RegisterService(new WindowedDocumentManagerService { Owner = this });
            ServiceContainer.Default.RegisterService(new DispatcherService(this));
            var ledger = new Panel();
            var modules = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            ledger.Controls.Add(modules);
            marketEntities3ViewModel viewModel = marketEntities3ViewModel.Create();
            ViewModelServices.Register(viewModel, new PanelDocumentManagerService(ledger));
            foreach (marketEntities3ModuleDescription module in viewModel.Modules)
            {
                var button = new SimpleButton { Text = module.ModuleTitle, AutoSize = true };
                button.Click += (s, e) => viewModel.ActiveModule = module;
                modules.Controls.Add(button);
            }
            Load += (s, e) => viewModel.ActiveModule = viewModel.Modules[0];
            return ledger;
        }

        void AddPage(string text, Control content)
        {
            var page = new XtraTabPage { Text = text };
            content.Dock = DockStyle.Fill;
            page.Controls.Add(content);
            xtraTabControl1.TabPages.Add(page);
        }

        /// <summary>The online sync; its issue fills it.</summary>
        public static void start_firestore(bool check_once_day, Control status_view, bool force, bool p4, string token, bool p6)
        {
        }

        public static fun_sqlite get_sqlite()
        {
            return new fun_sqlite { conn_string = Properties.Settings.Default.marketConnectionString4 };
        }
    }
}
