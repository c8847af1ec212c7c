/*
 * Wraps access to the app's SQLite database and keeps its schema current. Most queries go through
 * the shared Db.Instance, and failures are caught and recorded in the exception field rather than
 * thrown. The methods that need one explicit transaction open their own connection from
 * conn_string instead. fix_db_structure repairs and migrates the transactions table and adds
 * views, indexes and triggers. upgrade_db and CreateSyncTriggers run embedded scripts split on
 * ";;", and skip the run when the app_ver table holds the current version name and the script
 * already ran that day. SecretStore preferences hold those day stamps, the restore counters and
 * the MAC-address flags that check_version_type reads.
 */
using Market_Customers.app_code.sync;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Market_Customers
{
    public class fun_sqlite
    {
        public string query = "";
        /// <summary>
        /// Message of the most recent failure in excute_query, excute_query_update_del or Get_Data;
        /// a later success never clears it, so it may describe an older call.
        /// </summary>
        public string exception = "";
        /// <summary>
        /// Name looked up in the app_ver table; a count of exactly 1 for it is part of the
        /// condition that lets the upgrade and sync-trigger scripts be skipped for the day.
        /// </summary>
        private static string app_ver = "PC.10004";
        /// <summary>
        /// Set while CreateSyncTriggers runs its script, so a second call on the same instance
        /// during that run does nothing; it is reset after the loop and in the catch.
        /// </summary>
        private bool sync_trigger = false;
        /// <summary>
        /// Used only where this class opens its own SQLiteConnection (execute_transactions and the
        /// table rebuild in fix_db_structure), so it must be set before those run; other queries
        /// use Db.Instance.
        /// </summary>
        public string conn_string;

        public fun_sqlite()
        {
        }


        /// <summary>
        /// Turns {5, 7} into "'5','7'" for use in an IN list; an empty array gives "".
        /// </summary>
        public string castLongToStrin(long[] ids)
        {
            string all = "";

            for (int i = 0; i < ids.Length; i++)
            {
                all += "'" + ids[i].ToString() + "',";
            }

            // The loop leaves a comma after every item, for example "'5','7',", and TrimEnd drops
            // only that trailing one.
            return all.TrimEnd(',');
        }
        /// <summary>
        /// Quotes text as a SQL string literal by doubling each single quote. "O'Neil" splits into
        /// "O" and "Neil", builds "O''Neil''", loses the last two characters to give "O''Neil", and
        /// returns "'O''Neil'"; empty text returns "''".
        /// </summary>
        public string CastStrin(string txt)
        {
            string[] parts = txt.Split('\'');
            string escaped = "";
            for (int i = 0; i < parts.Length; i++)
            {
                escaped = escaped + parts[i] + "''";
            }
            escaped = escaped.Substring(0, escaped.Length - 2);
            return "'" + escaped + "'";
        }
        /// <summary>
        /// Returns the first column of the first row, or null when the query throws; the error is
        /// kept in exception.
        /// </summary>
        public string excute_query(string sql)
        {
            try
            {
                // Many callers add ?? "0" or ?? "" to the result, because null is how this method
                // signals that the query failed.
                return Db.Instance.Scalar<string>(sql);
            }
            catch (Exception ex)
            {
                exception = ex.Message;
                return null;
            }

        }
        /// <summary>
        /// Runs every statement on one connection and one transaction, and returns 1 only when all
        /// of them succeed and the commit completes. Any exception triggers a rollback attempt and
        /// returns 0, and the error is not stored in exception.
        /// </summary>
        public int execute_transactions(string[] sql_s)
        {
            int r = 0;
            using (SQLiteConnection conn = new SQLiteConnection(this.conn_string))
            {
                SQLiteCommand cmd = new SQLiteCommand();
                SQLiteTransaction trx = null;


                cmd.Connection = conn;
                try
                {
                    conn.Open();
                    // A rollback failure, including the case where the connection never opened, is
                    // swallowed by the inner empty catch.
                    trx = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                    cmd.Connection = conn;
                    cmd.Transaction = trx;

                    foreach (string sql in sql_s)
                    {
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                    }

                    trx.Commit();
                    r = 1;
                }
                catch (Exception ex)
                {
                    try
                    {

                        trx.Rollback();
                    }
                    catch
                    {
                    }
                }
            }
            return r;
        }
        /// <summary>
        /// Passes the batch to Db.Instance.TRx and returns its string result unchanged.
        /// </summary>
        public string execute_transactions_batch(string[] sql_s)
        {
            return Db.Instance.TRx(sql_s);
        }
        /// <summary>
        /// Same pass-through as the batch call, but it also forwards maxActionId and the optional
        /// parameters to TRx_Sync.
        /// </summary>
        public string execute_transactions_batch_Sync(string[] sql_s, int maxActionId, IDictionary<string, object> parameters = null)
        {
            return Db.Instance.TRx_Sync(sql_s, maxActionId, parameters);
        }
        /// <summary>
        /// Returns the result of Db.Instance.Exec, or 0 on failure, so a 0 can mean either no
        /// affected rows or an error; on an error the message is in exception.
        /// </summary>
        public int excute_query_update_del(string sql)
        {
            try
            {
                return Db.Instance.Exec(sql);
            }
            catch (Exception ex)
            {
                exception = ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Returns the first table of the fetched DataSet. On failure it stores the message, shows
        /// it in a message box and returns null, so callers must handle null.
        /// </summary>
        public DataTable Get_Data(string sql)
        {
            try
            {
                using (DataSet ds = Db.Instance.Fetch_dataset(sql))
                {
                    return ds.Tables[0];
                }
            }
            catch (Exception ex)
            {
                exception = ex.Message;
                MessageBox.Show(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Runs idempotent repairs and migrations on every call. Most steps go through
        /// excute_query, so a failing statement only records its message and the next step still
        /// runs. Only an exception outside those calls, such as int.Parse on a failed count, ends
        /// the method in the outer catch.
        /// </summary>
        public void fix_db_structure(bool restore)
        {
            try
            {
                // first_restore defaults to 10 and first_restore_qty to 0 when the preferences are
                // unset.
                int first_restore = int.Parse(SecretStore.LoadPrefs("first_restore", "10", true));
                int first_restore_qty = int.Parse(SecretStore.LoadPrefs("first_restore_qty", "0", true));
                if (restore)
                {
                    // Clearing upgrade_date makes the date check in upgrade_db fail, so the
                    // upgrade scripts run again after a restore.
                    SecretStore.SavePrefs("upgrade_date", "", true);
                    if (first_restore == 0)
                    {
                        first_restore += 1;
                        SecretStore.SavePrefs("first_restore", first_restore.ToString(), true);
                        // On the first restore the counter goes from 0 to 1, and the current
                        // transaction row count is stored as the quantity; later restores only
                        // increment the counter.
                        SecretStore.SavePrefs("first_restore_qty", this.excute_query("select count(*) from transactions;"), true);

                    }
                    else
                    {
                        first_restore += 1;
                        SecretStore.SavePrefs("first_restore", first_restore.ToString(), true);
                    }
                }
                else
                {
                    // Only when both preferences are 0 and there are more than 250 transactions
                    // are they set to 10 and 250, which keeps this branch from firing again.
                    if (first_restore == 0 && first_restore_qty == 0 && int.Parse(this.excute_query("select count(*) from transactions;")) > 250)
                    {
                        SecretStore.SavePrefs("first_restore", "10", true);
                        SecretStore.SavePrefs("first_restore_qty", "250", true);




                    }
                }
                // Rows missing cus_id or date_ are deleted, and the prevent_invalid_tr_d trigger
                // is dropped first; nothing happens when no such rows exist.
                if (!(this.excute_query("select count(*) from transactions where (cus_id is null or date_ is null)") ?? "0").Equals("0"))
                {
                    this.excute_query("drop trigger if exists prevent_invalid_tr_d ;");
                    this.excute_query("delete from transactions where (cus_id is null or date_ is null) ;");
                }

                // Null currency ids become 0, the id the currency script gives its first row and
                // the value the views fall back to.
                this.excute_query("update  transactions set curr_id=0 where curr_id is null");




                // The table rebuild runs only while transactions_bk does not exist; because the
                // backup table is left in place afterwards, the rebuild happens at most once per
                // database.
                if ((this.excute_query("select count(*) from sqlite_master where type='table' and tbl_name='transactions_bk';") ?? "0").Equals("0"))
                {
                    using (SQLiteConnection conn = new SQLiteConnection(this.conn_string))
                    {
                        SQLiteCommand cmd = new SQLiteCommand();
                        SQLiteTransaction trx = null;


                        cmd.Connection = conn;
                        try
                        {
                            conn.Open();
                            trx = conn.BeginTransaction(IsolationLevel.ReadCommitted);


                            cmd.Connection = conn;
                            cmd.Transaction = trx;




                            // Copy, drop, recreate and refill share one transaction, so any
                            // failure rolls back to the original table and no transactions_bk is
                            // left behind, and the rebuild is tried again on the next call.
                            cmd.CommandText = "create table transactions_bk as select * from transactions;";
                            cmd.ExecuteNonQuery();
                            cmd.CommandText = "drop table transactions;";
                            cmd.ExecuteNonQuery();
                            cmd.CommandText = "CREATE TABLE transactions (\r\n\t                    `ID`\tINTEGER PRIMARY KEY AUTOINCREMENT,\r\n\t                    `cus_id`\tINTEGER,\r\n\t                    `in`\tTEXT,\r\n\t                    `out`\tTEXT,\r\n\t                    `date_`\tTEXT,\r\n\t                    `remarks`\tTEXT,\r\n\t                    `param1`\tTEXT,\r\n\t                    `param2`\tTEXT,\r\n\t                    `now_`\tTEXT,\r\n\t                    `t_cus_id`\tINTEGER,\r\n\t                    `f1`\tTEXT,\r\n\t                    `f2`\tTEXT,\r\n\t                    `f3`\tTEXT,\r\n                        curr_id INTEGER default 0\r\n                    );";
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = " pragma table_info(transactions_bk)";
                            SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                            DataSet ds = new DataSet();
                            da.Fill(ds);

                            DataTable pitem = ds.Tables[0];

                            bool curr_id_exist = false;
                            foreach (DataRow row in pitem.Rows)
                            {
                                if (row["name"].ToString().Equals("curr_id"))
                                {
                                    curr_id_exist = true;
                                }
                            }

                            // insert ... select * copies columns by position, so the backup's
                            // columns must line up with the 14 columns of the new table.
                            if (curr_id_exist)
                            {
                                cmd.CommandText = "insert into transactions select * from transactions_bk;";
                            }
                            else
                            {
                                // A backup without curr_id has 13 columns, and the appended 0
                                // fills the new last column.
                                cmd.CommandText = "insert into transactions select a.*,0 from transactions_bk a;";
                            }

                            cmd.ExecuteNonQuery();

                            trx.Commit();

                        }
                        catch
                        {
                            try
                            {
                                trx.Rollback();

                            }
                            catch
                            { }
                        }
                    }
                }



                if ((this.excute_query("select count(*) from sqlite_master where type = 'trigger' and name='tr_default_date2';") ?? "0").Equals("0"))
                {

                    // Rows inserted with a null date_ get today's local date in dd-mm-yyyy form,
                    // the layout the cus_curr view later reorders with substr.
                    string sql = @"CREATE TRIGGER if not exists tr_default_date2
                AFTER INSERT ON transactions
                FOR EACH ROW
                WHEN (NEW.date_ IS NULL)
                BEGIN
                   UPDATE transactions SET date_ = strftime('%d-%m-%Y','now','localtime')  WHERE id = NEW.id;
                END;";

                    this.excute_query(sql);

                    // The older tr_default_date trigger is removed once its replacement exists; if
                    // it is already gone, the error only lands in exception.
                    sql = @"drop TRIGGER tr_default_date";

                    this.excute_query(sql);

                }

                // Indexes on cus_id and t_cus_id are each created only when sqlite_master lacks
                // them.
                if ((this.excute_query("select count(*) from sqlite_master where type='index' and name='transactions_cus_id';") ?? "0").Equals("0"))
                {
                    string sql = @"create index transactions_cus_id on transactions(cus_id);";
                    this.excute_query(sql);

                }

                if ((this.excute_query("select count(*) from sqlite_master where type='index' and name='transactions_t_cus_id';") ?? "0").Equals("0"))
                {
                    string sql = @"create index transactions_t_cus_id on transactions(t_cus_id);";
                    this.excute_query(sql);

                }
                // The script is split on ';' and each piece runs on its own. On later runs the
                // creates, inserts, the alter and the view drops fail harmlessly, and the views
                // are still dropped and recreated each time. cus_curr gives one row per customer
                // and currency. A row counts +in*out toward the balance, or -out when the customer
                // is the t_cus_id, so in=1 with out=100 adds 100, while the same row for the
                // target customer subtracts 100. days_late is the number of days from the latest
                // dd-mm-yyyy date to today. Customers with no transactions get a zero row dated
                // today.
                string[] cols = ("CREATE TABLE IF NOT EXISTS currency (\r\n\t\t        `id`\tINTEGER PRIMARY KEY AUTOINCREMENT,\r\n\t\t        `name`\tTEXT UNIQUE,\r\n\t\t        curr_type integer default 1,\r\n\t\t        `param1`\tTEXT,\r\n\t\t        `param2`\tTEXT\r\n\t\t        );insert into currency (id,curr_type,name) values(0,0,'محلي');\r\n\t\t        insert into currency (id,name) values(1,'دولار');\r\n\t\t        alter table customers add cus_type_id integer default 0 ;\r\n\t\t        CREATE TABLE IF NOT EXISTS  `cus_type` (\r\n\t\t        `id` INTEGER PRIMARY KEY,\r\n\t\t        `name` TEXT unique,\r\n\t\t        param1 text,\r\n\t\t        param2 text\r\n\t\t        );insert into  `cus_type` (id,name) values(0,'عملاء');\r\n\t\t        insert into  `cus_type` (id,name) values(1,'موردون');\r\n\t\t        drop  view cus_tr_curr_view ;\r\n\t\t        CREATE VIEW cus_tr_curr_view as\r\n\t\t        select a.id as a_id,a.*,b.id b_id,b.name b_name,c.id c_id,c.name c_name,ifnull(d.id,0) d_id,ifnull(d.name,(select name from currency where id=0)) d_name,b.g_id,e.id e_id,e.name e_name,b.gsm\r\n\t\t        FROM groups c inner join customers AS b on c.id=b.g_id  left join transactions AS a\r\n\t\t        on (  a.cus_id = b.id)\r\n\t\t        left join currency d on (a.curr_id=d.id)\r\n\t\t        inner join cus_type e on e.id=b.cus_type_id\r\n\t\t\r\n\t\t        where a.id is not null\r\n\t\t        union all\r\n\t\t        select a.id as a_id,a.*,b.id b_id,b.name b_name,c.id c_id,c.name c_name,ifnull(d.id,0) d_id,ifnull(d.name,(select name from currency where id=0)) d_name,b.g_id,e.id e_id,e.name e_name,b.gsm\r\n\t\t        FROM groups c inner join customers AS b on c.id=b.g_id  left join transactions AS a\r\n\t\t        on (  a.t_cus_id = b.id)\r\n\t\t        left join currency d on (a.curr_id=d.id)\r\n\t\t        inner join cus_type e on e.id=b.cus_type_id\r\n\t\t        where a.t_cus_id is not null\r\n\t\t        and a.id is not null\r\n\t\t        ;\r\n                drop  view cus_curr;\r\n\t\t        CREATE VIEW cus_curr as\r\n                SELECT a.b_id as ID, a.b_name as name,a.gsm gsm , a.c_name g_name   ,\r\n\r\n                    sum(case when not(a.[in] = 1 and (a.t_cus_id<>a.b_id or a.t_cus_id is null)) then a.out else 0 end )*1.0 as cr ,\r\n                    sum  ( case when a.[in] = 1 and (a.t_cus_id<>a.b_id or a.t_cus_id is null) then a.out else 0 end)*1.0 as db ,                \r\n                    ifnull( (sum(case when (a.t_cus_id=a.b_id) then -1*a.out else  (a.[in]*a.out) end)),0) AS balance,\r\n\t\t\t\t\tifnull( a.d_name, (select name from currency where id=0))  curr\r\n                           ,a.curr_id as curr_id,a.gsm as phone   \r\n                         ,max(strftime('%Y-%m-%d',substr(a.date_,7,4)||'-' ||substr(a.date_,4,2)||'-'||substr(a.date_,1,2) )) d  \r\n                         ,( (select julianday(strftime('%Y-%m-%d','now'))   \r\n                         -julianday(max(strftime('%Y-%m-%d',substr(c.date_,7,4)||'-'   \r\n                         ||substr(c.date_,4,2)||'-'||substr(c.date_,1,2) )))   \r\n                         from transactions as c where (c.cus_id=a.b_id or c.t_cus_id=a.b_id)) ) as days_late,  \r\n                         ifnull(max(a.a_id),0) max_id\r\n                   \r\n                          FROM  cus_tr_curr_view a \r\n                           GROUP BY a.b_name, a.b_id,a.d_name,a.d_id   \r\n\t\t\t\t\t\t   union\r\n\t\t\t\t\t\t   select a.id,a.name,a.gsm,(select name from groups where id=a.g_id) g_name,0,0,0,\r\n\t\t\t\t\t\t   (select name from currency where id=0),0,a.gsm,strftime('%Y-%m-%d','now'),0,0\r\n\t\t\t\t\t\t   from customers a\r\n\t\t\t\t\t\t   where a.id not in (select distinct b_id from cus_tr_curr_view)\r\n\t\t\t\t\t\t   ORDER BY d DESC,max_id desc\r\n\t\t        ;").Split(';');

                // Blank pieces, such as the text after the final ';', also pass through
                // excute_query.
                foreach (string col in cols)
                {
                    this.excute_query(col);
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show("Err2:" + ex.Message);
            }
        }
        /// <summary>
        /// Reads a resource embedded in the executing assembly. An unknown name makes
        /// GetManifestResourceStream return null, so the StreamReader constructor throws.
        /// </summary>
        public static string ReadEmbeddedFile(string resourceName)
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Today's local date, "yyyy-MM-dd" by default; the upgrade methods use it as a
        /// once-per-day stamp.
        /// </summary>
        public static string get_current_date(string format_ = null)
        {

            return DateTime.Today.ToString(format_ ?? "yyyy-MM-dd");
        }

        /// <summary>
        /// The day is stamped only after the scripts have run and the app_ver row for the current
        /// version is found, so if the scripts do not add that row, they run again on every call.
        /// </summary>
        public void upgrade_db()
        {
            try
            {
                string current_date = fun_sqlite.get_current_date();

                string upgrade_date = SecretStore.LoadPrefs("upgrade_date", "", true);
                string v = this.excute_query("select count(*) from app_ver where name='" + fun_sqlite.app_ver + "'") ?? "";
                // Skips only when both hold: exactly one app_ver row for this version, and a stamp
                // equal to today.
                if (v != null && v.Equals("1") && current_date.Equals(upgrade_date))
                {
                    return;
                }

                // The resources are split on ";;" and each part is run separately; a failing part
                // is only recorded in exception and the rest still run.
                foreach (string txt in fun_sqlite.ReadEmbeddedFile("Market_Customers.Resources.sql.xml").Split(new string[]
                {
                    ";;"
                }, StringSplitOptions.None))
                {
                    this.excute_query(txt);
                }
                foreach (string txt in fun_sqlite.ReadEmbeddedFile("Market_Customers.Resources.all.xml").Split(new string[]
                {
                    ";;"
                }, StringSplitOptions.None))
                {
                    this.excute_query(txt);
                }
                // The count is taken again because the scripts just run may have created app_ver
                // or added the version row.
                v = this.excute_query("select count(*) from app_ver where name='" + fun_sqlite.app_ver + "'") ?? "";
                if (v.Equals("1"))
                {
                    SecretStore.SavePrefs("upgrade_date", current_date, true);

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Err3:" + ex.Message);
            }
        }







        /// <summary>
        /// The method has no await, so despite returning a Task it runs to completion on the
        /// caller's thread. It follows the same day-stamp rule as upgrade_db, with its own
        /// upgrade_sync_date preference.
        /// </summary>
        public async Task CreateSyncTriggers()
        {
            try
            {
                string current_date = fun_sqlite.get_current_date();
                string sync_upgrade_date = SecretStore.LoadPrefs("upgrade_sync_date", "", true);
                string v = this.excute_query("select count(*) from app_ver where name='" + fun_sqlite.app_ver + "'") ?? "";
                if (v != null && v.Equals("1") && current_date.Equals(sync_upgrade_date))
                {
                }
                else if (!this.sync_trigger)
                {
                    // The flag blocks a nested run on this instance while the script executes.
                    this.sync_trigger = true;
                    string[] sqls = fun_sqlite.ReadEmbeddedFile("Market_Customers.Resources.sync.sql2.txt").Split(new string[]
                    {
                    ";;"
                    }, StringSplitOptions.None);

                    foreach (string txt in sqls)
                    {
                        this.excute_query(txt);
                    }
                    this.sync_trigger = false;
                    v = this.excute_query("select count(*) from app_ver where name='" + fun_sqlite.app_ver + "'") ?? "";
                    if (v.Equals("1"))
                    {
                        SecretStore.SavePrefs("upgrade_sync_date", current_date, true);

                    }
                }
            }
            catch
            {
                // excute_query does not throw, so this catch covers failures such as reading the
                // embedded resource or the preferences.
                this.sync_trigger = false;
            }
        }

        /// <summary>
        /// Runs the removal script only when the table_action table exists; a failed count returns
        /// null, which makes Equals throw, and the empty catch then ends the method silently.
        /// </summary>
        public async Task RemoveSyncTriggers()
        {
            try
            {
                if (this.excute_query("select count(*) as _id from sqlite_master where type='table' and name='table_action' ").Equals("1"))
                {

                    string[] sqls = fun_sqlite.ReadEmbeddedFile("Market_Customers.Resources.remove_sync.sql2.txt").Split(new string[]
                    {
                    ";;"
                    }, StringSplitOptions.None);

                    foreach (string txt in sqls)
                    {
                        this.excute_query(txt);
                    }

                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the address of the first Ethernet interface in enumeration order, otherwise the
        /// first wireless one, otherwise null.
        /// </summary>
        public static PhysicalAddress GetMacAddress()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    return nic.GetPhysicalAddress();
                }
            }

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    return nic.GetPhysicalAddress();
                }
            }

            return null;

        }

        /// <summary>
        /// Lists an address string for every interface. One with no address bytes, such as
        /// loopback, adds an empty string.
        /// </summary>
        public List<string> GetMacAddress_list()
        {
            List<string> all_mac = new List<string>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                PhysicalAddress macAddress = nic.GetPhysicalAddress();
                // Each byte becomes two uppercase hex digits joined by '-', for example
                // "00-1A-2B-3C-4D-5E".
                byte[] macBytes = macAddress.GetAddressBytes();

                // Convert MAC address bytes to string
                string macString = "";
                for (int i = 0; i < macBytes.Length; i++)
                {
                    macString += macBytes[i].ToString("X2");
                    if (i != macBytes.Length - 1)
                    {
                        macString += "-";
                    }
                }
                all_mac.Add(macString);
            }
            return all_mac;

        }

        /// <summary>
        /// Returns true only when the stored block flag is "0", the valid flag is "1" and the
        /// stored address still matches, and false on any exception. It compares the primary
        /// address from GetMacAddress and every address from GetMacAddress_list with the stored
        /// "mac" preference.
        /// </summary>
        public bool check_version_type()
        {

            try
            {
                Properties.Settings.Default.Reload();
                PhysicalAddress macAddress = GetMacAddress();
                byte[] macBytes = macAddress != null ? macAddress.GetAddressBytes() : new byte[0];

                // Convert MAC address bytes to string
                string macString = "";
                for (int i = 0; i < macBytes.Length; i++)
                {
                    macString += macBytes[i].ToString("X2");
                    if (i != macBytes.Length - 1)
                    {
                        macString += "-";
                    }
                }

                try
                {
                    // Writes the address and the two stored flags to a text file; I/O and
                    // permission errors are ignored so the check goes on.
                    System.IO.File.WriteAllText("C:\\dbm\\mac.txt", macString + ":" + SecretStore.LoadPrefs("mac_block", "b", true) + ":" + SecretStore.LoadPrefs("mac_valid", "v", true));
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }

                List<string> all_mac = GetMacAddress_list();
                // If the flags already allow access, a match between any current interface and the
                // stored address returns true at once, so a change of primary adapter alone does
                // not reset the state.
                if (SecretStore.LoadPrefs("mac_block", "", true).Equals("0") && SecretStore.LoadPrefs("mac_valid", "", true).Equals("1"))
                    foreach (string mac in all_mac)
                    {
                        if (mac.Equals(SecretStore.LoadPrefs("mac", "", true)) && mac.Trim().Length > 0)
                        {
                            return true;
                        }
                    }

                // A different, non-empty primary address replaces the stored one and sets
                // mac_valid to "0", so the next check returns false until the flag is set back to
                // "1".
                if (!SecretStore.LoadPrefs("mac", "", true).Equals(macString) && macString.Trim().Length > 0)
                {
                    SecretStore.SavePrefs("mac", macString, true);
                    SecretStore.SavePrefs("mac_valid", "0", true);

                }
                // Block "1" or valid "0" returns false; any other values, such as unset
                // preferences, also end at the final false.
                if (SecretStore.LoadPrefs("mac_block", "", true).Equals("1") || SecretStore.LoadPrefs("mac_valid", "", true).Equals("0"))
                {
                    return false;
                }
                else if (SecretStore.LoadPrefs("mac_block", "", true).Equals("0") && SecretStore.LoadPrefs("mac_valid", "", true).Equals("1"))
                {
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }
    }



}
