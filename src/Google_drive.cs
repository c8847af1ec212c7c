/*
 * Backs up and restores a local database through the Google Drive v3 API. Each constructor runs
 * the OAuth flow, using a client secret from SecretStore and a token store under the user's
 * Personal folder. It then fills the static credential and mService, which every other method here
 * uses, so a constructor must run first. Upload finds or creates the backup folder and sends a
 * date-named file, and get_files lists that folder. download_file keeps a copy of market.db,
 * replaces it with the download, repairs its structure and ends the process. restore_phone_db
 * clears three tables and refills them from the SQLite database.
 */
using Google.Apis.Upload;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3;
using Google.Apis.Drive.v3.Data;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using Market_Customers.app_code.sync;
using Market_Customers;
using DevExpress.XtraEditors;


namespace Market_Customers
{
    /// <summary>
    /// Because credential and mService are static, every instance shares whichever account was
    /// authorized most recently.
    /// </summary>
    class Google_drive
    {
        /// <summary>
        /// The DriveFile scope lets the app reach only the files it created or opened, not the
        /// user's whole Drive.
        /// </summary>
        static string[] Scopes = { DriveService.Scope.DriveFile };
        static string ApplicationName = "Drive API .NET Quickstart";
        /// <summary>
        /// Both folder names hold the same text, so get_files reaches the same folder whatever
        /// file_type is set to.
        /// </summary>
        static string folderName = "دفتر الحسابات";
        static string folder_name_pc = "دفتر الحسابات";

        static UserCredential credential;
        static DriveService mService;

        public Google_drive()
        {
            // The secret is stored as JSON text and read back through ASCII bytes, so any
            // non-ASCII character would arrive as '?'.
            string client_secret = SecretStore.LoadPrefs("client_secret", "", true);

            using (MemoryStream mStrm = new MemoryStream(Encoding.ASCII.GetBytes(client_secret)))
            {
                // The token store holds the user's access and refresh tokens, and is created
                // automatically when the authorization flow completes for the first time.
                string credPath = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    ".credentials/drive-dotnet-quickstart.json");

                // FileDataStore is given true, so it treats credPath as the full path of a folder;
                // the .json name is a directory, not a file.
                System.IO.Directory.CreateDirectory(credPath);
                var store = new FileDataStore(credPath, true);

                // delete store when prefernace is deleted

                if (string.IsNullOrEmpty(SecretStore.LoadPrefs("PREF_ACCOUNT_NAME", "", true)))
                {
                    if (store != null)
                    {
                        // wipes out just the token saved to allow a fresh log in process
                        // which will also save a new token
                        try
                        {
                            // Errors from clearing are swallowed, so authorization still goes
                            // ahead with whatever tokens remain.
                            store.ClearAsync().Wait();
                        }
                        catch (Exception)
                        {
                        }

                    }
                }

                // The token is filed under the google_drive_user key. When no token is stored for
                // it, .Result blocks the calling thread until the browser consent finishes.
                credential = GoogleWebAuthorizationBroker.AuthorizeAsync(
                    GoogleClientSecrets.Load(mStrm).Secrets,
                    Scopes,
                    Properties.Settings.Default.google_drive_user,
                    CancellationToken.None,
                    store).Result;

            }

            // This has to follow authorization because it needs credential. It saves the account
            // e-mail, and on a later start the default constructor checks that value to decide
            // whether to clear the store.
            get_user_info();

