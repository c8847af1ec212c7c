/*
 * Shared helpers for database access, remote device activation checks and print resources. The
 * instance query methods run SQL through the Db singleton and return a scalar, a list of ids or
 * rows as JSON; excute_query_update_del is the exception and opens its own SQLite connection from
 * conn_string. excute_query and excute_query_update_del swallow failures and leave the message in
 * the exception field, so callers test for null or zero and then read it. check_mac and
 * check_black_list_mac ask an HTTP service about a device identifier and store the answer through
 * SecretStore inside asynchronous callbacks. The static members load header lines and a logo from
 * C:\dbm into static fields for later use, and format file sizes.
 */
using DevExpress.Mvvm;
using DevExpress.XtraEditors;
using Market_Customers.app_code.sync;
using Newtonsoft.Json;
using RestSharp;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

namespace Market_Customers
{
    public class fun
    {
        /// <summary>
        /// Only excute_query_update_del reads this, so it must be set before that call; every other
        /// query method goes through Db.Instance instead.
        /// </summary>
        public string conn_string;
        public static int screen_no = 1;
        public static int module_no = 1;
        public static string[] header_s;
        /// <summary>
        /// Groups thousands and keeps at most two decimals, e.g. 1.5 stays "1.5" and 2.0 becomes
        /// "2"; the separators follow the current culture.
        /// </summary>
        public static string format_num = "#,0.##";
        public static int online_ver = 1;
        public static Image myThumbnail;
        public static Bitmap myLogo;
        public string query = "";
        /// <summary>
        /// Holds the message of the last failure in excute_query or excute_query_update_del; a
        /// later success does not clear it.
        /// </summary>
        public string exception = "";

        public static readonly string[] _patterns = new string[] { "dd-MM-yyyy", "dd/MM/yyyy", "MM/dd/yyyy", "yyyy-MM-dd" };
        /// <summary>
        /// Shape of the activation check's JSON reply; only cnt of the first imei_cnt entry is
        /// read.
        /// </summary>
        public class Valid_Mac
        {
            public bool error { get; set; }
            public Imei_Cnt[] imei_cnt { get; set; }
        }
        public class Imei_Cnt
        {
            public int cnt { get; set; }
        }
        /// <summary>
        /// Shape of the block-list check's JSON reply; only cnt of the first black_list entry is
        /// read.
        /// </summary>
        public class Black_MAC
        {
            public bool error { get; set; }
            public Black_List[] black_list { get; set; }
        }
        public class Black_List
        {
            public int cnt { get; set; }
        }
        /// <summary>
        /// Wraps each id in single quotes and joins them with commas, e.g. {3, 7} gives "'3','7'";
        /// an empty array gives "".
        /// </summary>
        public string castLongToStrin(long[] ids)
        {
            string x = "";
            for (int i = 0; i < ids.Length; i++)
            {
                x = x + "'" + ids[i] + "',";
            }
            return x.TrimEnd(',');
        }

        /// <summary>
        /// Doubles every single quote and wraps the result in quotes, e.g. O'Neil splits into "O"
        /// and "Neil", joins as "O''Neil''", is trimmed to "O''Neil" and returned as "'O''Neil'";
        /// an empty string returns "''".
        /// </summary>
        public string CastStrin(string txt)
        {
            string[] parts = txt.Split('\'');
            string x = "";
            for (int i = 0; i < parts.Length; i++)
            {
                x = x + parts[i] + "''";
            }
            // Drops the "''" that the loop appends after the last part.
            x = x.Substring(0, x.Length - 2);
            return "'" + x + "'";
        }

