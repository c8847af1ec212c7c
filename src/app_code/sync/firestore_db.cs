/*
 * Turns incoming sync records into SQLite statements for the local database, and builds the
 * signature dictionaries that describe outgoing changes. Prepare_Query_List is the entry point for
 * incoming records. It clears query_params and then filters whitelisted statements, emits a delete
 * by ref_no, or parses JSON rows and passes each through ToHashMap and GetQuery. Those methods add
 * values through Param and return SQL that names them @p0, @p1 and so on, so the caller must run
 * the list with query_params before the next call clears them. Preparing also writes at once:
 * missing lookup names are inserted and sqlite_sequence is advanced. The remaining members manage
 * the table_action log, preference timers and status output to an optional OnlineStatusForm.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using RestSharp;
using Google.Apis.Drive.v3;
using static Google.Apis.Drive.v3.DriveService;
using Google.Apis.Auth.OAuth2;
using Market_Customers.app_code.sync.YourApp;
using Market_Customers.app_code.sync.YourApp.Online;
using static Market_Customers.app_code.sync.YourApp.Online.firestore_db2;
using System.Windows.Forms;

namespace Market_Customers.app_code.sync

{
    /// <summary>
    /// Static members (the identity strings, the flags, err_msg and the name cache) are shared by
    /// every instance. The query_params dictionary belongs to one instance, so one instance should
    /// not prepare two statement lists at the same time.
    /// </summary>
    public class firestore_db
    {
        public string db_name = "mohaseb";
        /// <summary>
        /// Set once by the constructor and passed to every query this class runs.
        /// </summary>
        fun f = null;
        
        

        public int patch_size = 50;
        /// <summary>
        /// May be null. Most status methods check it before use and do nothing without it.
        /// </summary>
        public OnlineStatusForm activity_online_status;
        /// <summary>
        /// Each SetError call appends to this text and shows the whole of it. Nothing in this class
        /// resets it.
        /// </summary>
        public static string err_msg = "";
        public static string p_un, un, fcm_token, dev_id;
        /// <summary>
        /// Static, so setting a flag through one instance or the static setters is seen by every
        /// instance.
        /// </summary>
        public static bool fetch_data_flag = false, push_user_flag = false, download_docs_flag = false, push_init_flag = false, push_h_flag = false;
        public bool  listen_data_flag = false;
        public bool failuer_db;
        /// <summary>
        /// Lookup lists for IsTableH, IsTableD, IsChildTableH and IsTableClosed. Tables in the h
        /// and d lists keep their id column on insert in GetQuery, and h tables add a date_ match
        /// to their row conditions.
        /// </summary>
        public readonly string[] tables_h_names = { "items_h", "bills_h", "bills2_h", "transactions_h", "transactions_h2" }, tables_d_names = { "customers_d", "transactions_d" }, tables_h_child_names = { "bill_transactions_h", "bill_transactions2_h" }, tables_closed_names = { "bills", "bills2", "items", "transactions" };
        /// <summary>
        /// Joins each parallel per-change array into one string per signature key, so element i of
        /// every array stays at position i after a split on the same character.
        /// </summary>
        private readonly string seperator_char_sql = "^";
        /// <summary>
        /// Whitelist for the "query" action, compared against each whole statement. Some entries
        /// are literal SQL that runs unchanged. The others are keywords that Prepare_Query_List
        /// expands into dated or per-customer deletes and updates built from ref_no.
        /// </summary>
        private static readonly string[] valid_drop = new string[]
        {   
            "drop TRIGGER if EXISTS closing_year_update_items",
            "drop TRIGGER if EXISTS closing_year_delete_tr",
            "drop TRIGGER if EXISTS closing_year_delete_bills",
            "delete_bills",
            "delete_bill_transactions",
            "delete_transactions",
            "delete from cus_limit_h",
            "insert into cus_limit_h select * from cus_limit",
            "insert into cus_limit_h select * from cus_limit  where EXISTS(select 1 from customers b where b.id=cus_id)",
            "delete from cus_limit",
            "delete from transactions where cus_id is null",
            "delete from cus_limit  where EXISTS(select 1 from customers b where b.id=cus_id)",
            "update_transactions_yearly",
            "delete_transactions_yearly",
            "delete_transactions_d_yearly",
            "update_transactions_cus_curr",
            "delete_transactions_cus_curr",
            "delete_transactions_d_cus_curr"
        };
        /// <summary>
        /// In GetQuery, a batch update on one of these tables matches its row by id (account_tree
        /// matches by name) instead of by online_ref2.
        /// </summary>
        public readonly string[] BaseTables = new string[] { "currencyX", "item_type", "groupsX", "cus_type", "branches", "users", "tax", "units", "account_tree", "customers" };//base tables are transfered in batch after fetching data,customers index must be ignored
        /// <summary>
        /// Case-insensitive keys. reset_table_cache replaces it with a new empty dictionary.
        /// </summary>
        static Dictionary<string, HashSet<string>> _nameCache = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>The values of the parameters (@p0, @p1, ...) that the statements of Prepare_Query_List name.</summary>
        public readonly Dictionary<string, object> query_params = new Dictionary<string, object>();
        /// <summary>
        /// The order of steps matters: dev_id must be loaded before fcm_token, because the default
        /// token for a missing "fcm_token" pref is derived from the stored mac plus dev_id.
        /// </summary>
        public firestore_db(fun f, bool fireInit, OnlineStatusForm onlineStatusView)
        {
            this.f = f;
            activity_online_status = onlineStatusView;
            f.excute_query("PRAGMA foreign_keys = ON");
            p_un = SecretStore.LoadPrefs("online_user", "", true).Replace("@gmail.com", "");
            un = SecretStore.LoadPrefs("PREF_ACCOUNT_NAME", "", true).Replace("@gmail.com", "");
            dev_id = Fun3.GetDevId(f);
            fcm_token = SecretStore.LoadPrefs("fcm_token", Protect.encrypt(SecretStore.LoadPrefs("mac", "", true) + dev_id), true);
        }
        public static void SetPushInitFlag(bool flage_) { push_init_flag = flage_; }
        public static bool GetPushInitFlag() { return push_init_flag; }
        public static void SetFetchDataFlag(bool flage_) { fetch_data_flag = flage_; }
        public static bool GetFetchDataFlag() { return fetch_data_flag; }



        public bool HasColName(string table, string colName)
        {
            return f.excute_query($"select count(*) as _id from pragma_table_info('{table}') where name='{colName}'") == "1";

        }

        /// <summary>
        /// Builds a WHERE fragment that selects (opt "in") or excludes (opt "not in") the preset
        /// rows of a table. For example, table "tax" with opt "in" gives "id in(-1,0) ", and any
        /// unlisted table gives "id in (0) ". For groups and currency the fragment compares
        /// (id,name) row values against fixed pairs. For account_tree, opt is only tested for "in"
        /// and chooses between a bare condition and its "not" form.
        /// </summary>
        public string GetBaseCond(string table, string opt)
        {
            string cond = "id " + opt + " (0) ";

            if (table == "groups") cond = "(id,name) " + opt + "(select 0,'عام' union select 1,'عملاء' union select 2,'موردين') ";
            else if (table == "currency") cond = "(id,name) " + opt + "(select 0,'محلي' union select 1,'دولار' union select 2,'سعودي') ";
            else if (table == "cus_type") cond = "id " + opt + "(0,1,2,3,4,5,6,7) ";
            else if (table == "tax") cond = "id " + opt + "(-1,0) ";
            else if (table == "units") cond = "(id " + opt + " (0,1,2,3,4)) ";
            else if (table == "account_tree") cond = (opt.Trim() == "in" ? " " : "not ") + " ( admin in (1) or id in (124)) "; // اضافة حساب الصندوق إلى تنزيله
            else if (table == "customers") cond = "id " + opt + "(select id from customers where id<0) ";
            else if (table == "users") cond = "id " + opt + "(0) and is_active=1 ";


            return cond;
        }

        /// <summary>
        /// Returns 0 on an empty table because of ifnull. int.Parse throws if the query result is
        /// not an integer string.
        /// </summary>
        public static int GetMaxActionId(fun f)
        {
            return int.Parse(f.excute_query("select ifnull(max(id),0) as _id from table_action"));
        }

        /// <summary>
        /// Pairs with GetMaxActionId. Take the maximum id first, run the changes, then call this
        /// method to drop the non-init action rows logged after that point. Rows with init other
        /// than 0 are kept.
        /// </summary>
        public static void RemoveMaxActionId(int maxActionId, fun f)
        {
            f.excute_query(string.Format("delete from table_action where init=0 and id>{0}", maxActionId));

        }

        /// <summary>
        /// Deletes only rows marked param1=2, up to and including the given id.
        /// </summary>
        static public void RemoveMinActionId(int maxActionId, fun f)
        {
            f.excute_query(string.Format("delete from table_action where param1=2 and id<={0}", maxActionId));//بعد التطبيق يتم الحذف اي قبل مجرد التجهيز لا تحذف
        }


        /// <summary>
        /// Only tableCond has its quotes doubled. batch and init are placed in the SQL unquoted, so
        /// they must be numeric literals such as "1" and "0".
        /// </summary>
        static public void InsertAction(fun f, string action, string tableName, string tableCond, string refNo, string batch, string init)
        {
            f.excute_query_("insert into table_action(table_name,table_cond,ref_no,action_,batch_,init) values('" + tableName + "','" + tableCond.Replace("'", "''") + "','" + refNo + "','" + action + "'," + batch + "," + init + ")");
        }

        /// <summary>
        /// Returns the same text InsertAction would run, without running it, so the caller can add
        /// it to a larger statement list.
        /// </summary>
        static public string InsertActionSql(fun f, string action, string tableName, string tableCond, string refNo, string batch, string init)
        {
            return "insert into table_action(table_name,table_cond,ref_no,action_,batch_,init) values('" + tableName + "','" + tableCond.Replace("'", "''") + "','" + refNo + "','" + action + "'," + batch + "," + init + ")";
        }

        /// <summary>
        /// True when the "online_stop" pref is "1" or no online user is stored.
        /// </summary>
        public bool CheckBlock()
        {
            return SecretStore.LoadPrefs("online_stop", "0", true) == "1" || SecretStore.LoadPrefs("online_user", "", true) == "";
        }

        public string GetLastDocId()
        {
            return SecretStore.LoadPrefs("online_doc_id", "", true);
        }



        /// <summary>
        /// Unlike AddSignature2, the json strings are joined as plain text, and dev_id and app_id
        /// are not added. When batch is true, tableCond is filled with "batch" before being joined.
        /// </summary>
        public Dictionary<string, object> AddSignature(string[] tableName, string[] action, string[] json, string[] jsonChild, string[] tableCond, string[] refNo, bool batch)
        {


            var signature = new Dictionary<string, object>
            {
                { "table", string.Join(seperator_char_sql, tableName) },
                { "action", string.Join(seperator_char_sql, action) },
                { "un", un },
                { "p_un", p_un },
                { "fcm_token", fcm_token },
                { "last_user",Fun3.UserId.ToString() },
                { "json", string.Join(seperator_char_sql, json) },
                { "json_c", string.Join(seperator_char_sql, jsonChild) },
                { "ref_no", string.Join(seperator_char_sql, refNo) },

            };
            if (batch)
                tableCond.Fill("batch");
            signature["cond"] = string.Join(seperator_char_sql, tableCond);

            return signature;
        }

        /// <summary>
        /// Takes parallel arrays, where index i of every array describes one change. The json and
        /// json_c strings are joined with '^' and encrypted with fcm_token as key. The caller's
        /// tableCond array is changed in place: entries whose batch flag is "1" become "batch".
        /// </summary>
        public Dictionary<string, object> AddSignature2(string[] tableName, string[] action, string[] json, string[] jsonChild, string[] tableCond, string[] refNo, string[] batch)
        {
            var signature = new Dictionary<string, object>
            {
                { "table", string.Join(seperator_char_sql, tableName) },
                { "action", string.Join(seperator_char_sql, action) },
                { "un", un },
                { "p_un", p_un },
                { "fcm_token", fcm_token },
                { "last_user", Fun3.UserId.ToString() },
                { "dev_id", dev_id },
                { "app_id", firestore_db2.app_id },
            };
            // An encryption failure is rethrown as InvalidOperationException with the original as
            // inner exception, so no signature is returned without encrypted payloads.
            try
            {
                signature["json"] = Protect.encrypt_online(string.Join(seperator_char_sql, json), fcm_token);
                signature["json_c"] = Protect.encrypt_online(string.Join(seperator_char_sql, jsonChild), fcm_token);

            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("EncryptOnline failed", ex);
            }

            // Any batch value other than the string "1" leaves the condition as given.
            for (int i = 0; i < batch.Length; i++)
                if (batch[i] == "1")
                    tableCond[i] = "batch";

            signature["cond"] = string.Join(seperator_char_sql, tableCond);
            signature["ref_no"] = string.Join(seperator_char_sql, refNo);



            // Only share type "2" reports pref changes as user fields. The check reads tableCond
            // after the batch replacement above, so a batched entry holds "batch" and is never
            // collected.
            if (SecretStore.LoadPrefs("online_share_type", "0", true) == "2")
            {
                List<string> update_id_field_list = new List<string>();
                List<string> update_id_value_list = new List<string>();

                for (int i = 0; i < action.Length; i++)
                {
                    if (action[i] == "pref")
                    {
                        // Example: action "pref", table "online_push_init_data", cond "1" collects
                        // field "push_init_data" with value "1".
                        if (tableName[i] == "online_push_init_data" || tableName[i] == "online_push_closed_data")

                            if (tableCond[i] == "1")
                            {
                                update_id_field_list.Add(tableName[i].Replace("online_", ""));
                                update_id_value_list.Add(tableCond[i]);
                            }
                    }

                }
                if (update_id_field_list.Count > 0)
                    SetUserField(update_id_field_list.ToArray(), update_id_value_list.ToArray());

            }

            return signature;
        }
        /// <summary>
        /// True only for the four bill header tables. GetChildTable maps each one to its detail
        /// table.
        /// </summary>
        public bool ParentTable(string table)
        {
            return table == "bills" || table == "bills2" || table == "bills_h" || table == "bills2_h";

        }
        /// <summary>
        /// Counterpart of ParentTable for the four bill detail tables.
        /// </summary>
        public bool ChildTable(string table)
        {
            return table == "bill_transactions" || table == "bill_transactions2" || table == "bill_transactions_h" || table == "bill_transactions2_h";


        }
        public bool IsTableH(string table)
        {
            return tables_h_names.Contains(table);
        }
        public bool IsTableD(string table) //d tables are for sync branches for first use
        {
            return tables_d_names.Contains(table);
        }

        public bool IsTableClosed(string table)
        {
            return tables_closed_names.Contains(table);
        }
        public bool IsChildTableH(string cTable)
        {
            return tables_h_child_names.Contains(cTable);
        }
        /// <summary>
        /// Returns "" for any other table. Because ChildTable("") is false, callers treat non-bill
        /// tables as having no child.
        /// </summary>
        public string GetParentTable(string table)
        {
            if (table == "bill_transactions") return "bills";
            if (table == "bill_transactions2") return "bills2";
            if (table == "bill_transactions_h") return "bills_h";
            if (table == "bill_transactions2_h") return "bills2_h";
            return "";
        }

        public string GetChildTable(string table)
        {
            if (table == "bills") return "bill_transactions";
            if (table == "bills2") return "bill_transactions2";
            if (table == "bills_h") return "bill_transactions_h";
            if (table == "bills2_h") return "bill_transactions2_h";
            return "";
        }

        /// <summary>
        /// Single quotes are doubled. For example, "A1" gives " where online_ref2='A1' ", and ""
        /// gives " where online_ref2='' and online_ref2 is not null ".
        /// </summary>
        public static string GetBillsCond(string online_ref2)
        {
            return " where online_ref2='" + online_ref2.Replace("'", "''") + "'" + (online_ref2 == "" ? " and online_ref2 is not null " : " ");
        }
        /// <summary>
        /// Matches detail rows through their header. For example, ("bills","A1") gives " where
        /// bill_id=(select id from bills  where online_ref2='A1' )".
        /// </summary>
        public static string GetBillTransactionsCond(string p_table, string online_ref2)
        {
            return " where bill_id=(select id from " + p_table + " " + GetBillsCond(online_ref2) + ")";
        }

        /// <summary>
        /// Counts colon-separated parts from the end: for "a:b:c", indx 1 gives "c" and indx 3
        /// gives "a". An indx of 0 or larger than the number of parts throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string GetClosingDate(string ref_no,int indx)
        {
            return ref_no.Split(':')[ref_no.Split(':').Length - indx];
        }
        /// <summary>
        /// Same as indx 1. A ref_no without a colon is returned whole.
        /// </summary>
        public string GetClosingDate(string ref_no)
        {
            return ref_no.Split(':').Last();
        }

        /// <summary>Keeps the value for the statements and gives the name of its parameter.</summary>
        string Param(object value)
        {
            // The name comes from the current count, and entries are removed only by Clear. As a
            // result, each call in one preparation gets a new name, even for a value already
            // added. After Clear, numbering starts again at @p0.
            string name = "@p" + query_params.Count;
            query_params[name] = value;
            return name;
        }

        /// <summary>
        /// Three outcomes. Action "query" filters and expands whitelisted statements. Action
        /// "delete" with a non-blank condition deletes the row whose online_ref2 equals ref_no. Any
        /// other action parses json (header rows) and c_json (child rows) into insert or update
        /// statements. The list can contain " " entries for rows that GetQuery skips.
        /// </summary>
        public List<string> Prepare_Query_List(string table_name,
            string action_, string table_cond_,
            string json, string c_json, string ref_no_)
        {

            List<string> query_full_List = new List<string>();
            // The parameters of the previous list are discarded here, so that list can no longer
            // be run after this call.
            query_params.Clear();

            if (action_ == "query")
            {
                // Pieces are not trimmed, so a statement only passes the exact comparisons below
                // if it has no extra spaces around the semicolons.
                string[] query_list = table_cond_.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                for (int k = 0; k < query_list.Length; k++)
                {
                    // Safety: allow safe create prefixes and the listed drop/delete statements, without quotes
                    var sql = query_list[k];
                    // && binds tighter than ||. A piece passes either as a quote-free "create
                    // table if not exists" statement that ends with "where 1=2" after trimming, or
                    // as an exact valid_drop entry without quotes. The create prefix must be
                    // lowercase.
                    if ((sql.StartsWith("create table if not exists") && !sql.Contains("'") && sql.Trim().EndsWith("where 1=2"))
                         || valid_drop.Contains(sql)
                         && !sql.Contains("'"))
                    {
                        if (sql.StartsWith("delete"))
                        {
                            query_full_List.Add("drop table if EXISTS tmp_max_action_id");
                            query_full_List.Add("create TEMPORARY table tmp_max_action_id as select ifnull(max(id),0) as _id from table_action");

                        }
                        // For the keyword forms, the cutoff value comes from ref_no's
                        // colon-separated parts and is passed as a parameter. The date(...,'-1
                        // day') comparison then removes rows dated up to the day before the
                        // cutoff.
                        if(sql == "delete_bills")
                            query_full_List.Add("delete from bills where  (date_)<=date(" + Param(GetClosingDate(ref_no_)) + ",'-1 day')");//يجب الحذف اولا لتصحيح الرقم المرجعى
                        
                        else
                        
                            if(sql == "delete_bill_transactions")
                            query_full_List.Add("delete from bill_transactions where bill_id in (select id from bills a where  (a.date_)<=date(" + Param(GetClosingDate(ref_no_)) + ",'-1 day'))");
                        
                        else 
                            
                            if(sql == "delete_transactions")
                            query_full_List.Add("delete from transactions where strftime('%Y-%m-%d',substr(date_,7,4)||'-'||substr(date_,4,2)||'-'||substr(date_,1,2)) <=date(" + Param(GetClosingDate(ref_no_)) + ",'-1 day')");
                        
                        else

                            if (sql == "delete_transactions_yearly" || sql== "delete_transactions_d_yearly")
                        {
                            // "_yearly" keywords choose transactions or transactions_d by name.
                            // They read the last ref_no part, which is the same value
                            // GetClosingDate(ref_no_) returns.
                            string table=(sql == "delete_transactions_yearly") ? "transactions" : "transactions_d";
                            // date_ is read as DD-MM-YYYY text: substr 7,4 is the year, 4,2 the
                            // month and 1,2 the day. It is rebuilt as YYYY-MM-DD so that it
                            // compares correctly with SQLite's date().
                            query_full_List.Add("delete from "+ table + " where strftime('%Y-%m-%d',substr(date_,7,4)||'-'||substr(date_,4,2)||'-'||substr(date_,1,2)) <=date(" + Param(GetClosingDate(ref_no_,1)) + ",'-1 day')");
                        }
                        else
                            if (sql == "update_transactions_yearly")
                        {
                            // Marks f1 as 0 only on rows where f1 is null, up to the day before
                            // the cutoff.
                            query_full_List.Add("update transactions set f1=0 WHERE f1 is null and strftime('%Y-%m-%d',substr(date_,7,4)||'-'||substr(date_,4,2)||'-'||substr(date_,1,2)) <=date(" + Param(GetClosingDate(ref_no_,1)) + ",'-1 day')");
                        }
                        else
                            if (sql == "delete_transactions_cus_curr" || sql == "delete_transactions_d_cus_curr")
                        {
                            // For the "_cus_curr" keywords, ref_no parts counted from the end are:
                            // 1 the cutoff date, 2 the customer name, 3 the currency name. A
                            // currency name not found falls back to id 0 through ifnull.
                            string table = (sql == "delete_transactions_cus_curr") ? "transactions" : "transactions_d";
                            // Unlike the yearly form, the cutoff itself is included (<= without
                            // '-1 day'). The newest row, by highest id in transactions for that
                            // customer and currency, is excluded so the customer keeps at least
                            // one row. Each Param call adds a new name, even though the same
                            // customer and currency values repeat.
                            query_full_List.Add("delete from " + table + " where cus_id=(select id from customers where name=" + Param(GetClosingDate(ref_no_,2)) + ") and t_cus_id is  null "
                                    + "and date(strftime('%Y-%m-%d',substr(date_,7,4)||'-'||substr(date_,4,2)||'-'||substr(date_,1,2))) <=" + Param(GetClosingDate(ref_no_,1)) +
                                    $" and curr_id=ifnull((select d.id from currency d where d.name={Param(GetClosingDate(ref_no_, 3))}),0)" +
                                    " and id <>(select max(id) from transactions  where cus_id=(select id from customers where name=" + Param(GetClosingDate(ref_no_, 2)) + ")" +
                                    $" and curr_id=ifnull((select d.id from currency d where d.name={Param(GetClosingDate(ref_no_, 3))}),0))");

                            }
                        else
                            if (sql == "update_transactions_cus_curr")
                        {
                            // Uses the same customer, currency, date and newest-row filter as the
                            // delete above, but sets f1=0 instead of deleting.
                            query_full_List.Add("update transactions set f1=0 WHERE f1 is null and " +
                                    "  cus_id=(select id from customers where name=" + Param(GetClosingDate(ref_no_,2)) + ") and t_cus_id is  null  "
                                    + "and date(strftime('%Y-%m-%d',substr(date_,7,4)||'-'||substr(date_,4,2)||'-'||substr(date_,1,2))) <=" + Param(GetClosingDate(ref_no_,1)) +
                                    $" and curr_id=ifnull((select d.id from currency d where d.name={Param(GetClosingDate(ref_no_, 3))}),0)" +
                                    " and id <>(select max(id) from transactions  where cus_id=(select id from customers where name=" + Param(GetClosingDate(ref_no_, 2)) + ")" +
                                    $" and curr_id=ifnull((select d.id from currency d where d.name={Param(GetClosingDate(ref_no_, 3))}),0))");
                        }
                        else
                            query_full_List.Add(sql);

                        if (sql.StartsWith("delete"))
                        {
                            query_full_List.Add("delete from table_action where init=0 and id>(select b._id from tmp_max_action_id b )");

                        }

                    }
                    // Checked for every piece, whether or not the whitelist accepted it, so that
                    // statements with these two shapes are also accepted for the items table.
                    if(table_name=="items")//حالات خاصة لجدول الاصناف لتصبح مدارة بالكامل عند الجهاز الجديد والحفاظ على الرصيد
                    {
                        // && binds tighter than ||, so either shape alone is enough. The quantity
                        // shape needs exactly six single quotes, a name lookup in its WHERE clause
                        // and a closing quote at the end. The second shape sets online_ref2 only
                        // on rows where it is still null, matched by name.
                        if (sql.StartsWith("update items set o_qty=o_qty+") && CountChar(sql, '\'') == 6 && sql.Contains("where online_ref2=(select id from items where name='") && sql.EndsWith("'")
                            || sql.StartsWith("update items set online_ref2=") && sql.Contains("where online_ref2 is null and name='") && sql.EndsWith("'")
                            ) query_full_List.Add(sql);
                    }
                 

                }


            }
            else
            if (action_ == "delete" && table_cond_.Trim().Length > 0)
            {

                // The row is named by the document's ref_no, as its condition names it.
                query_full_List.Add("delete from  " + table_name + " where online_ref2=" + Param(ref_no_));

            }
            else
            {
                // Both stay null when their string is empty, and then no statements are produced
                // for that part.
                JArray ja = null, jac = null;

                // A parse error in json is not caught here and propagates as a JSON reader
                // exception. c_json errors below are recorded as error 19 first.
                if (!string.IsNullOrEmpty(json))
                    ja = JArray.Parse(json);
                if (!string.IsNullOrEmpty(c_json))
                {
                    try
                    {
                        jac = JArray.Parse(c_json);
                    }
                    catch (Exception ex)
                    {
                        SetError(ex, 19);
                        throw;
                    }
                }

                // Only the four bill header tables have a child table. For any other table the
                // name is "".
                string tableChildName = ParentTable(table_name) ? GetChildTable(table_name) : "";
                // The date_ of each header row is only kept for history tables (h tables). For
                // other tables the closing date passed on is "".
                bool _table_is_table_h = ja != null && (IsTableH(table_name) || IsChildTableH(table_name));
                // Old detail rows are only replaced when a header with a child table is inserted
                // or updated. A plain delete never enters this path.
                bool do_del_child_ = (ParentTable(table_name) && ChildTable(tableChildName) && (action_ == "update" || action_ == "insert"));// حتى لا يحذف التفاصيل بعد الإدخال على المستندين1و2 وإدخال الفاتورة المدارة قبل فواتير المستند 2

                if (ja != null)
                    for (int i = 0; i < ja.Count; i++)
                    {
                        // Each array element must be a JSON object; the cast throws otherwise.
                        JObject jo = (JObject)ja[i];

                        // This runs lookups and inserts immediately, and can advance
                        // sqlite_sequence, even if the returned list is never run.
                        var map = ToHashMap(jo, table_name, jo.Value<string>("online_ref2"), table_cond_, ref_no_);
                        string closingDate = (_table_is_table_h) ? (jo.ContainsKey("date_") ? jo.Value<string>("date_") : "") : "";

                        // GetQuery returns " " for rows whose online_ref2 is missing, empty or
                        // "0", so those rows add a blank entry.
                        query_full_List.Add(GetQuery(table_name, action_, map, jo.Value<string>("online_ref2"), table_cond_, ref_no_, closingDate));//يحذف التفاصيل في حالة الإدخال
                        #region

                        if (jac != null && do_del_child_)
                        {


                            // The detail rows are located through online_ref3 when the header row
                            // has one, otherwise through online_ref2.
                            string c_ref_no = jo.ContainsKey("online_ref3") ? jo.Value<string>("online_ref3") : jo.Value<string>("online_ref2");

                            // The count runs now against current data, so the delete is only
                            // listed when detail rows already exist when the list is prepared.
                            if (Db.Instance.ScalarInt64(f, "select count(*) as _id from " + tableChildName + " " + GetBillTransactionsCond(table_name, c_ref_no), 0L) != 0L)
                            {
                                string _cu_sql = "delete from " + tableChildName + " " + GetBillTransactionsCond(table_name, c_ref_no);
                                // For history detail tables, only the details of the same date_ as
                                // the header are removed.
                                if (IsChildTableH(tableChildName))
                                    _cu_sql += " and date_=" + Param(closingDate);
                                query_full_List.Add(_cu_sql);

                            }
                        }
                        #endregion
                    }

                // Detail rows are handled after every header row, so their statements follow the
                // header inserts. The bill_id subqueries then find the new header ids.
                if (jac != null)
                    for (int j = 0; j < jac.Count; j++)
                    {
                        JObject jo = (JObject)jac[j];

                        var map = ToHashMap(jo, tableChildName, jo.Value<string>("online_ref2"), table_cond_, ref_no_);
                        // The history check uses the header table name, so for bills_h the date_
                        // of each detail row is used.
                        string closingDate = (IsTableH(table_name) || IsChildTableH(table_name)) ? (jo.ContainsKey("date_") ? jo.Value<string>("date_") : "") : "";

                        // Example: action "update" on bills makes every bill_transactions row an
                        // insert. The old rows are removed by the delete listed above when they
                        // exist.
                        string query_type = ChildTable(tableChildName) && action_ == "update" ? "insert" : action_;//في حالة التعديل للمستندات المدارة يتم إدخال الفاتورة مباشرة

                        query_full_List.Add(GetQuery(tableChildName, query_type, map, jo.Value<string>("online_ref2"), table_cond_, ref_no_, closingDate));
                    }
            }
            return query_full_List;

        }

        /// <summary>
        /// Replaces the cache with a new empty dictionary. The change affects every instance,
        /// because the field is static.
        /// </summary>
        public void reset_table_cache()
        {
            _nameCache = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A null string counts 0.
        /// </summary>
        public long CountChar(string s, char c)
        {
            return (s == null) ? 0 : s.Count(ch => ch == c);
        }

        /// <summary>
        /// Builds one statement for one row. A row is matched by online_ref2, except detail tables,
        /// which match through their header, and history tables, which add date_. Only "insert" and
        /// "update" produce SQL; any other action returns " ". The map values are already SQL
        /// expressions or parameter names, so they are placed unquoted.
        /// </summary>
        public string GetQuery(string table_name, string action_, Dictionary<string, object> map,
                               string online_ref2, string table_cond_, string ref_no_, string date_)
        {
            // These rows are skipped before any parameter is added.
            if (string.IsNullOrEmpty(online_ref2) || online_ref2 == "0") return " ";

            // 1) تجهيز الشرط حسب الحالة
            string my_cond = " where online_ref2=" + Param(online_ref2) + " ";
            string parentTable = GetParentTable(table_name);
            // In the header condition the online_ref2 value is embedded as an escaped literal, not
            // as a parameter.
            if (ChildTable(table_name))
            {
                my_cond = GetBillTransactionsCond(parentTable, online_ref2);
                if (IsChildTableH(table_name))
                    my_cond += " and date_=" + Param(date_) + " ";
            }
            else
            if (table_name == "transactions_h" || table_name == "transactions_h2")
                my_cond = " where online_ref2=" + Param(online_ref2) + " and date_=" + Param(date_) + " ";

            // 2) استخراج المفاتيح دفعة واحدة
            var keys = map.Keys.ToList();

            // 3) بناء الاستعلام
            if (action_ == "insert")
            {
                // أعمدة وقيم دفعة واحدة
                string cols = "", vals = "";
                // Detail and d tables use a plain insert. Every other table uses "insert or
                // ignore", so in SQLite a row that breaks a unique constraint is skipped without
                // an error.
                string query_ = (ChildTable(table_name) || IsTableD(table_name))
                        ? "insert into " + table_name + " ("
                        : "insert or ignore into " + table_name + " (";
                foreach (var k in keys)
                {
                    // A key is kept unless one of these rules drops it. id is dropped except for
                    // account_tree, users, h and d tables, and unit_item always drops "id". g_id
                    // and t_g_id are dropped for transactions tables. Detail tables drop
                    // online_ref2. Some columns are dropped for the bills2 and bill_transactions2
                    // families, and cash_id, curr_mod and del_date are kept only if HasColName
                    // finds them. The first_year patch drops online_ref3 for bills. Each
                    // HasColName check reached runs a query.
                    if ((
                        (!k.Equals("id", StringComparison.OrdinalIgnoreCase) || table_name == "account_tree" || table_name == "users" || IsTableH(table_name) || IsTableD(table_name)) &&
                        (k != "id" || table_name != "unit_item") &&
                        ((!k.Equals("g_id", StringComparison.OrdinalIgnoreCase) && !k.Equals("t_g_id", StringComparison.OrdinalIgnoreCase)) || (table_name != "transactions" && table_name != "transactions_d")) &&
                        (!ChildTable(table_name) || k != "online_ref2") &&
                        ((k != "paid_amount" || (table_name != "bills2" && table_name != "bills2_h"))) &&
                        ((k != "curr_mod" || table_name != "bills2")) &&
                        ((k != "u_cost2" || (table_name != "bill_transactions2" && table_name != "bill_transactions2_h"))) &&
                        ((k != "cash_id" || ((table_name != "bill_transactions2" && table_name != "bill_transactions2_h") || HasColName(table_name, "cash_id")))) &&
                        ((k != "curr_mod" || (table_name != "bills2_h" || HasColName(table_name, "curr_mod")))) &&
                        ((k != "del_date" || ((table_name != "customers_d" && table_name != "transactions_d") || HasColName(table_name, "del_date")))) &&
                        (ref_no_ != "patch#first_year" || ((table_name != "bills" && table_name != "bills2") || k != "online_ref3"))
                       ))
                    {
                        cols += k + ",";
                        // On the first_year patch, bills keep the online_ref2 column but take its
                        // value from online_ref3. If the map has no online_ref3 key, the lookup
                        // throws KeyNotFoundException.
                        if (ref_no_ == "patch#first_year")
                        {
                            if ((table_name == "bills" || table_name == "bills2"))
                            {
                                if(k== "online_ref2")
                                {
                                    vals += map["online_ref3"]?.ToString() + ",";
                                    continue;
                                }
                            }
                        }

                        // On the patch, transactions wrap "out" in abs(). For example, a map value
                        // of "@p7" becomes "abs(@p7)".
                        if (ref_no_ == "patch#first_year" && table_name == "transactions" && k == "out")
                            vals += $"abs({map["out"]}),";
                        else
                            vals += map[k]?.ToString() + ",";
                    }
                }
                cols = cols.TrimEnd(',');
                vals = vals.TrimEnd(',');
                // Example: for items with the map {id:@p0, name:@p1, online_ref2:@p2}, id is
                // dropped, giving "insert or ignore into items (name,online_ref2) values(@p1,@p2);
                // ".
                return query_ + cols + ") values(" + vals + "); ";
            }

            if (action_ == "update")
            {
                // Each assignment is written as " column=value". Key case is kept as the map holds
                // it.
                string assigns = "";
                foreach (var k in keys)
                {
                    // id is never assigned, whatever the letter case.
                    if (k.Equals("id", StringComparison.OrdinalIgnoreCase))
                        continue;

                    if (ChildTable(table_name) && k == "online_ref2") continue;

                    if (k == "paid_amount" && table_name == "bills2") continue; //حذف حقل المدفوع إذا كان جدول فواتير العملة                     

                    if (k == "curr_mod" && table_name == "bills2") continue;
                                     
                    if (k == "u_cost2" && table_name == "bill_transactions2") continue;

                    if ((k.Equals("g_id", StringComparison.OrdinalIgnoreCase) || k.Equals("t_g_id", StringComparison.OrdinalIgnoreCase)) &&
                        (table_name == "transactions" || table_name == "transactions_d")) continue;

                    assigns += $" {k}={map[k]},";
                }
                assigns = assigns.TrimEnd(',');

                // A batch update on a base table matches by map["id"], or by map["name"] for
                // account_tree. The map must contain that key, or the lookup throws
                // KeyNotFoundException.
                if (table_cond_ == "batch" && Fun3.FindStringInArray(BaseTables, table_name))
                {
                    if (table_name == "account_tree")
                        return $"update {table_name} set {assigns} where name={map["name"]}; ";                        
                    else
                        return $"update {table_name} set {assigns} where id={map["id"]}; ";
                    
                }


                // Batch updates on other tables use the online_ref2 or header condition built
                // above.
                if (table_cond_ == "batch")
                    return "update " + table_name + " set " + assigns + " " + my_cond + "; ";
                // For groups, "update or ignore" makes SQLite skip a row whose new values would
                // break a unique constraint.
                if (table_name == "groups")
                    return "update or ignore " + table_name + " set " + assigns + " " + my_cond + "; ";

                return "update " + table_name + " set " + assigns + " " + my_cond + "; ";
            }

            return " ";
        }


        /// <summary>
        /// Converts one JSON row into a case-insensitive map of column name to SQL expression.
        /// Plain values become parameter names. JSON null becomes the literal null. Fields ending
        /// in "_name_" become id subqueries by name, and many of them insert the name into its
        /// lookup table first. bill_id and similar fields are resolved through the header table by
        /// online_ref2.
        /// </summary>
        public Dictionary<string, object> ToHashMap(JObject jo, string table_name, string online_ref2, string table_cond_, string ref_no_ = "")
        {
            var hm = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            foreach (var prop in jo.Properties())
            {
                var fname = prop.Name;
                var jToken = prop.Value;
                object fvalue = (jToken.Type == JTokenType.Null) ? "null" : jToken.ToString();
                
                try
                {

                    #region sub tables connect
                    #region skip
                    // The id is dropped (any case) for transactions_d, customers_d and groups, so
                    // it never reaches the map.
                    if (fname.ToLower() == "id")
                    {
                        if (table_name == "transactions_d" || table_name == "customers_d" || table_name == "groups")
                            continue;
                    }

                    #endregion

                    if (fname == "cus_name_" || fname == "t_cus_name_" || fname == "cash_name_" || fname == "fund_name_" || fname == "cost_name_")  //بالنسبة لجدول الحركات البند المالى لا يتأثر
                    {
                        if (table_name == "transactions_d" || table_name == "transactions")
                        {
                            // When the row names a group, the customer is looked up by both
                            // customer name and group name. Otherwise only the name is used,
                            // through customers_v.
                            if ((jo.ContainsKey("g_name_") || jo.ContainsKey("t_g_name_")) && (fname == "cus_name_" || fname == "t_cus_name_"))
                                {
                                    var g_name = (fname == "cus_name_") ? (string)jo["g_name_"] : (string)jo["t_g_name_"];
                                    // transactions resolve customers against customers;
                                    // transactions_d resolve against customers_v.
                                    var mtable = (table_name == "transactions") ? "customers" : "customers_v";
                                    string cus_name = Param(fvalue), group_name = Param(g_name);

                                    // The query passes query_params as filled so far, so cus_name
                                    // and group_name are bound.
                                    long result = Db.Instance.ScalarInt64(f, $@"select ifnull((select a.id as _id from {mtable} a,groups b where a.g_id=b.id and a.name={cus_name} and b.name={group_name}),0) as _id", 0L, query_params);

                                    #region
                                    // Only for non-batch transactions with a real customer and
                                    // group name: the group is inserted if missing, then the
                                    // customer with that group. result stays 0, so the value below
                                    // becomes the name subquery, which finds the new customer when
                                    // the statement runs.
                                    if (table_name == "transactions" && (table_cond_ != "batch") && fvalue.ToString() != "null" && g_name != "null" && result == 0)
                                    {
                                        InsertName("groups", g_name);
                                        f.excute_query($"insert or ignore into customers (name,g_id) values({cus_name},(select b.id from groups b where b.name={group_name}))", query_params);
                                    }
                                    #endregion
                                    if (result == 0)
                                        fvalue = $"(select id from {mtable} where name={cus_name})";
                                    else
                                        fvalue = result;

                                }
                            else
                                fvalue = $"(select id from customers_v where name={Param(fvalue)})";
                        }
                        else
                        {
                            // Outside the transactions tables, every name in this group, including
                            // cash, fund and cost names, is inserted into customers and resolved
                            // from there.
                            InsertName("customers", fvalue?.ToString() ?? "");
                            fvalue = $"(select id from customers where name={Param(fvalue)})";
                        }
                    }
                    else if (fname == "curr_name_" || fname == "p_curr_name_" || fname == "c_curr_name_")
                    {
                        // InsertName adds the currency now if no row has that name, so the
                        // subquery finds a row when the statement runs. The lookups below follow
                        // the same pattern, except those for account_tree and account_tree_type.
                        InsertName("currency", fvalue?.ToString() ?? "");
                        fvalue = $"(select id from currency where name={Param(fvalue)})";

                    }
                    else if (fname == "cus_type_name_")
                    {
                        InsertName("cus_type", fvalue?.ToString() ?? "");
                        fvalue = $"(select id from cus_type where name={Param(fvalue)})";
                    }
                    else if (fname == "g_name_" || fname == "t_g_name_")
                    {
                        InsertName("groups", fvalue?.ToString() ?? "");
                        fvalue = $"(select id from groups where name={Param(fvalue)})";
                    }
                    else if (fname == "br_name_" || fname == "to_br_name_" || fname == "o_br_name_")
                    {
                        InsertName("branches", fvalue?.ToString() ?? "");
                        fvalue = $"(select id from branches where name={Param(fvalue)})";
                    }
                    else if (fname == "user_name_" || fname == "last_user_name_")
                    {
                        InsertName("users", fvalue?.ToString() ?? "");
                        fvalue = $"(select id from users where name={Param(fvalue)})";
                    }
                    else if (fname == "unit_name_" || fname == "base_unit_name_")
                    {
                        InsertName("units", fvalue?.ToString() ?? "");
                        fvalue = $"(select id from units where name={Param(fvalue)})";
                    }
                    else if  (fname == "item_name_" || fname == "item_h_name_")
                    {
                        InsertName("items", fvalue?.ToString() ?? "");
                        fvalue = $"ifnull((select id from items where name={Param(fvalue)}),null)";
                    }
                        else
                    if (fname == "item_type_name_")
                    {
                        InsertName("item_type", fvalue?.ToString() ?? "");
                        fvalue = $"(select id from item_type where name={Param(fvalue)})";
                    }
                    else
                    if (fname == "acc_p_name_" || fname == "parent_name_")
                    {
                        // No row is inserted here. A name not found gives 0 through ifnull.
                        fvalue = $"(ifnull((select id from account_tree where name={Param(fvalue)}),0))";
                    }
                    else
                    if (fname == "p_id_ref2_")
                    {
                        fvalue = $"(ifnull((select id from account_tree_type where name={Param(fvalue)}),0))";
                    }
                    else
                        if (fname == "p_id_ref_")
                    {
                        // One parameter serves both lookups. The result is the parent id followed
                        // by (number of its children + 1), joined as text. For example, parent 5
                        // with 2 children gives '5'||3, which is "53". It is stored under key
                        // "id".
                        string name = Param(fvalue);
                        fvalue = "(" + $"ifnull((select id from account_tree where name={name}),0)||" +
                                    "(SELECT count(*)+1 as _id from account_tree where parent_id=(" + $"ifnull((select id from account_tree where name={name}),0)))" + ")";
                    }
                    else
                            if (fname == "tax_name_")
                    {
                        InsertName("tax", fvalue?.ToString() ?? "");
                        fvalue = $"(select id from tax where name={Param(fvalue)})";
                    }
                    else
                
                    if (fname == "bill_id" && table_name == "bill_transactions")
                    {
                        // The header is located by the online_ref2 argument passed to this method,
                        // not by the value of bill_id in the JSON.
                        fvalue = "(select id from bills where online_ref2=" + Param(online_ref2) + ")";
                    }
                    else
                    if (fname == "id2_ref_" && ParentTable(table_name))
                    {
                        // Resolves a reference to another row of the same header table. It is
                        // stored under key "id2".
                        fvalue = $"(select id from {table_name} where online_ref2={Param(fvalue)})";
                    }
                    else
                        if (fname == "bill_id" && table_name == "bill_transactions2")
                    {
                        fvalue = "(select id from bills2 where online_ref2=" + Param(online_ref2) + ")";
                    }
                    else
                    if (fname == "bill_id" && table_name == "bill_transactions_h")
                    {
                        fvalue = "(select id from bills_h where online_ref2=" + Param(online_ref2) + ")";
                    }
                    else
                        if (fname == "bill_id" && table_name == "bill_transactions2_h")
                    {
                        fvalue = "(select id from bills2_h where online_ref2=" + Param(online_ref2) + ")";
                    }
                    else
                        if (fname == "amount" && table_name == "bills" && ref_no_ == "patch#first_year")
                    {
                        // On the first_year patch, bill amounts are stored as absolute values.
                        fvalue = $"abs({Param(fvalue)})";
                    }
                    else //في حالة تعديل الاصناف تجنب التكرار في حال تكرار اسم الصنف لأن المعرف هنا مركب من التاريخ والاسم
                    if (fname == "id" && table_name == "items_h")
                    {
                        // The id is resolved from items using the name and date_ of the same JSON
                        // row, so both fields must be present for a match.
                        var name = jo.Value<string>("name");
                        var date = jo.Value<string>("date_");
                        fvalue = "(select id from items where name=" + Param(name) + " and date_=" + Param(date) + ")";
                    }
                    else
                        if (fname == "id_id" && table_name == "customers_d")
                    {
                        // Reserves the next customers id immediately by reading sqlite_sequence
                        // plus one and writing it back. Each row uses up one number even if its
                        // statement never runs. The value is stored under key "id".
                        fvalue = f.excute_query("select seq+1 as _id from sqlite_sequence where name='customers'");
                        f.excute_query("update sqlite_sequence set seq=seq+1 where name='customers'");
                    }
                    else
                        if (fname == "id_id" && table_name == "transactions_d")
                    {
                        // Same reservation, against the transactions sequence.
                        fvalue = f.excute_query("select seq+1 as _id from sqlite_sequence where name='transactions'");
                        f.excute_query("update sqlite_sequence set seq=seq+1 where name='transactions'");
                    }
                    else
                        #region
                        if (fname == "tr_name_" && table_name == "rep_trans")
                    {
                        fvalue = $"(select id from transactions where online_ref2={Param(fvalue)})";
                    }
                    else
                        if (fname == "status" && table_name == "rep_trans")
                    {
                        // The status of rep_trans rows is replaced with the literal -1 whatever
                        // the JSON holds.
                        fvalue = "-1";
                    }
                    #endregion
                    else if ((string)fvalue == "null")
                    {
                        // The value stays as the SQL literal null rather than becoming a
                        // parameter.
                        fvalue = "null";
                    }
                    else
                    {
                        // Every other value is passed as a parameter, so its text is bound, not
                        // spliced into the SQL.
                        fvalue = Param(fvalue);
                    }
                    #endregion
                }
                catch(Exception ex)
                {
                    // Recorded as error 17 and rethrown, so the whole Prepare_Query_List call
                    // stops.
                    SetError(ex, 17);
                    throw;
                }

                // "_name_" becomes "_id" and the key is lower-cased. For example, "cus_name_"
                // becomes "cus_id", "base_unit_name_" becomes "base_unit", "item_h_name_" becomes
                // "item_id", and "in" is bracketed as "[in]" because IN is an SQL keyword.
                // "p_id_ref_" contains no "_name_", so the explicit mapping turns it into "id".
                var hkey = fname.Replace("_name_", "_id").ToLowerInvariant();
                // معالجة الأسماء الخاصة
                if (hkey == "base_unit_id" || hkey == "base_unit_name") hkey = "base_unit";
                else if (hkey == "last_user_id") hkey = "last_user";
                else if (hkey == "in") hkey = "[in]";
                else if (hkey == "p_id_ref_") hkey = "id";
                else if (hkey == "p_id_ref2_") hkey = "p";
                else if (hkey == "id2_ref_") hkey = "id2";
                else if (hkey == "id_id") hkey = "id";
                else if (hkey == "item_h_id") hkey = "item_id";

                // A later property that maps to the same key overwrites the earlier one. For
                // example, "id" followed by "p_id_ref_" keeps the computed id.
                hm[hkey] = fvalue;
            }

            return hm;
        }

        /// <summary>
        /// Runs its check and insert at once, through the query_params dictionary shared with the
        /// statements being prepared. The parameter it adds stays in that dictionary. Blank values
        /// and the text "null" are ignored.
        /// </summary>
        public void InsertName(string table, string value)
        {

            if (string.IsNullOrWhiteSpace(value) || value == "null") return;
            string name = Param(value);
            if (table == "users")
            {
                // The insert runs when no user row has both name and user_name equal to the value.
                if (f.excute_query("select count(*) as _id from users where name="
                    + name + " and user_name=" + name + " ", query_params) == "0")//null,email,يخزن فقط الاسم عند الاستيراد من مزامنة السحابة وإذا كان الاسم والاسم على شبكة الانترنت متطابقان
                    f.excute_query("insert or ignore into users (name,user_name) values(" + name + "," + name + ")", query_params);
            }//[name] email–nullable unique user_name–unique            
            else if (Db.Instance.ScalarInt64(f, "select count(*) as _id from " + table + " where name="
                       + name, 0L, query_params) == 0L)
            {
                f.excute_query("insert or ignore into " + table + " (name) values(" + name + ")", query_params);
            }
        }


        #region checkParams


        /// <summary>
        /// The pref holds a Unix time in milliseconds, and the result is whole minutes with both
        /// divisions truncating. For example, 90,000 ms ago gives 90 s, which gives 1 minute. A
        /// stored 0 returns 0. A value that is not numeric makes long.Parse throw.
        /// </summary>
        public int GetDiffParamMins(string pref_last_name)
        {

            long online_last = long.Parse(SecretStore.LoadPrefs(pref_last_name, "0", true));
            if (online_last == 0) return 0;
            long current_date_time = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            long diffMilliseconds = current_date_time - online_last;

            // تحويل الفرق إلى ثواني
            long diffSeconds = diffMilliseconds / 1000;

            // تحويل الثواني إلى دقائق
            int diffMinutes = (int)(diffSeconds / 60);

            return diffMinutes;
        }

        /// <summary>
        /// True while fewer minutes than the configured interval have passed since the matching
        /// "online_last_" pref. With the default interval "0" it is false, because the minutes are
        /// never below 0 for a past time.
        /// </summary>
        public bool CheckConfParam(string param_name)
        {
            int sync_online_param = int.Parse(SecretStore.LoadPrefs("online_param_" + param_name, "0", true));
            return GetDiffParamMins("online_last_" + param_name) < sync_online_param;

        }
        /// <summary>
        /// When the interval has not passed, it returns without doing anything. Otherwise it stores
        /// the current time as the last read. A failure to save is recorded as error 18.
        /// </summary>
        public void ReadConfParams()
        {
            if (CheckConfParam("read_conf")) return;
            try
            {
                SecretStore.SavePrefs("online_last_read_conf", DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString(), true);
            }
            catch (Exception err2)
            {
                SetError(err2, 18);
            }

        }




        #endregion
        /// <summary>
        /// Keeps at most 30 characters of the message. For example, seq 19 appends "\nError19:"
        /// followed by that text. The status form, if any, then shows the whole accumulated
        /// err_msg, and progress is hidden.
        /// </summary>
        public void SetError(Exception ex, int seq)
        {
            if (ex.Message == null) return;
            string txt = ex.Message;
            txt = (txt != null && txt.Length > 30) ? txt.Substring(0, 30) : txt;

            err_msg += "\nError" + seq.ToString() + ":" + txt;
            activity_online_status?.set_message(err_msg);
            ShowProgress(false);
        }
        /// <summary>
        /// Appends the full text. Only this message is sent to the form through UI, and
        /// activity_online_status is used without a null check.
        /// </summary>
        public void SetError(string err)
        {
            err_msg += "\n" + err;
            UI(() => { activity_online_status.SetMessage(err); });
            ShowProgress(false);
        }

        public void SetInfo(string msg)
        {
            if (activity_online_status != null)
                activity_online_status.SetMessage2(msg);
        }
        /// <summary>
        /// The toast is shown through UI, which is given the call as a delegate.
        /// </summary>
        public void SetAlertStatus(string msg)
        {
            if (string.IsNullOrEmpty(msg)) return;
            UI(() => ToastForm.ShowToast(msg, 1000));
        }

        /// <summary>
        /// With a status form the toast goes through UI. Without one it is shown directly on the
        /// calling thread.
        /// </summary>
        public void SetAlertStatus2(string msg)
        {
            if (string.IsNullOrEmpty(msg)) return;
            if (activity_online_status!=null)
            UI(() => ToastForm.ShowToast(msg, 1000));
            else
                
                ToastForm.ShowToast(msg, 1000);
        }

        /// <summary>
        /// Does nothing when no status form is attached.
        /// </summary>
        public void ReloginClient()
        {
            if (activity_online_status == null) return;
            Fun3.GetActiveUsers(f);

        }
        /// <summary>
        /// Needs a status form. It calls CheckDataFields(false), which stores the refresh time.
        /// </summary>
        public void RefreshDataStatus()
        {
            if (activity_online_status == null) return;
            CheckDataFields(false);

            bool licBranch = SecretStore.LoadPrefs("online_push_init_date", "0", true) == "1";

        }

        public void ShowProgress(bool show)
        {
            if (activity_online_status != null)
                activity_online_status.SetProgress(show);
        }


        /// <summary>
        /// Returns early when un is "0", fcm_token is null or the share type is not "2". With
        /// once_day, it also returns early when today's date is already stored and TestUsers2 is
        /// false. Otherwise it stores today's date.
        /// </summary>
        public void check_user_fields(bool once_day)
        {
            string[] fields_list = new string[] { "status", "fcm", "ts", "block", "email", "max_dev" };

            if (un == "0" || fcm_token == null) return;

            if (SecretStore.LoadPrefs("online_share_type", "0", true) != "2") return;

            string current_date_format = Fun3.GetCurrentDateF("dd-MM-yyyy");
            if (once_day && SecretStore.LoadPrefs("online_date_done", "", true) == current_date_format && !Fun3.TestUsers2(f))
            {
                return;
            }


            try
            {

                if (once_day)
                    SecretStore.SavePrefs("online_date_done", current_date_format, true);



            }
            catch (Exception ex)
            {
                SetError(ex, 10);
            }


        }

        public void ShowAlertConfirm(string email)
        {

            SecretStore.SavePrefs("online_client", true, true);
            SecretStore.SavePrefs("online_client_confirm", true, true);
            SecretStore.SavePrefs("online_client_confirm_un", un, true);
            SecretStore.SavePrefs("online_user", (email ?? "").Replace("@gmail.com", ""), true);

        }

        /// <summary>
        /// With once_check, the stamp includes hour and minute ("dd-MM-yyyy HHm"), so the method
        /// runs at most once per minute unless TestUsers2 is true. Without once_check, it stores
        /// the refresh time in Unix milliseconds. Errors are recorded as error 11.
        /// </summary>
        public void CheckDataFields(bool once_check)
        {
            try
            {
                if (un == "0" || fcm_token == null) return;

                string current_date_format = Fun3.GetCurrentDateF("dd-MM-yyyy HHm");
                if (once_check && SecretStore.LoadPrefs("online_date_data_done", "", true) == current_date_format && !Fun3.TestUsers2(f))
                    return;

                if (once_check)
                    SecretStore.SavePrefs("online_date_data_done", current_date_format, true);
                else
                    SecretStore.SavePrefs("online_refresh_data_status", DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString(), true);

            }
            catch (Exception ex)
            {
                SetError(ex, 11);

            }


        }

        public void SetUserField(string[] field_id, string[]  field_value)
        {

        }







      



     



       
        /// <summary>
        /// True only when the response contains "Cannot delete". Null or empty responses give
        /// false.
        /// </summary>
        public bool ExcludeErr(string resp)
        {

            if (string.IsNullOrEmpty(resp)) return false;
            if (resp.Contains("Cannot delete")) return true;  // يحذف لانه محذوف اصلا
            return false;
        }






    }


}