            // The base URI comes from settings, not from the library default.
            mService = new DriveService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = ApplicationName,
                BaseUri = Properties.Settings.Default.drive_base_uri,
            });

        }
        /// <param name="re_auth">force authentication again (true) to change the acount</param>
        public Google_drive(bool re_auth)
        {
            // Same flow as the default constructor, but the decision to clear depends on re_auth
            // instead of the saved account name.
            string client_secret = SecretStore.LoadPrefs("client_secret", "", true);

            using (MemoryStream mStrm = new MemoryStream(Encoding.ASCII.GetBytes(client_secret)))
            {
                // The token store holds the user's access and refresh tokens, and is created
                // automatically when the authorization flow completes for the first time.
                string credPath = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    ".credentials/drive-dotnet-quickstart.json");

                var store = new FileDataStore(credPath, true);

                // Clearing removes every stored token, so the consent screen is shown again.
                if (re_auth)
                {
                    try
                    {
                        store.ClearAsync().Wait();
                    }
                    catch { }
                }

                // The key is bumped before authorizing, for example "3" becomes "4", so the new
                // key has no token and a fresh login follows. The value is saved even if
                // authorization then fails. A non-numeric value, or one above 32767, makes
                // short.Parse throw out of the constructor.
                Properties.Settings.Default.google_drive_user = (short.Parse(Properties.Settings.Default.google_drive_user) + 1).ToString();
                Properties.Settings.Default.Save();



                credential = GoogleWebAuthorizationBroker.AuthorizeAsync(
                    GoogleClientSecrets.Load(mStrm).Secrets,
                    Scopes,
                    Properties.Settings.Default.google_drive_user,
                    CancellationToken.None,
                    store).Result;

            }

            get_user_info();

            mService = new DriveService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = ApplicationName,
                BaseUri = Properties.Settings.Default.drive_base_uri,
            });

        }

        /// <summary>
        /// Uses its own short-lived DriveService to ask the About endpoint for the signed-in
        /// e-mail. Any failure, or an empty address, leaves PREF_ACCOUNT_NAME unchanged.
        /// </summary>
        public void get_user_info()
        {
            try
            {


                var request = new Google.Apis.Drive.v3.DriveService(new Google.Apis.Services.BaseClientService.Initializer()
                {
                    HttpClientInitializer = credential,
                    ApplicationName = ApplicationName,
                    BaseUri = Properties.Settings.Default.drive_base_uri,
                })
                .About.Get();

                // Limits the response to the user fields, and only the e-mail is read from them.
                request.Fields = "user(emailAddress,displayName,permissionId)";
                string user_mail = request.Execute()?.User?.EmailAddress;

                if (!string.IsNullOrEmpty(user_mail))
                {
                    SecretStore.SavePrefs("PREF_ACCOUNT_NAME", user_mail, true);

                }


            }
            catch (Exception)
            {

            }
        }



        //##### upload file to google drive (start)  ##############
        public string upload_dbAsync(string file_path)
        {
            // the connection times out after 100 seconds by default

            try
            {

                // The timeout is set on the shared service's HttpClient, so it also applies to
                // every later call made through mService.
                mService.HttpClient.Timeout = TimeSpan.FromMinutes(100);


                // Returns the id of an existing matching folder, or of one created at the Drive
                // root.
                string folder_id = create_folder(folder_name_pc);
                // The name only carries the day, and Drive allows duplicate names, so a second
                // upload on the same day adds another file with the same name.
                string date = DateTime.Now.ToString("dd-MM-yyyy");

                var FileMetaData = new Google.Apis.Drive.v3.Data.File()
                {
                    Name = "PC-" + date + ".db",
                    Parents = new List<string> { folder_id }
                };




                FileMetaData.MimeType = "application/x-sqlite3";
                FilesResource.CreateMediaUpload request;



                // FileMode.Open throws if the path does not exist; the catch below turns that into
                // the failure string.
                using (var stream = new System.IO.FileStream(file_path,
                    System.IO.FileMode.Open))

                {



                    request = mService.Files.Create(FileMetaData, stream, "application/x-sqlite3");
                    request.Fields = "id";

                    // Upload() reports failure through its returned progress rather than throwing;
                    // a failed upload is thrown here, so neither the success message nor the date
                    // update below is reached.
                    IUploadProgress progress = request.Upload();
                    if (progress.Status != UploadStatus.Completed)
                        throw progress.Exception ?? new IOException(progress.Status.ToString());

                }



                var file = request.ResponseBody;
                string status = "تم رفع الملف على جوجل درايف بنجاح";

                // The backup date is recorded only after the upload has completed.
                Properties.Settings.Default.bk_drive_date = DateTime.Now.ToString("dd-MM-yyyy");
                Properties.Settings.Default.Save();

                return status;
            }
            catch (Exception ex)
            {
                // Callers always get a string back and never an exception: the failure text is
                // followed directly by the exception message.
                return "فشل رفع الملف على جوجل درايف" + ex.Message;
            }

        }
        //##### upload file to google drive (end)  ##############

        static void Upload_ProgressChanged(IUploadProgress progress)
        {
            Console.WriteLine(progress.Status.ToString() + " " + progress.BytesSent);
        }

        static void Upload_ResponseReceived(Google.Apis.Drive.v3.Data.File file)
        {
            Console.WriteLine(file.Name + " was uploaded successfully");
        }

        // downloading


        public string download_file(string fileId, string file_name, int file_type)
        {
            // The progress handler overwrites this value, and it is returned once Download
            // finishes.
            string status = "";
            var request = mService.Files.Get(fileId);

            // The whole file is held in memory until the Completed status, when it is written to
            // disk.
            var stream = new System.IO.MemoryStream();


            // Add a handler which will be notified on progress changes.
            // It will notify on each chunk download and when the
            // download is completed or failed.
            request.MediaDownloader.ProgressChanged +=
                        (Google.Apis.Download.IDownloadProgress progress) =>
                        {
                            // Called for each downloaded chunk and once more at the end with
                            // Completed or Failed.
                            switch (progress.Status)
                            {
                                case Google.Apis.Download.DownloadStatus.Downloading:
                                    {
                                        // While downloading, status holds the byte count as plain
                                        // digits.
                                        status = progress.BytesDownloaded + "";
                                        break;
                                    }
                                case Google.Apis.Download.DownloadStatus.Completed:
                                    {
                                        status = "Download complete.";

                                        // FileMode.Create overwrites an earlier download of the
                                        // same name in c:\dbm.
                                        using (System.IO.FileStream fileStream = new FileStream("c:\\dbm\\" + "Drive_" + file_name,
                                                    FileMode.Create, FileAccess.Write))
                                        {
                                            stream.WriteTo(fileStream);
                                        }


                                        try
                                        {
                                            string DirFile = @"C:\dbm\market.db";
                                            // The timestamp goes down to seconds, so repeated
                                            // restores each get their own backup folder.
                                            string destFolder = "c:\\dbm\\bakcup_" + DateTime.Now.ToString("dd-MM-yyyy-H-mm-ss");

                                            System.IO.Directory.CreateDirectory(destFolder);


                                            // backpup market.db to c:\dbm\bakcup_datetimenow
                                            if (System.IO.Directory.Exists(destFolder))
                                                System.IO.File.Copy(DirFile, destFolder + @"\market.db", true);
                                        }
                                        catch (Exception ex)
                                        {

                                            // A failed safety copy shows a message and stops the
                                            // restore, so market.db is not overwritten without one.
                                            XtraMessageBox.Show(ex.Message, "رســـالة خطـــأ ",
                                                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            // This break only leaves the switch, so download_file
                                            // returns "Download complete." while market.db is left
                                            // as it was.
                                            break;

                                        }


                                        // copy the file to c:dbm and rename it as market.Db
                                        System.IO.File.Copy("c:\\dbm\\" + "Drive_" + file_name, "c:\\dbm\\market.db", true);



                                        // replace market.db (the system db file) with drivefilename


                                        fun_sqlite fn = new fun_sqlite();
                                        // The structure repair runs against the connection string
                                        // from settings after market.db has been replaced.
                                        fn.conn_string = Properties.Settings.Default.marketConnectionString4;
                                        fn.fix_db_structure(true);

                                        XtraMessageBox.Show("تمت إستعادة البيانات بنجاح..افتح البرنامج مرة أخرى");
                                        // Exiting inside the handler ends the process, so
                                        // download_file never returns after a successful restore.
                                        Environment.Exit(0);

                                        break;
                                    }
                                // On failure nothing is written to disk and market.db stays as it
                                // was.
                                case Google.Apis.Download.DownloadStatus.Failed:
                                    {
                                        status = "Download failed.";
                                        break;
                                    }
                            }
                        };
            // Download is synchronous here, and the handler above runs on this call's thread.
            request.Download(stream);








            // Only reached after a failure, or after the safety copy failed, since success exits
            // the process.
            return status;
        }
        /// <summary>
        /// Empties transactions, customers and groups in the fn database, then copies the same
        /// tables from the SQLite connection. Groups go in first, then customers, then
        /// transactions. An exception shows a message and stops the copy, and whatever was already
        /// deleted or inserted is left that way.
        /// </summary>
        void restore_phone_db()
        {
            try
            {
                fun fn = new fun();
                fn.conn_string = Properties.Settings.Default.marketConnectionString;

                // delete all transactions
                fn.excute_query_update_del("delete from transactions");

                // delete all costomers
                fn.excute_query_update_del("delete from customers");

                //delete all groups
                fn.excute_query_update_del("delete from groups");


                // copy sqlite db to access db

                fun_sqlite fs = new fun_sqlite();
                fs.conn_string = Properties.Settings.Default.sqlite_connection;


                // The insert lists no columns, so the target groups table must have id, name,
                // param1 and param2 in that order.
                foreach (DataRow r2 in fs.Get_Data("select * from groups").Rows)
                {
                    fn.excute_query_update_del("insert into groups values(" + r2["id"].ToString() + "," +
                                                            fn.CastStrin(r2["name"].ToString()) + "," +
                                                            fn.CastStrin(r2["param1"].ToString()) + "," +
                                                            fn.CastStrin(r2["param2"].ToString()) + ")");
                }


                foreach (DataRow r1 in fs.Get_Data("select * from customers").Rows)
                {
                    fn.excute_query_update_del("insert into customers(id,name,gsm,g_id,param1,param2) " +
                                    "values(" + r1["id"].ToString() + "," +
                                               fn.CastStrin(r1["name"].ToString()) + "," +
                                              fn.CastStrin(r1["gsm"].ToString()) + "," +
                                              fn.CastStrin(r1["g_id"].ToString()) + "," +
                                              fn.CastStrin(r1["param1"].ToString()) + "," +
                                              fn.CastStrin(r1["param2"].ToString()) + ")");
                }




                foreach (DataRow r in fs.Get_Data("select * from transactions").Rows)
                {
                    // The sign of "in" is flipped, so 250 is stored as -250; an empty or decimal
                    // value makes int.Parse throw and stops the copy. In date_, dashes become
                    // slashes before parsing with the current culture, and the date is written
                    // back as a quoted short date. A blank t_cus_id is stored as "0".
                    fn.excute_query_update_del("insert into transactions(id,cus_id,[in],out,date_,remarks,t_cus_id,param1,param2) " +
                                    "values(" + r["id"].ToString() + "," +
                                               r["cus_id"].ToString() + "," +
                                               (int.Parse(r["in"].ToString()) * -1).ToString() + "," +
                                               r["out"].ToString() + "," +
                                               "'" + Convert.ToDateTime(r["date_"].ToString().Replace("-", "/")).ToShortDateString() + "'" + "," +
                                               fn.CastStrin(r["remarks"].ToString()) + "," +
                                               fn.CastStrin((r["t_cus_id"].ToString() == null || r["t_cus_id"].ToString() == "") ? "0" : r["t_cus_id"].ToString()) + "," +
                                              fn.CastStrin(r["param1"].ToString()) + "," +
                                              fn.CastStrin(r["param2"].ToString()) + ")");
                }




            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        //##### get files from google drive (start)  ##############
        public async Task<List<Google_drive_details>> get_files()
        {

            // file_type 0 picks folderName; any other value picks folder_name_pc. The folder is
            // created if it is missing.
            var folder_id = create_folder(Properties.Settings.Default.file_type == 0 ? folderName : folder_name_pc); // return folder id
            var listRequest = mService.Files.List();

            // Pages of up to 100 entries are read one after another, following nextPageToken;
            // what is in the trash is left out.
            listRequest.Q = "'" + folder_id + "' in parents and trashed=false";

            listRequest.PageSize = 100;
            listRequest.Fields = "nextPageToken, files(id, name,mimeType,modifiedTime,size)";

            //https://developers.google.com/drive/api/v3/reference/files#methods
            var files = new List<Google.Apis.Drive.v3.Data.File>();
            do
            {
                // Each Execute fetches one page; the loop ends when the response has no next page
                // token.
                var page = listRequest.Execute();
                files.AddRange(page.Files);
                listRequest.PageToken = page.NextPageToken;
            }
            while (listRequest.PageToken != null);
            List<Google_drive_details> listr = new List<Google_drive_details>();
            if (files != null && files.Count > 0)
            {
                foreach (var file in files)
                {

                    // Entries without a size, such as folders and native Google documents, are
                    // left out of the list.
                    if (file.Size != null)
                    {
                        long size = file.Size.Value;

                        // ModifiedTime is formatted with the current culture, and the size is
                        // turned into readable text by fun.readableFileSize.
                        listr.Add(new Google_drive_details(file.Id, file.Name, file.ModifiedTime.ToString(), fun.readableFileSize(size)));
                    }
                }


            }

            return listr;

        }


        /// <summary>
        /// When the folder exists, get_folder_id is called twice, so two list requests are made. A
        /// new folder has no parent set, so it is created at the Drive root.
        /// </summary>
        string create_folder(string folder_name_)
        {
            if (get_folder_id(folder_name_) == null)
            {
                var fileMetadata = new Google.Apis.Drive.v3.Data.File()
                {
                    Name = folder_name_,
                    MimeType = "application/vnd.google-apps.folder"
                };

                var request = mService.Files.Create(fileMetadata);
                request.Fields = "id";
                var file = request.Execute();


                return file.Id; // return folder id


            }
            else
            {
                return get_folder_id(folder_name_);

            }

        }

        /// <summary>
        /// Returns the id of the last match on the first page of results, or null when nothing
        /// matches. pageToken is always null, so later pages are never read.
        /// </summary>
        string get_folder_id(string folder_name_)
        {
            string pageToken = null;
            string ret = null;
            var listRequest = mService.Files.List();
            // "contains" matches any folder whose name includes this text, and the text is
            // inserted unescaped, so a quote in it breaks the query. A folder in the trash is not
            // matched.
            listRequest.Q = "mimeType='application/vnd.google-apps.folder' and name contains '" + folder_name_ + "' and trashed=false";
            // Restricts the search to the user's Drive space.
            listRequest.Spaces = "drive";
            listRequest.Fields = "nextPageToken, files(id, name)";
            listRequest.PageToken = pageToken;

            //https://developers.google.com/drive/api/v3/reference/files#methods
            var files = listRequest.Execute().Files;

            foreach (var file in files)
            {
                ret = file.Id;
            }


            return ret;
        }
    }
}