        /// <summary>
        /// Returns the scalar result of the query as a string; any exception yields null and
        /// records its message.
        /// </summary>
        public string excute_query(string sql, IDictionary<string, object> parameters = null)
        {
            try
            {
                return Db.Instance.Scalar<string>(sql, null, parameters);
            }
            catch (Exception ex)
            {
                exception = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Takes no parameters, and ConfigureAwait(false) lets the continuation resume off the
        /// caller's context; failures return null without touching exception.
        /// </summary>
        public async Task<string> excute_query_async(string sql)
        {
            try
            {
                return await Db.Instance.ScalarAsync<string>(sql, null).ConfigureAwait(false);
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Has no catch, so database errors reach the caller.
        /// </summary>
        public void excute_query_(string sql)
        {
            Db.Instance.Exec(sql);
        }

        /// <summary>
        /// Reads only the "_id" column, and GetOrdinal throws if the query does not return it; NULL
        /// values become null entries, so the list keeps one entry per row.
        /// </summary>
        public List<string> GetDataQueryList(string sql)
        {
            var results = new List<string>();
            using (var reader = Db.Instance.Fetch_reader(sql))
            {
                int idOrdinal = reader.GetOrdinal("_id");
                while (reader.Read())
                {
                    results.Add(reader.IsDBNull(idOrdinal) ? null : reader.GetString(idOrdinal));
                }
            }
            return results;
        }

        /// <summary>
        /// Each row becomes a JSON object keyed by column name. NULL becomes the string "null", not
        /// a JSON null, and text that parses as an invariant number becomes a JSON number, e.g.
        /// "1,200" gives 1200 and "007" gives 7.
        /// </summary>
        public string GetDataQueryJson(string sql, string[] excludeCols)
        {
            JArray results = new JArray();
            var excludeSet = new HashSet<string>(excludeCols ?? Array.Empty<string>(), StringComparer.Ordinal);

            using (var reader = Db.Instance.Fetch_reader(sql))
            {
                int fieldCount = reader.FieldCount;
                while (reader.Read())
                {
                    JObject result = new JObject();
                    for (int i = 0; i < fieldCount; i++)
                    {
                        string columnName = reader.GetName(i);
                        // Exclusion compares the lower-cased column name ordinally, so excludeCols
                        // entries only match when they are written in lower case.
                        if (!string.IsNullOrEmpty(columnName) && !excludeSet.Contains(columnName.ToLower()))
                        {
                            if (reader.IsDBNull(i))
                            {
                                result[columnName] = "null";
                            }
                            else
                            {
                                string str = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                                if (IsNumber(str, out double numberValue))
                                {
                                    result[columnName] = numberValue;
                                }
                                else
                                {
                                    result[columnName] = str;
                                }
                            }
                        }
                    }
                    results.Add(result);
                }
            }

            // The replacement runs over the whole serialized text, so a "^" in a column name or a
            // string value becomes "-".
            return results.ToString(Formatting.None).Replace("^", "-");
        }
        /// <summary>
        /// Walks rows like GetDataQueryJson, but every non-NULL value stays a string. It applies no
        /// exclusions and no "^" replacement, and returns the JArray itself.
        /// </summary>
        public JArray GetDataQueryJsonArray(string sql)
        {
            JArray results = new JArray();
            using (var reader = Db.Instance.Fetch_reader(sql))

            {
                int fieldCount = reader.FieldCount;
                while (reader.Read())
                {
                    JObject result = new JObject(); // Create a new JObject for each row

                    for (int i = 0; i < fieldCount; i++)
                    {
                        string columnName = reader.GetName(i);
                        if (!string.IsNullOrEmpty(columnName))
                        {
                            if (reader.IsDBNull(i))
                            {
                                result[columnName] = "null";
                            }
                            else
                            {
                                object value = reader.GetValue(i);
                                result[columnName] = Convert.ToString(value, CultureInfo.InvariantCulture);
                            }
                        }
                    }

                    results.Add(result); // Add the JObject directly to the array
                }
            }

            return results;
        }
        /// <summary>
        /// Accepts signs, a decimal point, thousands commas, exponents and surrounding spaces, e.g.
        /// " -1e3 " gives -1000; currency symbols and parentheses fail.
        /// </summary>
        private static bool IsNumber(string text, out double number)
        {
            return double.TryParse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out number);
        }

        /// <summary>
        /// Treats a null id as empty and doubles its quotes before building the literal; returns
        /// null if the query fails.
        /// </summary>
        public string getCustomerName(string cus_id)
        {
            return excute_query("select name from customers where id='" + (cus_id ?? "").Replace("'", "''") + "'");
        }
        /// <summary>
        /// Returns the affected row count. On failure x is still 0 because only ExecuteNonQuery
        /// assigns it, so the method returns 0 and stores the message.
        /// </summary>
        public int excute_query_update_del(string sql)
        {
            using (SQLiteConnection lite = new SQLiteConnection(conn_string))
            using (SQLiteCommand _sqlcomm = new SQLiteCommand())
            {
                _sqlcomm.Connection = lite;
                int x = 0;
                try
                {
                    _sqlcomm.CommandText = sql;
                    lite.Open();
                    x = _sqlcomm.ExecuteNonQuery();
                    lite.Close();
                    return x;
                }
                catch (Exception ex)
                {
                    if (lite.State == ConnectionState.Open)
                    {
                        lite.Close();
                    }
                    exception = ex.Message;
                    return x;
                }
            }
        }

        /// <summary>
        /// Returns at once without internet. Otherwise it sends a GET with code as a parameter and
        /// mac in the path. ExecuteAsync returns before the reply arrives, so all results are
        /// handled later in the callback. The outer catch only covers building and sending the
        /// request.
        /// </summary>
        public void check_mac(string mac, string code, Activation act_)
        {
            int valid;
            try
            {
                if (!InternetConnection.check_internet())
                {
                    return;
                }
                var client = new RestSharp.RestClient("http://activation.example");
                var request = new RestSharp.RestRequest("api/v1/imei/{_ID_}/check", RestSharp.Method.GET);
                request.AddParameter("code", code);
                request.AddUrlSegment("_ID_", mac); // replaces matching token in request.Resource
                request.RequestFormat = RestSharp.DataFormat.Json;
                valid = -1;
                client.ExecuteAsync(request, response_ =>
                {
                    Valid_Mac res_;
                    try
                    {
                        res_ = JsonConvert.DeserializeObject<Valid_Mac>(response_.Content);
                        // An empty imei_cnt array or an unparsable body throws here and is
                        // swallowed by the empty catch, so nothing is saved and no message is
                        // shown.
                        valid = res_.imei_cnt[0].cnt;
                        if (valid == 1)
                        {
                            // A count of 1 marks the device valid, stores mac and clears the block
                            // flag.
                            SecretStore.SavePrefs("mac_valid", "1", true);
                            SecretStore.SavePrefs("mac", mac, true);
                            SecretStore.SavePrefs("mac_block", "0", true);

                            if (DevExpress.XtraEditors.XtraMessageBox.Show("تم التفعيل بنجاح...") == DialogResult.OK)
                            {
                                act_.Close();
                                // After the user confirms, the form closes and a message goes to
                                // recipients registered for the "sender1" token.
                                DevExpress.Mvvm.MessengerExtensions.Send<string>(DevExpress.Mvvm.Messenger.Default, "This message is sent from Sender 1", "sender1");


                            }
                        }
                        else
                        {
                            // Any count other than 1 marks the device invalid and keeps code for a
                            // later attempt.
                            SecretStore.SavePrefs("mac_valid", "0", true);
                            SecretStore.SavePrefs("code", code, true);
                            DevExpress.XtraEditors.XtraMessageBox.Show("لطلب التفعيل..تواصل مع البريد الالكتروني support@activation.example");

                        }

                    }
                    catch (Exception)
                    {



                    }


                });
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Err1:fn:" + ex.Message);
            }
        }
        /// <summary>
        /// Skips the check when offline, or when mac_valid is "0" and first_restore_qty is below
        /// 250. For example, qty 100 skips and qty 300 checks. A mac_valid never stored as "0"
        /// always checks. A non-numeric qty makes int.Parse throw, and the empty catch ends the
        /// method.
        /// </summary>
        public void check_black_list_mac(string mac)
        {
            try
            {
                if (!InternetConnection.check_internet())
                {
                    return;
                }
                if (SecretStore.LoadPrefs("mac_valid", "", true).Equals("0") && int.Parse(SecretStore.LoadPrefs("first_restore_qty", "0", true)) < 250)
                {
                    return;
                }
                var client = new RestSharp.RestClient("http://activation.example");
                var request = new RestSharp.RestRequest("api/v1/black_list/{_ID_}/check", RestSharp.Method.GET);
                request.AddUrlSegment("_ID_", mac); // replaces matching token in request.Resource
                request.RequestFormat = RestSharp.DataFormat.Json;
                int black = -1;
                client.ExecuteAsync(request, response_ =>
                {
                    Black_MAC res_;
                    try
                    {
                        res_ = JsonConvert.DeserializeObject<Black_MAC>(response_.Content);
                        black = res_.black_list[0].cnt;
                        // Only counts 1 and 0 change mac_block; other values leave the stored flag
                        // as it was.
                        if (black == 1)
                        {
                            SecretStore.SavePrefs("mac_block", "1", true);

                        }
                        else if (black == 0)
                        {
                            SecretStore.SavePrefs("mac_block", "0", true);

                        }

                    }
                    catch (Exception)
                    {



                    }


                });
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// True only when online_user is non-empty and either the online_server or online_client
        /// flag is set.
        /// </summary>
        public static bool check_online_share_conn()
        {
            if (SecretStore.LoadPrefs("online_user", "", true).Equals(""))
            {
                return false;
            }
            else if (SecretStore.LoadPrefs("online_server", false, true) || SecretStore.LoadPrefs("online_client", false, true) )
            {
         
                return true;
            }
            return false;
        }
        /// <summary>
        /// Picks the unit from the base-1024 logarithm, truncated. For 1536, 3.186/3.010 = 1.058,
        /// so i = 1 and the result is "1.5 kB". Zero or negative sizes return "0" with no unit.
        /// </summary>
        public static string readableFileSize(long size)
        {
            if (size <= 0)
            {
                return "0";
            }
            string[] units = { "B", "kB", "MB", "GB", "TB" };
            int i = (int)(Math.Log10(size) / Math.Log10(1024));
            return (size / Math.Pow(1024, i)).ToString(format_num) + " " + units[i];
        }
        /// <summary>
        /// Fills header_s from C:\dbm\header.txt. A file with fewer than three lines is replaced by
        /// four single-space entries, while three or more lines are kept as read.
        /// </summary>
        public static void read_headers()
        {
            try
            {
                header_s = File.ReadAllLines(@"C:\dbm\header.txt");
                if (header_s.Length < 3)
                {
                    header_s = new string[4];
                    header_s[0] = " ";
                    header_s[1] = " ";
                    header_s[2] = " ";
                    header_s[3] = " ";
                }
            }
            catch
            {
                // When reading fails, the method also creates the folder and writes a four-line
                // file of spaces in UTF-16, so the next call can read it.
                header_s = new string[4];
                header_s[0] = " ";
                header_s[1] = " ";
                header_s[2] = " ";
                header_s[3] = " ";
                Directory.CreateDirectory(@"C:\dbm");
                File.WriteAllText(@"C:\dbm\header.txt", " \n \n \n \n", Encoding.Unicode);
            }
        }


        /// <summary>
        /// GetThumbnailImage requires an abort callback; returning false means the thumbnail is
        /// never aborted.
        /// </summary>
        public static bool ThumbnailCallback() { return false; }
        /// <summary>
        /// Loads C:\dbm\logo into myLogo at full size and into myThumbnail as a size_ by size_
        /// square, stretched regardless of aspect ratio. If the file is missing, the executable's
        /// associated icon is used instead. Exceptions are swallowed, so both fields keep their
        /// earlier values.
        /// </summary>
        public static void read_logo(int size_)
        {
            try
            {
                string fullPath = Path.Combine(@"C:\dbm", "logo");
                if (File.Exists(fullPath))
                {
                    Image.GetThumbnailImageAbort myCallback2 = new Image.GetThumbnailImageAbort(fun.ThumbnailCallback);
                    Bitmap src = new Bitmap(fullPath);
                    // Copying into a new Bitmap lets src be disposed, which releases the lock GDI+
                    // holds on a file-backed image.
                    myLogo = new Bitmap(src);
                    myThumbnail = src.GetThumbnailImage(size_, size_, myCallback2, IntPtr.Zero);
                    src.Dispose();
                }
                else
                {
                    System.Drawing.Icon logo_ = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);

                    Image.GetThumbnailImageAbort myCallback2 = new Image.GetThumbnailImageAbort(fun.ThumbnailCallback);
                    Bitmap src = new Bitmap(logo_.ToBitmap());
                    myLogo = src;
                    myThumbnail = myLogo.GetThumbnailImage(size_, size_, myCallback2, IntPtr.Zero);
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
