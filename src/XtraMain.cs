using DevExpress.LookAndFeel;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Market_Customers.app_code.sync;
using Market_Customers.app_code.sync.YourApp.Online;
using Market_Customers.Modules2.ViewModels;
using System.Drawing;
using System.Threading.Tasks;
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
            AddPage("المزامنة", new OnlineStatusForm());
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

        /// <summary>
        /// Syncs with the other devices of the account in the background, then sends token so the
        /// caller's list reloads. check_once_day asks for the once-a-day check of an account that
        /// does not share yet (InternetConnection.check_socket_once_day); force skips it.
        /// </summary>
        public static void start_firestore(bool check_once_day, OnlineStatusForm status_view, bool force, bool from_list, string token, bool push_init)
        {
            var f = new fun();
            if (!force && check_once_day && !fun.check_online_share_conn() && !InternetConnection.check_socket_once_day(f))
                return;
            if (OnlineStatusForm.IsSyncRunning)
                return;
            OnlineStatusForm.IsSyncRunning = true;
            status_view?.SetProgress(true);
            Task.Run(() =>
            {
                try
                {
                    firestore_db2.Sync(f, status_view);
                }
                finally
                {
                    OnlineStatusForm.IsSyncRunning = false;
                    firestore_db2.UI(() => status_view?.SetProgress(false));
                    Messenger.Default.Send("This message is sent from the sync", token);
                }
            });
        }

        public static fun_sqlite get_sqlite()
        {
            return new fun_sqlite { conn_string = Properties.Settings.Default.marketConnectionString4 };
        }
    }
}
