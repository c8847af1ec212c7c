/*
 * Provides a settings screen whose tile bar switches pages in a navigation frame and also runs
 * database maintenance on the SQLite file under C:\dbm. Selecting a tile moves the frame to the
 * page at the same index and recolours the tiles. Clicking the backup, restore or balance-closing
 * tiles runs file copies, Google Drive dialogs or SQL directly. Before each step that rewrites or
 * replaces the database, the code first copies market.db into a new timestamped "bakcup_" folder.
 * A restore from disk then overwrites market.db, repairs its structure and exits the process, so
 * the user must start the program again.
 */
#pragma warning disable IDE1006 // Naming Styles
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Market_Customers.app_code;
using System.Threading;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraBars.Navigation;

namespace Market_Customers
{
    public class XtraSetting_UC : DevExpress.XtraEditors.XtraUserControl
    {
        #region Constructors
        
        /// <summary>
        /// Builds the designer controls, styles the back tile so it draws only its image, and
        /// starts on the tileBarItem3 page.
        /// </summary>
        public XtraSetting_UC()
        {
            // Must run first, because every tile and page touched below is created here.
            InitializeComponent();
            
            // Make the back button borderless
            tileBarItem4.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
            tileBarItem4.AppearanceItem.Normal.Options.UseImage = true;
            tileBarItem4.Padding = new Padding(0);
            // Calls ClearBg without the flag, so the back tile gets explicit transparent colours
            // rather than skin defaults.
            ClearBg(tileBarItem4.AppearanceItem.Normal);
            tileBarItem4.BorderVisibility = TileItemBorderVisibility.Never;

            // Only select the personal data tile (tileBarItem3) on load
            tileBar.SelectedItem = tileBarItem3;
        }
        #endregion
        /// <summary>
        /// Lets the skin paint the Normal, Hovered, Pressed and Disabled states, so the colour set
        /// for Selected is the only one that shows. Items named "tileBarItem4" are left out, so the
        /// transparent look from the constructor stays.
        /// </summary>
        private void StyleTileBarGroupSelection(
            DevExpress.XtraBars.Navigation.TileBar tileBar,
            DevExpress.XtraBars.Navigation.TileBarGroup group,
            Color selectedBack,
            Color? selectedFore = null)
        {
            // Selected colours only show while the bar allows a selected item.
            tileBar.AllowSelectedItem = true;

            // Goes by item Name, so a renamed back tile would lose its transparent look on the
            // next selection change.
            foreach (DevExpress.XtraBars.Navigation.TileBarItem item in group.Items)
            {
                // Skip the back button (tileBarItem4) - keep it borderless
                if (item.Name.Equals("tileBarItem4")) continue;
                
                // Normalize appearances: remove built-in backgrounds so only Selected paints color
                ClearBg(item.AppearanceItem.Normal, true);
                ClearBg(item.AppearanceItem.Hovered, true);
                ClearBg(item.AppearanceItem.Pressed, true);
                ClearBg(item.AppearanceItem.Disabled, true);

                // Selected state
                var sel = item.AppearanceItem.Selected;
                // BackColor and BackColor2 get the same value, so a gradient skin paints one solid
                // colour.
                sel.BackColor = selectedBack;
                sel.BackColor2 = selectedBack; // covers gradient skins
                sel.BorderColor = Color.Transparent;
                sel.Options.UseBackColor = true;
                sel.Options.UseBorderColor = true;
                // When no fore colour is given, the Selected text colour is left as it was.
                if (selectedFore.HasValue)
                {
                    sel.ForeColor = selectedFore.Value;
                    sel.Options.UseForeColor = true;
                }
            }
        }
        /// <summary>
        /// Has two modes. With default_color true, colours go to Color.Empty and the Use flags go
        /// off, so the skin paints. With false, colours are set to Transparent and the Use flags go
        /// on, so nothing is painted behind the item.
        /// </summary>
        private void ClearBg(DevExpress.Utils.AppearanceObject a, bool default_color = false)
        {
            
            if (default_color == true)
            {
                a.BackColor = Color.Empty;
                a.BackColor2 = Color.Empty;
                a.BorderColor = Color.Empty;
                a.Options.UseBackColor = false;
                a.Options.UseBorderColor = false;
            }
            else
            {

                a.BackColor = Color.Transparent;
                a.BackColor2 = Color.Transparent; // some skins paint gradient
                a.BorderColor = Color.Transparent;
                a.Options.UseBackColor = true;
                a.Options.UseBorderColor = true;
            }
        

        }
        #region Methods
        /// <summary>
        /// Relies on tileBarGroupTables.Items and navigationFrame.Pages having the same order.
        /// </summary>
        void tileBar_SelectedItemChanged(object sender, TileItemEventArgs e)
        {

            // Group items are backup(0), restore(1), tileBarItem2(2), tileBarItem1(3),
            // tileBarItem3(4) and tileBarItem4(5). Pages are backup(0), restore(1),
            // navigationPage1(2), navigationPage2 with themes_UC2 (3) and navigationPage_header
            // with header_UC1 (4). Selecting tileBarItem3, index 4, therefore shows the header
            // page.
            navigationFrame.SelectedPageIndex = tileBarGroupTables.Items.IndexOf(e.Item);

            // Keep blue selection
            StyleTileBarGroupSelection(tileBar, tileBarGroupTables,
                selectedBack: Color.FromArgb(0, 122, 204),
                selectedFore: Color.White);





        }
        #endregion

