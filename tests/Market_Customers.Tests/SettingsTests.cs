/*
 * Covers three settings actions: closing customer balances at a date, refusing a restore while
 * online sharing is on, and backing the database up to Google Drive. Balance reads the stored
 * cus_curr balance for a customer and currency, treating null as 0, so the closing test can
 * compare balances before and after. The Drive test reaches the internal Google_drive class by
 * reflection. Through drive_base_uri it points that class first at a local server that accepts
 * uploads, then at one that refuses them.
 */
using Market_Customers.app_code.sync;
using Market_Customers.Modules2.marketEntities3DataModel;
using Market_Customers.Properties;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace Market_Customers.Tests
{
    public class SettingsTests
    {
        static double Balance(long customer, long currency)
        {
            using (var context = new marketEntities3())
                return context.cus_curr.Single(x => x.ID == customer && x.curr_id == currency).balance ?? 0;
        }

        [Fact]
        public void Closing_the_balances_turns_old_rows_into_opening_rows_and_keeps_every_balance()
        {
            TestDb.Prepare();
            long a = Ledger.Customer("closing A"), b = Ledger.Customer("closing B");
            // Local rows before the closing date: 100 and 20 in, 30 out (in -1), and 40 sent to B.
            // The dollar 9 is in the same year, and the local 5 falls after the date.
            Ledger.Transaction(a, "1", "100", date: "10-03-2023");
            Ledger.Transaction(a, "1", "20", date: "11-04-2023");
            Ledger.Transaction(a, "-1", "30", date: "12-05-2023");
            Ledger.Transaction(a, "1", "40", target: b, date: "13-06-2023");
            Ledger.Transaction(a, "1", "9", currency: 1, date: "14-06-2023");
            Ledger.Transaction(a, "1", "5", date: "02-02-2024");
            // Balances are taken before closing; the closing must leave every one of them as it
            // was.
            double localA = Balance(a, 0), localB = Balance(b, 0), dollarA = Balance(a, 1);

            // The closing date and the day after it are passed in year-month-day form.
            // Answer("OK") acknowledges the success message.
            var messages = Dialogs.Answer("OK", () => new XtraSetting_UC().Execute_customer_close_bal(Settings.Default.marketConnectionString4, "2023-12-31", "2024-01-01"));

            // Each message is split on '|', and the first part that is not OK is taken as the
            // message text.
            Assert.Equal(new[] { "تم عملية إغلاق أرصدة الزبائن بنجــاح" }, messages.Select(m => m.Split('|').First(t => t != "OK")));
            Assert.Equal(localA, Balance(a, 0));
            Assert.Equal(localB, Balance(b, 0));
            Assert.Equal(dollarA, Balance(a, 1));
            using (var context = new marketEntities3())
            {
                var local = context.transactions.Where(t => (t.cus_id == a || t.cus_id == b) && t.curr_id == 0).ToList();
                // Closed local rows collapse by kind. A's 100 and 20 become one row of 120, the 30
                // stays a single in-(-1) row, and the transfer of 40 keeps B as its target. All
                // three are dated the day after the closing date.
                Assert.Equal(new[] { "-1:30:", "1:120:", "1:40:" + b }.OrderBy(x => x),
                    local.Where(t => t.date_ == "01-01-2024").Select(t => t.@in + ":" + t.@out + ":" + t.t_cus_id).OrderBy(x => x));
                // The row after the closing date is neither merged nor moved.
                Assert.Single(local, t => t.date_ == "02-02-2024");
                // The dollar row is not rewritten and keeps its own date.
                Assert.Equal("14-06-2023", context.transactions.Single(t => t.cus_id == a && t.curr_id == 1).date_);
            }
        }

        [Fact]
        public void Restore_is_refused_while_the_online_share_is_on()
        {
            TestDb.Prepare();
            // A set online_user and a true online_server mark sharing as on. The finally turns
            // both off so later tests can restore.
            SecretStore.SavePrefs("online_user", "owner@mail.example", true);
            SecretStore.SavePrefs("online_server", true, true);
            try
            {
                MethodInfo restore = typeof(XtraSetting_UC).GetMethod("restoreTileBarItem_ItemClick", BindingFlags.NonPublic | BindingFlags.Instance);
                var messages = Dialogs.Answer("OK", () => restore.Invoke(new XtraSetting_UC(), new object[] { null, null }));
                // Exactly one dialog is expected, and its text contains Not Allowed.
                Assert.Contains("Not Allowed", Assert.Single(messages));
            }
            finally
            {
                SecretStore.SavePrefs("online_user", "", true);
                SecretStore.SavePrefs("online_server", false, true);
            }
        }

        [Fact]
        public async Task Drive_backup_uploads_lists_and_downloads_through_the_stand_in()
        {
            TestDb.Prepare();
            // The sign-in stand-in: the OAuth client and the account a sign-in leaves behind
            // (stubs/google-drive/start writes the token).
            SecretStore.SavePrefs("client_secret", "{\"installed\":{\"client_id\":\"stand-in.apps.example\",\"client_secret\":\"stand-in\"}}", true);
            SecretStore.SavePrefs("PREF_ACCOUNT_NAME", "user@drive.example", true);
            // Every Drive API call the class makes goes to this base uri, a local server on port
            // 8085.
            Settings.Default.drive_base_uri = "http://127.0.0.1:8085/drive/v3/";
            string backup = Path.Combine(TestDb.Folder, "C:\\dbm\\market_bk2.db");
            File.Copy(TestDb.DbFile, backup, true);

            Type driveType = typeof(XtraMain).Assembly.GetType("Market_Customers.Google_drive");
            // CreateInstance with true also accepts a non-public constructor.
            object drive = Activator.CreateInstance(driveType, true);
            string Upload() => (string)driveType.GetMethod("upload_dbAsync").Invoke(drive, new object[] { backup });
            async Task<IList> List()
            {
                // get_files returns a Task whose result type is not referenced here, so its Result
                // is read by reflection after awaiting.
                var listing = (Task)driveType.GetMethod("get_files").Invoke(drive, null);
                await listing;
                return (IList)listing.GetType().GetProperty("Result").GetValue(listing);
            }
            object Field(object file, string name) => file.GetType().GetField(name).GetValue(file);
            Assert.Equal("تم رفع الملف على جوجل درايف بنجاح", Upload());

            var files = await List();
            // Uploads are named PC-, then today's date as dd-MM-yyyy, then .db. Last picks the
            // newest entry when several runs share that name.
            object listed = files.Cast<object>().Last(f => (string)Field(f, "file_name") == "PC-" + DateTime.Now.ToString("dd-MM-yyyy") + ".db");
            // The listed size must equal fun.readableFileSize applied to the local file's length.
            Assert.Equal(fun.readableFileSize(new FileInfo(backup).Length), Field(listed, "file_size"));

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("Authorization", "Bearer stand-in-token");
                // Downloading the listed file id with alt=media must return exactly the bytes
                // uploaded.
                byte[] downloaded = await client.GetByteArrayAsync(Settings.Default.drive_base_uri + "files/" + Field(listed, "file_id") + "?alt=media");
                Assert.Equal(File.ReadAllBytes(backup), downloaded);

                // Past a page of 100 backups, the list still offers all of them.
                string folder = (string)driveType.GetMethod("create_folder", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(drive, new object[] { "دفتر الحسابات" });
                for (int i = 0; i < 100; i++)
                {
                    // A resumable upload: the POST answers with a Location header, and the bytes
                    // are then PUT there.
                    var start = await client.PostAsync("http://127.0.0.1:8085/upload/drive/v3/files?uploadType=resumable",
                        new StringContent("{\"name\":\"old-" + i + ".db\",\"parents\":[\"" + folder + "\"]}"));
                    (await client.PutAsync(start.Headers.Location, new ByteArrayContent(new byte[] { 1 }))).EnsureSuccessStatusCode();
                }
                // The list must follow the extra pages: it grows by exactly 100.
                Assert.Equal(files.Count + 100, (await List()).Count);

                // The backup folder moved to the trash in Drive: backups go to a new folder, and the
                // list leaves the trashed ones out.
                (await client.SendAsync(new HttpRequestMessage(new HttpMethod("PATCH"), Settings.Default.drive_base_uri + "files/" + folder)
                    { Content = new StringContent("{\"trashed\":true}") })).EnsureSuccessStatusCode();
                // After the folder is trashed, a new instance uploads into a new folder. The list
                // then holds only that one backup.
                drive = Activator.CreateInstance(driveType, true);
                Assert.Equal("تم رفع الملف على جوجل درايف بنجاح", Upload());
                Assert.Single(await List());
            }

            // A Drive that refuses the upload: the failure is reported and no backup date is kept.
            Settings.Default.bk_drive_date = "";
            var refusing = new HttpListener();
            refusing.Prefixes.Add("http://127.0.0.1:8095/");
            refusing.Start();
            // Every POST gets a 403 with a quota error. Every other request gets a list holding
            // one folder with the backup folder's name, so the folder lookup succeeds and only the
            // upload fails.
            Task server = Task.Run(() =>
            {
                while (refusing.IsListening)
                {
                    HttpListenerContext call;
                    // GetContext throws HttpListenerException once the listener is closed, and
                    // that ends the loop.
                    try { call = refusing.GetContext(); } catch (HttpListenerException) { return; }
                    bool upload = call.Request.HttpMethod == "POST";
                    call.Response.StatusCode = upload ? 403 : 200;
                    byte[] body = System.Text.Encoding.UTF8.GetBytes(upload ? "{\"error\":{\"code\":403,\"message\":\"The user's Drive storage quota has been exceeded.\"}}" : "{\"files\":[{\"id\":\"full\",\"name\":\"دفتر الحسابات\"}]}");
                    call.Response.ContentType = "application/json";
                    call.Response.OutputStream.Write(body, 0, body.Length);
                    call.Response.Close();
                }
            });
            Settings.Default.drive_base_uri = "http://127.0.0.1:8095/drive/v3/";
            try
            {
                drive = Activator.CreateInstance(driveType, true);
                // The failure message starts with the upload-failed text, whatever error detail
                // follows.
                Assert.StartsWith("فشل رفع الملف على جوجل درايف", Upload());
                Assert.Equal("", Settings.Default.bk_drive_date);
            }
            finally
            {
                // Closing the listener ends the server task. The base uri goes back to the 8085
                // server for any later use.
                refusing.Close();
                Settings.Default.drive_base_uri = "http://127.0.0.1:8085/drive/v3/";
            }
        }
    }
}
