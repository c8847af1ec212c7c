/*
 * Shows the online sync status of the current account in a read-only rich text box, with a grid of
 * users and buttons to refresh, list users and add a user. On load it may create sync triggers
 * once, when the stored last request id is still "0" and the share-connection check passes. It
 * then starts a timer whose first tick forces a socket refresh. SetUserStatus builds the status
 * text from saved prefs and passes it to SetMessage2, which replaces the text and recolors it
 * through set_text_color. ShowUsers turns the static TableData rows into a grid on the UI thread,
 * and updates from other threads go through BeginInvoke.
 */
using Google;
using DevExpress.XtraSplashScreen;
using Market_Customers.app_code.sync.YourApp.Online;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Market_Customers.app_code.sync
{
    public class OnlineStatusForm : UserControl
    {
        private fun f;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Handle of the busy overlay now on screen, or null when none is shown; ShowBusy checks it
        /// so it never stacks a second overlay, and HideBusy clears it after closing.
        /// </summary>
        private DevExpress.XtraSplashScreen.IOverlaySplashScreenHandle _overlay;
        private Panel panel1;
        private RichTextBox infoName;
        private FlowLayoutPanel flowLayoutPanel1;
        private DataGridView grid;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton btnRefreshOnline;
        private DevExpress.XtraEditors.SimpleButton btnOnlineUsers;
        private DevExpress.XtraEditors.SimpleButton btnOnlineAdd;
        private const int InfoWidth = 500;
        private const int InfoMargin = 10;
        FlowLayoutPanel pnlInfoScroll;
        private Panel pnlTop;
        private Panel pnlTop2;
        private MenuStrip menu;

        public OnlineStatusForm()
        {
            // Controls and timer1 must exist before Load runs or any BeginInvoke caller touches
            // infoName or grid.
            InitializeComponent();
            // make sure we clean up if the control is destroyed
            this.Disposed += (s, e) => HideBusy();
        }

        private void btn_refresh_click(object sender, EventArgs e)
        {
            // The task is not awaited, so the click returns at once; force_ stays false here,
            // while the timer tick passes true.
            refresh_socket();
        }

        private void btn_fetch_users(object sender, EventArgs e)
        {
            // Acts only while firestore_db2 holds a socket; otherwise the click does nothing, and
            // the fetch is started without awaiting it.
            if (firestore_db2.mSocket != null)
            {
                firestore_db2.FetchUsersAsync();
            }
        }

        private void btn_add_user(object sender, EventArgs e)
        {
            // Static flag shared by every instance of this control; while it is set, adding a user
            // is refused.
            if (IsSyncRunning) return;

            if (firestore_db2.mSocket != null)
            {
                ShowEmailInputDialog();
            }
        }

        /// <summary>
        /// Shared user table: row 0 supplies column headers and later rows are data, in the shape
        /// ParseJsonToTableData returns.
        /// </summary>
        public static List<List<string>> TableData = new List<List<string>>();
        public static bool IsSyncRunning = false;

        /// <summary>
        /// Because the handler is async void, the catch below is the only thing that sees failures;
        /// if trigger creation throws, timer1.Start is skipped and no forced refresh happens.
        /// </summary>
        private async void OnlineStatusForm_Load(object sender, EventArgs e)
        {
            try
            {
                //set triggers for firebase sync first initialization.
                //for insert - delete - update
                if (SecretStore.LoadPrefs("online_last_request_id", "0", true) == "0")
                {
                    if(fun.check_online_share_conn())
                    {
                        // Trigger creation runs on a pool thread; ConfigureAwait(true) resumes on
                        // the UI thread, so SetUserStatus and timer1.Start run there.
                        await Task.Run(() => XtraMain.get_sqlite().CreateSyncTriggers()).ConfigureAwait(true);
                        // With refresh_flag false this also hides the overlay and decides whether
                        // the users button is shown.
                        SetUserStatus(false);
                    }
                }
                
                // timer1 is created disabled, so nothing ticks until this point; its single tick
                // runs the forced refresh.
                timer1.Start();
            }
            catch (Exception ex)
            {
            }
        }

        public async Task refresh_socket(bool force_ = false)
        {
            // When offline, firestore is not started; the shown text contains "Error", which
            // set_text_color paints red.
            if (!InternetConnection.check_internet())
            {
                BeginInvoke(new Action(() => {
                    infoName.Text = "Error: Internet Connection";
                    set_text_color();
                }));
                return;
            }

            // The first argument is the inverse of force_: the refresh button sends (true, …,
            // false) and the timer sends (false, …, true).
            XtraMain.start_firestore(!force_, this, force_, false, "sender_refresh", false);
        }

        //============================================================

        public void attached_form(OnlineStatusForm form_)
        {
            // Reassigns only when a form is already attached; when the reference is null, nothing
            // is set. Both firestore_db2 and its fire_db end up holding the same form.
            if (firestore_db2.activity_online_status != null)
            {
                firestore_db2.activity_online_status = form_;
                firestore_db2.fire_db.activity_online_status = form_;
            }
        }

        //============================================================.
        public void set_message(string msg_)
        {
            try
            {
                // Appends after a "***" separator instead of replacing the text. If the control
                // has no handle yet, BeginInvoke throws, the catch swallows it and the message is
                // lost.
                BeginInvoke(new Action(() =>
                {
                    infoName.Text += "\n***\n" + msg_;
                }));
            }
            catch (Exception ex)
            { }
        }

        //============================================================

        private void BuildUi()
        {
            this.Text = "Online Status";
        }

        public void SetProgress(bool visible)
        {
            // Anchors the overlay on panel1, the info area, and not on the whole control.
            if (visible) ShowBusy(panel1);
            else HideBusy();
        }

        // --- Small helper: choose nearest visible ancestor to avoid 0-size/hidden targets
        private static Control FindVisibleAncestor(Control c)
        {
            while (c != null && !c.Visible) c = c.Parent;
            return c;
        }

        private void ShowBusy(Control owner)
        {
            try
            {
                // At most one overlay at a time; a repeated call while one is shown does nothing.
                if (_overlay != null) return;

                // Anchor to a visible control; fall back to this control itself.
                var target = owner ?? this;
                // Called before the target has a handle or while it is hidden, this shows nothing
                // and nothing retries later.
                if (!target.IsHandleCreated || !target.Visible) return;

                _overlay = SplashScreenManager.ShowOverlayForm(target);
            }
            catch (Exception ex)
            {
                // Last-resort: never throw in this routine.
            }
        }

        private void HideBusy()
        {
            try
            {
                if (_overlay != null)
                {
                    SplashScreenManager.CloseOverlayForm(_overlay);
                    // Cleared so the next ShowBusy can show a fresh overlay.
                    _overlay = null;
                }
            }
            catch (Exception ex)
            {
                // ignore close issues if already disposed
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Closing the overlay when the control is hidden keeps it from staying over content
            // the user can no longer see.
            if (!this.Visible) HideBusy();
        }

        //============================================================
        public void showBtnUsers()
        {
            // Marshalled to the UI thread so SetUserStatus can call it from any thread.
            this.BeginInvoke((Action)(() =>
            {
                btnOnlineUsers.Visible = is_parent_user();
            }));
        }

        //============================================================
        public static bool is_parent_user()
        {
            var user_name_sub = SecretStore.LoadPrefs("online_users_un", "", true);
            var user_name_sub_p = SecretStore.LoadPrefs("online_users_p_un", "", true);
            // Parent only when both prefs are non-empty and equal, e.g. "u1"/"u1" gives true,
            // while "u1"/"" or "u2"/"u1" give false.
            if (string.IsNullOrEmpty(user_name_sub) || string.IsNullOrEmpty(user_name_sub_p)) return false;
            if(user_name_sub == user_name_sub_p) return true;
            return false;
        }

        private void SetupActionBar()
        {
            // Non-parent users leave menu null and get no settings menu.
            if (!is_parent_user()) return;
            // === الشريط ===
            menu = new MenuStrip();

            // زر إعدادات
            var settingsDropWin = new ToolStripMenuItem("إعدادات");
            settingsDropWin.Margin = new Padding(10);
            settingsDropWin.AutoSize = true;

            var btnUsers = new ToolStripMenuItem("المستخدمين");
            btnUsers.Name = "online_users";
            btnUsers.Click += async (_, __) =>
            {
                // Unlike btn_fetch_users, this checks for an attached status form instead of a
                // socket.
                if(firestore_db2.activity_online_status != null)
                {
                    firestore_db2.FetchUsersAsync();
                }
            };
            btnUsers.Visible = is_parent_user();
            settingsDropWin.DropDownItems.Add(btnUsers);

            // اضافة الزر الى الشريط وضبط الموضع
            menu.Items.Add(settingsDropWin);
            menu.BringToFront();
        }

        public void SetUserStatus(bool refresh_flag = false)
        {
            try
            {
                // Share type "2" hands off to SetUserStatusV1 and skips all the text building
                // below.
                if (SecretStore.LoadPrefs("online_share_type", "0", true) == "2")
                {
                    SetUserStatusV1(); //V1
                    return;
                }
                var user_name = SecretStore.LoadPrefs("online_users_un", "", true);
                // A sub-user is shown as "own->parent", e.g. "u2->u1"; the parent is shown by name
                // alone.
                var user = user_name == SecretStore.LoadPrefs("online_users_p_un", "", true) ?
                    user_name :
                    (user_name + "->" + SecretStore.LoadPrefs("online_users_p_un", "", true));
                // Labelled Server when the online_server pref is true or the user is the parent;
                // otherwise Client.
                var server = (SecretStore.LoadPrefs("online_server", false, true) ||
                    user_name == SecretStore.LoadPrefs("online_users_p_un", "", true)) ? "Server" : "Client";
                string txt1 = "\n" + Res("sync_user") +  ": " + user + "\n" +
                              Res("sync_dev_id") + ": " + SecretStore.LoadPrefs("online_dev_id", "", true) +
                              "\n[" + server + "]\n" +Res("sync_end_date") + ": " +
                              TimestampToDate(SecretStore.LoadPrefs("online_users_ts", "", true)).Replace("00:00:00", "");

                string txt2 = "\n" + SecretStore.LoadPrefs("online_data_cnt", "", true) + "\n" +
                              Res("sync_date") + ": " +
                              TimestampToDate_time(SecretStore.LoadPrefs("online_data_last_time", "", true)) + "\n";

                var txt3 = TimestampToDate_time(SecretStore.LoadPrefs("online_last_time", "", true)) + "\n";

                bool txt23_flag = TimestampToDate_time(SecretStore.LoadPrefs("online_data_last_time", "", true)) == txt3.Replace("\n", "");


                // Joins the account block, the data block with its count and data time, and a
                // last-sync line built from online_last_time.
                string prefix = txt1 + txt2 + (
                    txt23_flag ?
                    Res("sync_to") + ": " + TimestampToDate_time(SecretStore.LoadPrefs("online_last_time", "", true)) + "\n" :
                    Res("sync_to") + ": " + TimestampToDate_time(SecretStore.LoadPrefs("online_last_time", "", true)) + "\n"
                );//real last time we synced

                // A refresh call (flag true) only replaces the text; the overlay and users button
                // are left as they are.
                if(!refresh_flag)
                {
                    SetProgress(false);

                    //decide to show users
                    showBtnUsers();
                }
                // SetMessage2 replaces the whole text, so lines appended earlier by set_message or
                // SetMessage are dropped.
                SetMessage2(prefix);
            }
            catch (Exception ex)
            { }
        }

        private void SetUserStatusV1()
        {
        }

        public void SetMessage(string msg)
        {
            try
            {
                // Same behavior as set_message: appends after a "***" separator and swallows
                // BeginInvoke failures.
                BeginInvoke(new Action(() =>
                {
                    infoName.Text += "\n***\n" + msg;
                }));
            }
            catch (Exception ex)
            { }
        }

        public void SetMessage2(string msg)
        {
            try
            {
                BeginInvoke(new Action(() =>
                {
                    // Null becomes empty text; coloring runs in the same UI callback because it
                    // depends on indexes in the new text.
                    infoName.Text = msg ?? "";
                    set_text_color();

                }));
            }
            catch (Exception ex)
            { }
        }
        //============================================================
        public void set_text_color()
        {
            // Compares the raw pref strings, not parsed times: blue when the data time equals the
            // last sync time, red otherwise.
            bool data_time_equal_last_time = SecretStore.LoadPrefs("online_data_last_time", "", true).Equals(SecretStore.LoadPrefs("online_last_time", "", true));

            var index_ = infoName.Text.IndexOf(Res("sync_date"));
            // Requires index above 0; SetUserStatus text starts with "\n", so its label never sits
            // at 0. Text from the label to the end is colored, and Select(0, 0) then drops the
            // selection so nothing stays highlighted.
            if (index_ > 0)
            {
                infoName.Select(index_, infoName.Text.Length);
                infoName.SelectionColor = data_time_equal_last_time ? Color.Blue : Color.Red;
                infoName.Select(0, 0);
            }
            index_ = infoName.Text.IndexOf("Error");
            // Runs after the date coloring, so from the first "Error" onward red overrides blue.
            if (index_ >= 0)
            {
                infoName.Select(index_, infoName.Text.Length);
                infoName.SelectionColor = Color.Red;
                infoName.Select(0, 0);
            }
        }

        /// <summary>
        /// Converts a timestamp to the local date (yyyy-MM-dd)
        /// </summary>
        /// <param name="ts"></param>
        /// <returns></returns>
        public string TimestampToDate(string ts)
        {
            // An empty or unparseable value (a pref not saved yet) shows as empty text, so the
            // rest of the status text still shows.
            if (!DateTime.TryParse(ts, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out var utc)) return "";
            // A null provider uses the current culture. The value goes to UTC, then to local time;
            // e.g. a UTC midnight stamp in a UTC+3 zone shows the same day, at 03:00 local.
            return utc.ToLocalTime().ToString("yyyy-MM-dd");
        }

        public string TimestampToDate_time(string ts)
        {
            // Same parsing as TimestampToDate, but keeps the time of day down to seconds.
            if (!DateTime.TryParse(ts, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out var utc)) return "";
            return utc.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        }

        //============================================================

        public  void ShowUsers()
        {
            if (grid.InvokeRequired)
            {
                // Re-enters on the grid's thread so the DataTable and DataSource are only touched
                // on the UI thread.
                grid.BeginInvoke(new Action(() => ShowUsers()));
                return;
            }

            // With no rows at all the grid keeps whatever it showed before.
            if (TableData == null || TableData.Count == 0)
                return;

            // number of columns
            int colCount = TableData[0].Count;

            DataTable dtNew = new DataTable();

            // create columns from row 0
            var headerRow = TableData[0];
            for (int i = 0; i < colCount; i++)
            {
                // ParseJsonToTableData leaves row 0 as empty strings, so its columns become Col1,
                // Col2 and so on; e.g. two keys give "Col1" and "Col2".
                string columnName = headerRow[i];

                // Ensure no null or empty column names (ColumnName must be unique & non-null)
                if (string.IsNullOrWhiteSpace(columnName))
                    columnName = "Col" + (i + 1);

                // A duplicate gets its index as suffix, e.g. a second "name" at index 2 becomes
                // "name_2"; the new name is not checked again.
                if (dtNew.Columns.Contains(columnName))
                    columnName = columnName + "_" + i; // avoid duplicates

                // A lone column always gets this fixed header, whatever row 0 holds.
                if (colCount == 1)
                    columnName = "المستخدمين";

                dtNew.Columns.Add(columnName);
            }

            // fill rows from row 1 → end
            for (int r = 1; r < TableData.Count; r++)
            {
                // Take(colCount) trims rows longer than the header row.
                dtNew.Rows.Add(TableData[r].Take(colCount).ToArray());
            }

            grid.DataSource = dtNew;
            grid.Visible = true;

            //decide show add button
            bool is_add_available = is_parent_user() && dtNew.Rows.Count < int.Parse(SecretStore.LoadPrefs("online_users_max_dev", "0", true));
            this.btnOnlineAdd.Visible = is_add_available;
        }

        private void ShowEmailInputDialog()
        {
            // The using blocks dispose the dialog and its controls once ShowDialog returns.
            using (Form dlg = new Form())
            using (TextBox txt = new TextBox())
            using (Button okBtn = new Button())
            using (Button cancelBtn = new Button())
            using (TableLayoutPanel panel = new TableLayoutPanel())
            {
                dlg.Text = "Enter Email";
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.MinimizeBox = false;
                dlg.MaximizeBox = false;
                dlg.ClientSize = new Size(420, 140);
                dlg.ShowInTaskbar = false;

                // --- panel ---
                panel.Dock = DockStyle.Fill;
                panel.ColumnCount = 2;
                panel.RowCount = 2;

                // 70% / 30% columns
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70));
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30));

                // 60% / 40% rows
                panel.RowStyles.Add(new RowStyle(SizeType.Percent, 60));
                panel.RowStyles.Add(new RowStyle(SizeType.Percent, 40));

                // --- text box ---
                txt.Dock = DockStyle.Fill;

                // --- buttons ---
                okBtn.Text = "OK";
                okBtn.Dock = DockStyle.Fill;

                cancelBtn.Text = "Cancel";
                cancelBtn.Dock = DockStyle.Fill;

                // --- add controls to panel ---
                panel.Controls.Add(txt, 0, 0);
                // The text box fills row 0 across both columns; OK and Cancel share row 1 with a
                // 70/30 split.
                panel.SetColumnSpan(txt, 2); // text box spans full width
                panel.Controls.Add(okBtn, 0, 1);
                panel.Controls.Add(cancelBtn, 1, 1);

                // --- add panel to form ---
                dlg.Controls.Add(panel);

                okBtn.Click += (_, __) =>
                {
                    string email = txt.Text.Trim();

                    if (IsValidEmail(email))
                    {
                        // The add runs without being awaited, so the dialog closes at once,
                        // whatever the outcome of the add.
                        firestore_db2.AddUserAsync(email);
                        dlg.DialogResult = DialogResult.OK;
                        dlg.Close();
                    }
                    else
                    {
                        // Bad email: notify the user and keep the dialog open
                        txt.Focus();
                        txt.SelectAll();
                        MessageBox.Show(
                            "Invalid email format",
                            "Validation",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning
                        );
                    }
                };

                cancelBtn.Click += (_, __) =>
                {
                    dlg.DialogResult = DialogResult.Cancel;
                    dlg.Close();
                };

                // Modal with this control as owner, so CenterParent centers the dialog over it.
                dlg.ShowDialog(this);
            }
        }


        private static bool IsValidEmail(string email)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(email))
                    return false;

                // Valid means the MailAddress constructor accepts the text; its exception is
                // caught below and turned into false.
                var addr = new System.Net.Mail.MailAddress(email);
                return true;
            }
            catch
            {
                return false;
            }
        }

        //=============================================================================
        /// <summary>
        /// Convert JArray → List<List<string>>; values follow the keys of the first JObject, header row left empty
        /// </summary>
        public static List<List<string>> ParseJsonToTableData(JArray jsonArray)
        {
            var result = new List<List<string>>();
            // The keys are held apart from result, whose row 0 is only a row of empty strings of
            // the same length.
            var keysRow = new List<List<string>>();

            // keys come from the first row
            if (jsonArray.Count > 0 && jsonArray[0] is JObject firstItem)
            {
                var keys = new List<string>();
                var dummy = new List<string>();
                foreach (var prop in firstItem.Properties())
                {
                    keys.Add(prop.Name);
                    dummy.Add("");
                }
                keysRow.Add(keys);
                result.Add(dummy);
            }

            // next rows are values
            for (int i = 0; i < jsonArray.Count; i++)
            {
                // Non-object items are skipped, and the loop starts at 0, so the first object is
                // also the first data row; e.g. [{a:1,b:2},{a:3}] gives
                // [["",""],["1","2"],["3",""]].
                if (jsonArray[i] is JObject obj)
                {
                    var rowValues = new List<string>();
                    foreach (var key in keysRow[0]) // always use keys of first object
                    {
                        // A key missing from a later object, or a JSON null, becomes "", so every
                        // row has one cell per first-object key.
                        rowValues.Add(obj.TryGetValue(key, out var val) ? (val?.ToString() ?? "") : "");
                    }
                    result.Add(rowValues);
                }
            }

            return result;
        }

        public static JArray ExtractKeys(JArray jsonArray, params string[] keysToKeep)
        {
            var result = new JArray();
            // A null keysToKeep yields an empty set, so every object maps to an empty object;
            // matching is ordinal and case-sensitive, and repeated keys collapse to one.
            var set = new HashSet<string>(keysToKeep ?? Array.Empty<string>(), StringComparer.Ordinal);

            foreach (var item in jsonArray)
            {
                // Items that are not objects are dropped, so the output has one entry per input
                // object.
                if (!(item is JObject obj)) continue;

                var keep = new JObject();
                foreach (var key in set)
                    if (obj.TryGetValue(key, out var val))
                        keep[key] = val;

                // An object with none of the keys still adds an empty object, keeping positions
                // aligned with the input objects.
                result.Add(keep);
            }

            return result; // keys not in set are dropped
        }

        private string Res(string key)
        {
            // Map resource keys to your literal text
            switch (key)
            {
                // set_text_color searches the text for the sync_date label, so these labels must
                // match what SetUserStatus writes.
                case "sync_user":
                    return "المستخدم";
                case "sync_dev_id":
                    return "رقم الجهاز";
                case "sync_end_date":
                    return "تاريخ إنتهاء الإشتراك";
                case "sync_date":
                    return "التاريخ";
                case "sync_to":
                    return "متزامن حتى";
                default:
                    return key; // fallback: return raw key
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Not awaited; stopping and disposing right after makes this tick run once per
            // control.
            refresh_socket(true);
            timer1.Stop();
            timer1.Dispose();
        }

        /// <summary>
        /// Lays out the info panel in table row 1, the button bar in row 2 and the grid in row 3.
        /// The users and add buttons and the grid start hidden until code shows them. The timer
        /// starts disabled, and Load is wired to OnlineStatusForm_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.btnRefreshOnline = new DevExpress.XtraEditors.SimpleButton();
            this.btnOnlineUsers = new DevExpress.XtraEditors.SimpleButton();
            this.btnOnlineAdd = new DevExpress.XtraEditors.SimpleButton();
            this.panel1 = new Panel();
            this.infoName = new RichTextBox();
            this.grid = new DataGridView();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.grid, 0, 3);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RightToLeft = RightToLeft.Yes;
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
            this.tableLayoutPanel1.Size = new Size(900, 600);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.BackColor = SystemColors.ButtonFace;
            this.flowLayoutPanel1.Controls.Add(this.btnRefreshOnline);
            this.flowLayoutPanel1.Controls.Add(this.btnOnlineUsers);
            this.flowLayoutPanel1.Controls.Add(this.btnOnlineAdd);
            this.flowLayoutPanel1.Dock = DockStyle.Top;
            this.flowLayoutPanel1.Location = new Point(8, 368);
            this.flowLayoutPanel1.Margin = new Padding(8);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(884, 44);
            this.flowLayoutPanel1.TabIndex = 18;
            // 
            // btnRefreshOnline
            // 
            this.btnRefreshOnline.Location = new Point(784, 8);
            this.btnRefreshOnline.Margin = new Padding(8);
            this.btnRefreshOnline.Name = "btnRefreshOnline";
            this.btnRefreshOnline.Size = new Size(92, 30);
            this.btnRefreshOnline.TabIndex = 3;
            this.btnRefreshOnline.Text = "تحديث";
            this.btnRefreshOnline.Click += new EventHandler(this.btn_refresh_click);
            // 
            // btnOnlineUsers
            // 
            this.btnOnlineUsers.Location = new Point(633, 8);
            this.btnOnlineUsers.Margin = new Padding(8);
            this.btnOnlineUsers.Name = "btnOnlineUsers";
            this.btnOnlineUsers.Size = new Size(135, 30);
            this.btnOnlineUsers.TabIndex = 4;
            this.btnOnlineUsers.Text = "المستخدمين";
            this.btnOnlineUsers.Visible = false;
            this.btnOnlineUsers.Click += new EventHandler(this.btn_fetch_users);
            // 
            // btnOnlineAdd
            // 
            this.btnOnlineAdd.Location = new Point(462, 8);
            this.btnOnlineAdd.Margin = new Padding(8);
            this.btnOnlineAdd.Name = "btnOnlineAdd";
            this.btnOnlineAdd.Size = new Size(155, 30);
            this.btnOnlineAdd.TabIndex = 5;
            this.btnOnlineAdd.Text = "إضافة مستخدم";
            this.btnOnlineAdd.Visible = false;
            this.btnOnlineAdd.Click += new EventHandler(this.btn_add_user);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = SystemColors.Control;
            this.panel1.Controls.Add(this.infoName);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 63);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(894, 294);
            this.panel1.TabIndex = 14;
            // 
            // infoName
            // 
            this.infoName.AutoSize = true;
            this.infoName.BorderStyle = BorderStyle.None;
            this.infoName.Dock = DockStyle.Top;
            this.infoName.Font = new Font("Tahoma", 10F);
            this.infoName.Location = new Point(0, 0);
            this.infoName.Name = "infoName";
            this.infoName.ReadOnly = true;
            this.infoName.Size = new Size(894, 294);
            this.infoName.TabIndex = 0;
            this.infoName.Text = "";
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Dock = DockStyle.Fill;
            this.grid.Location = new Point(3, 423);
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.Size = new Size(894, 174);
            this.grid.TabIndex = 15;
            this.grid.Visible = false;
            // 
            // timer1
            // 
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            this.timer1.Enabled = false;
            // 
            // OnlineStatusForm
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "OnlineStatusForm";
            this.Size = new Size(900, 600);
            this.Load += new EventHandler(this.OnlineStatusForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }
    }

}