        #region Utility Functions
        /// <summary>
        /// Copies market.db into a new folder named after the current time to the second, in
        /// yyyy-MM-dd-H-mm-ss form. Any exception is swallowed, so the caller gets no sign of
        /// failure.
        /// </summary>
        void backup_db()
        {
            try
            {

                string sourceFilePath = "C:\\dbm\\market.db";
                string targetFilePath = "c:\\dbm\\bakcup_" + DateTime.Now.ToString("yyyy-MM-dd-H-mm-ss");
                Directory.CreateDirectory(targetFilePath);

                if (Directory.Exists(targetFilePath))

                {

                    // The last argument is true, so a market.db already in the folder is
                    // overwritten.
                    System.IO.File.Copy(sourceFilePath, targetFilePath + "\\market.db", true);
                }

            }
            catch (Exception)
            {
            }
        }
        #endregion

        void backupTileBarItem_ItemClick(object sender, TileItemEventArgs e)
        {
            // Runs before the choice dialog, so a local snapshot is taken even when the user
            // cancels.
            backup_db();
            string caption = "حفظ نسخة احتياطية؟";
            DialogResult dr = CustomMessageBox.Show(" [جوجل]" + " " + "لحفظ نسخة احتياطية في جوجل درايف" + "\n" +
                " [جهازك]" + " " + "لحفظ نسخة احتياطية في جهازك" + "\n"
                , caption, "جوجل", "جهازك", "إلغاء", MessageBoxIcon.Question, this, RightToLeft.Yes);

            // Yes is the Google Drive button, No is the local button, and anything else does
            // nothing.
            if (dr == DialogResult.Yes)
            {
                this.progressPanel1.Visible = true;
                try
                {
                    string sourceFilePath = "C:\\dbm\\market.db";
                    // Uploads a copy rather than market.db itself.
                    string targetFilePath = "C:\\dbm\\market_bk2.db";

                    System.IO.File.Copy(sourceFilePath, targetFilePath, true);

                    Google_drive gd = new Google_drive();
                    // The string returned by upload_dbAsync is shown as it is.
                    MessageBox.Show(gd.upload_dbAsync(targetFilePath));
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(ex.Message, "رســـالة خطـــأ ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Hides the progress panel whether or not the upload failed.
                    this.progressPanel1.Visible = false;
                }

                // Runs after the try block, so the Drive list dialog opens even when the copy or
                // upload threw.
                Properties.Settings.Default.file_type = 1;
                Google_drive_list rr = new Google_drive_list();
                rr.ShowDialog();
            }
            else if (dr == DialogResult.No)
            {
                saveFileDialog1.Title = "حفظ نسخة احتياطية";
                string targetFilePath = "c:\\dbm\\apps_backup";
                // Creates the default backup folder so the save dialog can open there.
                if (!Directory.Exists(targetFilePath))
                {
                    Directory.CreateDirectory(targetFilePath);
                }

                saveFileDialog1.InitialDirectory = targetFilePath;
                saveFileDialog1.FileName = "";

                saveFileDialog1.DefaultExt = "db";
                saveFileDialog1.Filter = "backup files (*.db)|*.db";
                saveFileDialog1.RestoreDirectory = true;
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.CheckPathExists = true;
                // Only an OK result copies anything. Copy's overwrite flag replaces a file the
                // user picked that already exists.
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {

                    try
                    {
                        System.IO.File.Copy("C:\\dbm\\market.db", saveFileDialog1.FileName, true);


                        XtraMessageBox.Show("تم الحفظ بنجاح ");

                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(ex.Message, "رســـالة خطـــأ ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }













                }
            }
        }

        /// <summary>
        /// When online sharing is detected, restore is refused and the method returns. Otherwise
        /// the user chooses between the Google Drive list and a local .db file. The outer catch
        /// shows any exception not handled inside.
        /// </summary>
        void restoreTileBarItem_ItemClick(object sender, TileItemEventArgs e)
        {

            try
            {
                if(fun.check_online_share_conn())
                {
                    XtraMessageBox.Show("Not Allowed", "", MessageBoxButtons.OK, MessageBoxIcon.Error);


                    return;
                }


                string caption = " استرجاع نسخة احتياطية؟";
                DialogResult dr = CustomMessageBox.Show(" [جوجل]" + " " + "لاسترجاع نسخة احتياطية من جوجل درايف" + "\n" +
                " [جهازك]" + " " + "لاسترجاع نسخة احتياطية من جهازك" + "\n",
                 caption, "جوجل", "جهازك", "إلغاء", MessageBoxIcon.Question, this, RightToLeft.Yes);

                if (dr == DialogResult.Yes)
                {

                    // Opens the Drive list dialog on a separate thread, so this handler returns
                    // without waiting for it to close.
                    Thread thread2 = new Thread(delegate ()
                    {
                        // A background thread does not keep the process alive after the main
                        // window closes.
                        Thread.CurrentThread.IsBackground = true;
                        Properties.Settings.Default.file_type = 1;
                        Google_drive_list rr = new Google_drive_list();
                        rr.ShowDialog();

                    });
                    thread2.Start();
                }
                else if (dr == DialogResult.No)
                {
                    try
                    {

                        string sourceFilePath = "C:\\dbm\\market.db";
                        // This snapshot folder uses dd-MM-yyyy order, unlike backup_db, which uses
                        // yyyy-MM-dd.
                        string targetFilePath = "c:\\dbm\\bakcup_" + DateTime.Now.ToString("dd-MM-yyyy-H-mm-ss");
                        Directory.CreateDirectory(targetFilePath);

                        if (Directory.Exists(targetFilePath))

                        {


                            System.IO.File.Copy(sourceFilePath, targetFilePath + "\\market.db", true);

                        }

                    }
                    catch (Exception ex)
                    {
                        // A failed snapshot only shows the error. The file dialog still opens
                        // afterwards.
                        XtraMessageBox.Show(ex.Message, "رســـالة خطـــأ ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    openFileDialog1.Filter = "db files (*.db)|*.db|All files (*.*)|*.*";
                    openFileDialog1.FileName = "";

                    openFileDialog1.CheckFileExists = true;
                    openFileDialog1.CheckPathExists = true;


                    if (openFileDialog1.ShowDialog() == DialogResult.OK)
                    {


                        String title = "إسترجاع البيانات من الجهاز";
                        // The confirmation shows the chosen path with every ".db" taken out.
                        if (XtraMessageBox.Show("سيتم حذف جميع البيانات الموجودة حاليا واستبدالها بالنسخة  "
                            + openFileDialog1.FileName.Replace(".db", ""), title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            try
                            {
                                // Replaces the live database. Nothing else happens unless this
                                // copy succeeds.
                                System.IO.File.Copy(openFileDialog1.FileName, "c:\\dbm\\market.db", true);
                                fun_sqlite fsql = new fun_sqlite();
                                fsql.conn_string = Properties.Settings.Default.marketConnectionString4;
                                // Brings the restored file's schema up to what the program
                                // expects, using marketConnectionString4.
                                fsql.fix_db_structure(true);
                                XtraMessageBox.Show("تمت إستعادة البيانات بنجاح..افتح البرنامج مرة أخرى");
                                // Exits the process so no open state keeps using the data from
                                // before the restore.
                                Environment.Exit(0);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, "رســـالة خطـــأ ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "رســـالة خطـــأ ");
            }

        }



        /// <summary>
        /// Closes customer balances up to the end of last year after the user confirms. The closing
        /// only runs once a timestamped copy of the database exists.
        /// </summary>
        void tileBarItem2_ItemClick(object sender, TileItemEventArgs e)
        {
            String title = "إغلاق أرصدة الزبائن";
            if (XtraMessageBox.Show("سيتم إغلاق حسابات الزبائن حتى تاريخ : 31/12/" + (DateTime.Now.Year - 1).ToString(), title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {

                try
                {

                    string sourceFilePath = "C:\\dbm\\market.db";
                    // Names the folder down to the minute, so two closings within the same minute
                    // write into the same folder.
                    string targetFilePath = "C:\\dbm\\" + @"\bakcup_" + DateTime.Now.ToString("dd-MM-yyyy-H-mm");
                    Directory.CreateDirectory(targetFilePath);

                    if (Directory.Exists(targetFilePath))

                    {


                        System.IO.File.Copy(sourceFilePath, targetFilePath + "\\market.db", true);
                        XtraMessageBox.Show(" تمت عملية نسخ البيانات  بنجــــاح ،سيتم الآن إغلاق بيانات الزبائن");
                        // In year Y the arguments are "(Y-1)-12-31" and "Y-01-01", both yyyy-MM-dd
                        // strings that compare correctly against the rebuilt dates in the SQL.
                        Execute_customer_close_bal(Market_Customers.Properties.Settings.Default.marketConnectionString4, (DateTime.Now.Year - 1).ToString() + "-12-31", DateTime.Now.Year.ToString() + "-01-01");
                    }

                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(ex.Message, "رســـالة خطـــأ ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
        }

        /// <summary>
        /// Carries every curr_id 0 transaction dated on or before closing_date into one
        /// opening-balance row per cus_id, t_cus_id and [in], then deletes the rows it summed. Both
        /// steps share one transaction, so either both take effect or neither does.
        /// </summary>
        public void Execute_customer_close_bal(string connectionString, string closing_date, string opening_date)
        {
            using (var conn = new SQLiteConnection(connectionString))
            {
                SQLiteCommand cmd = new SQLiteCommand();
                SQLiteTransaction transaction = null;
                cmd.Connection = conn;

                try
                {
                    conn.Open();
                    // A failure in the delete then rolls back the insert as well, so totals are
                    // never counted twice.
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                    cmd.Connection = conn;
                    cmd.Transaction = transaction;
                    // Both parameters stay on the command and are reused by the two statements
                    // that follow.
                    cmd.Parameters.AddWithValue("@opening_date", opening_date);
                    cmd.Parameters.AddWithValue("@closing_date", closing_date);
                    // date_ holds dd-mm-yyyy text. The substr calls take characters 7–10, 4–5 and
                    // 1–2 to rebuild yyyy-mm-dd, so the <= comparison follows calendar order. Only
                    // out is summed. [in] is a grouping key, so different [in] values give
                    // separate rows. The new rows are dated at opening_date, written back as
                    // dd-mm-yyyy.
                    cmd.CommandText = "insert into transactions([cus_id],t_cus_id, [in], out ,  remarks,date_) SELECT [cus_id],t_cus_id, [in], sum(out) AS Amount, 'رصيد إفتتاحي' AS remarks, strftime('%d-%m-%Y',date(strftime('%Y-%m-%d',@opening_date))) as date_  FROM transactions  WHERE curr_id=0 and date(strftime('%Y-%m-%d',substr(date_,7,4)||'-' ||substr(date_,4,2)||'-'||substr(date_,1,2) ))<=@closing_date  GROUP BY [cus_id],t_cus_id, [in]";

                    cmd.ExecuteNonQuery();
                    // Runs after the insert. The new rows are dated after closing_date, so this
                    // delete does not remove them.
                    cmd.CommandText = "Delete FROM transactions  WHERE curr_id=0 and date(strftime('%Y-%m-%d',substr(date_,7,4)||'-' ||substr(date_,4,2)||'-'||substr(date_,1,2) ))<=@closing_date";
                    cmd.ExecuteNonQuery();
                    transaction.Commit();

                    XtraMessageBox.Show("تم عملية إغلاق أرصدة الزبائن بنجــاح");

                }
                catch (Exception ex)
                {

                    XtraMessageBox.Show(ex.Message, "رســالة خطــأ", MessageBoxButtons.OK, MessageBoxIcon.Error);


                    // The inner catch covers a null transaction when Open itself failed, and a
                    // rollback that throws.
                    try { transaction.Rollback(); } catch { }
                }

            }
        }
     
        /// <summary>
        /// The back tile hands this control to Reports.BackFromUserControl.
        /// </summary>
        private void tileBarItem4_ItemClick(object sender, TileItemEventArgs e)
        {
            Reports.BackFromUserControl(this);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private IContainer components = null;
        private DevExpress.XtraBars.Navigation.TileBar tileBar;
        private DevExpress.XtraBars.Navigation.NavigationFrame navigationFrame;
        private DevExpress.XtraBars.Navigation.TileBarGroup tileBarGroupTables;
        private DevExpress.XtraBars.Navigation.TileBarItem restoreTileBarItem;
        private DevExpress.XtraBars.Navigation.TileBarItem backupTileBarItem;
        private DevExpress.XtraBars.Navigation.NavigationPage backupNavigationPage;
        private DevExpress.XtraBars.Navigation.NavigationPage restoreNavigationPage;
        private DevExpress.XtraEditors.LabelControl restoreLabelControl;
        private DevExpress.XtraBars.Navigation.TileBarItem tileBarItem2;
        private DevExpress.XtraWaitForm.ProgressPanel progressPanel1;
        private OpenFileDialog openFileDialog1;
        private DevExpress.XtraBars.Navigation.TileBarItem tileBarItem1;
        private NavigationPage navigationPage1;
        private NavigationPage navigationPage2;
        private Themes_UC themes_UC2;
        private TileBarItem tileBarItem3;
        private NavigationPage navigationPage_header;
        private header_UC header_UC1;
        private SaveFileDialog saveFileDialog1;
        private TileBarItem tileBarItem4;

        /// <summary>
        /// Disposes the designer component container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Items are added to tileBarGroupTables in the same order as the pages in
        /// navigationFrame.Pages. tileBar_SelectedItemChanged depends on that order to match tiles
        /// to pages.
        /// </summary>
        private void InitializeComponent()
        {
            TileItemElement tileItemElement1 = new TileItemElement();
            TileItemElement tileItemElement2 = new TileItemElement();
            TileItemElement tileItemElement3 = new TileItemElement();
            TileItemElement tileItemElement4 = new TileItemElement();
            TileItemElement tileItemElement5 = new TileItemElement();
            TileItemElement tileItemElement6 = new TileItemElement();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XtraSetting_UC));
            this.tileBar = new DevExpress.XtraBars.Navigation.TileBar();
            this.tileBarGroupTables = new DevExpress.XtraBars.Navigation.TileBarGroup();
            this.backupTileBarItem = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.restoreTileBarItem = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItem2 = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItem1 = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.tileBarItem3 = new DevExpress.XtraBars.Navigation.TileBarItem();
            this.navigationFrame = new DevExpress.XtraBars.Navigation.NavigationFrame();
            this.backupNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
            this.restoreNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.restoreLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.navigationPage1 = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.navigationPage2 = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.navigationPage_header = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.themes_UC2 = new Market_Customers.Themes_UC();
            this.header_UC1 = new Market_Customers.header_UC();
            this.tileBarItem4 = new DevExpress.XtraBars.Navigation.TileBarItem();
            ((System.ComponentModel.ISupportInitialize)(this.navigationFrame)).BeginInit();
            this.navigationFrame.SuspendLayout();
            this.backupNavigationPage.SuspendLayout();
            this.restoreNavigationPage.SuspendLayout();
            this.navigationPage2.SuspendLayout();
            this.navigationPage_header.SuspendLayout();
            this.SuspendLayout();
            // 
            // tileBar
            // 
            this.tileBar.AllowSelectedItem = true;
            this.tileBar.AppearanceGroupText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
            this.tileBar.AppearanceGroupText.Options.UseForeColor = true;
            this.tileBar.ContextButtonOptions.AnimationTime = 5;
            this.tileBar.ContextButtonOptions.AnimationType = DevExpress.Utils.ContextAnimationType.AnimateContent;
            this.tileBar.Cursor = System.Windows.Forms.Cursors.Default;
            this.tileBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.tileBar.DropDownButtonWidth = 30;
            this.tileBar.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            this.tileBar.Groups.Add(this.tileBarGroupTables);
            this.tileBar.HorizontalContentAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.tileBar.IndentBetweenGroups = 10;
            this.tileBar.IndentBetweenItems = 10;
            this.tileBar.ItemPadding = new System.Windows.Forms.Padding(8, 6, 12, 6);
            this.tileBar.ItemSize = 50;
            this.tileBar.Location = new System.Drawing.Point(0, 0);
            this.tileBar.LookAndFeel.SkinName = "Office 2007 Silver";
            this.tileBar.LookAndFeel.UseWindowsXPTheme = true;
            this.tileBar.Margin = new System.Windows.Forms.Padding(4, 2, 4, 5);
            this.tileBar.MaxId = 7;
            this.tileBar.MaximumSize = new System.Drawing.Size(0, 110);
            this.tileBar.MinimumSize = new System.Drawing.Size(100, 60);
            this.tileBar.Name = "tileBar";
            this.tileBar.Padding = new System.Windows.Forms.Padding(29, 5, 29, 5);
            this.tileBar.Position = 112;
            this.tileBar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tileBar.ScrollMode = DevExpress.XtraEditors.TileControlScrollMode.ScrollButtons;
            this.tileBar.SelectedItem = this.restoreTileBarItem;
            this.tileBar.SelectionBorderWidth = 2;
            this.tileBar.ShowGroupText = false;
            this.tileBar.Size = new System.Drawing.Size(800, 60);
            this.tileBar.TabIndex = 2;
            this.tileBar.Text = "tileBar";
            this.tileBar.WideTileWidth = 150;
            this.tileBar.SelectedItemChanged += new DevExpress.XtraEditors.TileItemClickEventHandler(this.tileBar_SelectedItemChanged);
            // 
            // tileBarGroupTables
            // 
            this.tileBarGroupTables.Items.Add(this.backupTileBarItem);
            this.tileBarGroupTables.Items.Add(this.restoreTileBarItem);
            this.tileBarGroupTables.Items.Add(this.tileBarItem2);
            this.tileBarGroupTables.Items.Add(this.tileBarItem1);
            this.tileBarGroupTables.Items.Add(this.tileBarItem3);
            this.tileBarGroupTables.Items.Add(this.tileBarItem4);
            this.tileBarGroupTables.Name = "tileBarGroupTables";
            this.tileBarGroupTables.Text = "TABLES";
            // 
            // backupTileBarItem
            // 
            this.backupTileBarItem.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement1.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopRight;
            tileItemElement1.Text = "نسخة احتياطية/جوجل درايف";
            tileItemElement1.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            this.backupTileBarItem.Elements.Add(tileItemElement1);
            this.backupTileBarItem.Id = 2;
            this.backupTileBarItem.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.backupTileBarItem.Name = "backupTileBarItem";
            this.backupTileBarItem.ItemClick += new DevExpress.XtraEditors.TileItemClickEventHandler(this.backupTileBarItem_ItemClick);
            // 
            // restoreTileBarItem
            // 
            this.restoreTileBarItem.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement2.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.BottomLeft;
            tileItemElement2.Text = "إسترجاع قاعدة البيانات";
            tileItemElement2.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            this.restoreTileBarItem.Elements.Add(tileItemElement2);
            this.restoreTileBarItem.Name = "restoreTileBarItem";
            this.restoreTileBarItem.ItemClick += new DevExpress.XtraEditors.TileItemClickEventHandler(this.restoreTileBarItem_ItemClick);
            // 
            // tileBarItem2
            // 
            this.tileBarItem2.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement3.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.BottomLeft;
            tileItemElement3.Text = "إغلاق أرصدة الحسابات";
            tileItemElement3.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            this.tileBarItem2.Elements.Add(tileItemElement3);
            this.tileBarItem2.Id = 2;
            this.tileBarItem2.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItem2.Name = "tileBarItem2";
            this.tileBarItem2.ItemClick += new DevExpress.XtraEditors.TileItemClickEventHandler(this.tileBarItem2_ItemClick);
            // 
            // tileBarItem1
            // 
            this.tileBarItem1.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement4.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.BottomLeft;
            tileItemElement4.Text = "الثيمات";
            tileItemElement4.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            this.tileBarItem1.Elements.Add(tileItemElement4);
            this.tileBarItem1.Id = 3;
            this.tileBarItem1.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItem1.Name = "tileBarItem1";
            // 
            // tileBarItem3
            // 
            this.tileBarItem3.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement5.Text = "البيانات الشخصية";
            tileItemElement5.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            this.tileBarItem3.Elements.Add(tileItemElement5);
            this.tileBarItem3.Id = 5;
            this.tileBarItem3.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Wide;
            this.tileBarItem3.Name = "tileBarItem3";
            // 
            // navigationFrame
            // 
            this.navigationFrame.Controls.Add(this.backupNavigationPage);
            this.navigationFrame.Controls.Add(this.restoreNavigationPage);
            this.navigationFrame.Controls.Add(this.navigationPage1);
            this.navigationFrame.Controls.Add(this.navigationPage2);
            this.navigationFrame.Controls.Add(this.navigationPage_header);
            this.navigationFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigationFrame.Location = new System.Drawing.Point(0, 60);
            this.navigationFrame.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.navigationFrame.Name = "navigationFrame";
            this.navigationFrame.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.backupNavigationPage,
            this.restoreNavigationPage,
            this.navigationPage1,
            this.navigationPage2,
            this.navigationPage_header});
            this.navigationFrame.SelectedPage = this.backupNavigationPage;
            this.navigationFrame.Size = new System.Drawing.Size(800, 640);
            this.navigationFrame.TabIndex = 0;
            this.navigationFrame.Text = "navigationFrame";
            this.navigationFrame.TransitionType = DevExpress.Utils.Animation.Transitions.Fade;
            // 
            // backupNavigationPage
            // 
            this.backupNavigationPage.Caption = "backupNavigationPage";
            this.backupNavigationPage.Controls.Add(this.progressPanel1);
            this.backupNavigationPage.Name = "backupNavigationPage";
            this.backupNavigationPage.Size = new System.Drawing.Size(800, 640);
            // 
            // progressPanel1
            // 
            this.progressPanel1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanel1.Appearance.Options.UseBackColor = true;
            this.progressPanel1.Location = new System.Drawing.Point(303, 64);
            this.progressPanel1.Name = "progressPanel1";
            this.progressPanel1.Size = new System.Drawing.Size(246, 66);
            this.progressPanel1.TabIndex = 3;
            this.progressPanel1.Text = "progressPanel1";
            this.progressPanel1.Visible = false;
            // 
            // restoreNavigationPage
            // 
            this.restoreNavigationPage.Caption = "restoreNavigationPage";
            this.restoreNavigationPage.Controls.Add(this.restoreLabelControl);
            this.restoreNavigationPage.Name = "restoreNavigationPage";
            this.restoreNavigationPage.Size = new System.Drawing.Size(800, 640);
            // 
            // restoreLabelControl
            // 
            this.restoreLabelControl.Appearance.Font = new System.Drawing.Font("Tahoma", 25.25F);
            this.restoreLabelControl.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.restoreLabelControl.Appearance.Options.UseFont = true;
            this.restoreLabelControl.Appearance.Options.UseForeColor = true;
            this.restoreLabelControl.Appearance.Options.UseTextOptions = true;
            this.restoreLabelControl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.restoreLabelControl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.restoreLabelControl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.restoreLabelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.restoreLabelControl.Location = new System.Drawing.Point(0, 0);
            this.restoreLabelControl.Name = "restoreLabelControl";
            this.restoreLabelControl.Size = new System.Drawing.Size(800, 640);
            this.restoreLabelControl.TabIndex = 2;
            // 
            // navigationPage1
            // 
            this.navigationPage1.Caption = "navigationPage1";
            this.navigationPage1.Name = "navigationPage1";
            this.navigationPage1.Size = new System.Drawing.Size(800, 640);
            // 
            // navigationPage2
            // 
            this.navigationPage2.Caption = "navigationPage2";
            this.navigationPage2.Controls.Add(this.themes_UC2);
            this.navigationPage2.Name = "navigationPage2";
            this.navigationPage2.Size = new System.Drawing.Size(800, 640);
            // 
            // navigationPage_header
            // 
            this.navigationPage_header.Caption = "navigationPage_header";
            this.navigationPage_header.Controls.Add(this.header_UC1);
            this.navigationPage_header.Name = "navigationPage_header";
            this.navigationPage_header.Size = new System.Drawing.Size(800, 640);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // themes_UC2
            // 
            this.themes_UC2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.themes_UC2.Location = new System.Drawing.Point(0, 0);
            this.themes_UC2.Name = "themes_UC2";
            this.themes_UC2.Size = new System.Drawing.Size(800, 640);
            this.themes_UC2.TabIndex = 0;
            // 
            // header_UC1
            // 
            this.header_UC1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.header_UC1.Location = new System.Drawing.Point(0, 0);
            this.header_UC1.Name = "header_UC1";
            this.header_UC1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.header_UC1.Size = new System.Drawing.Size(800, 640);
            this.header_UC1.TabIndex = 0;
            // 
            // tileBarItem4
            // 
            this.tileBarItem4.DropDownOptions.BeakColor = System.Drawing.Color.Empty;
            tileItemElement6.AnchorIndent = 1;
            tileItemElement6.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            tileItemElement6.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            tileItemElement6.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.TileControlImageToTextAlignment.Left;
            tileItemElement6.ImageOptions.ImageToTextIndent = 0;
            tileItemElement6.MaxWidth = 32;
            tileItemElement6.Text = "";
            tileItemElement6.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.Manual;
            this.tileBarItem4.Elements.Add(tileItemElement6);
            this.tileBarItem4.Id = 6;
            this.tileBarItem4.ItemSize = DevExpress.XtraBars.Navigation.TileBarItemSize.Small;
            this.tileBarItem4.Name = "tileBarItem4";
            this.tileBarItem4.Tag = "back";
            this.tileBarItem4.ItemClick += new DevExpress.XtraEditors.TileItemClickEventHandler(this.tileBarItem4_ItemClick);
            // 
            // XtraSetting_UC
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.navigationFrame);
            this.Controls.Add(this.tileBar);
            this.Name = "XtraSetting_UC";
            this.Size = new System.Drawing.Size(800, 700);
            ((System.ComponentModel.ISupportInitialize)(this.navigationFrame)).EndInit();
            this.navigationFrame.ResumeLayout(false);
            this.backupNavigationPage.ResumeLayout(false);
            this.restoreNavigationPage.ResumeLayout(false);
            this.navigationPage2.ResumeLayout(false);
            this.navigationPage_header.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
