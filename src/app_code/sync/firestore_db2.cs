/*
 * Syncs with a REST server through RestSharp. Sync creates the client in mSocket, then fetches the
 * user record for the account name or creates one. It stores the user's and the parent's data as
 * encrypted prefs, builds firestore_db, creates the sync triggers and runs Pull, then Push. Pull
 * applies documents from other devices, newer than the last one seen, to SQLite. Push collects
 * unsent table_action rows into one document, posts it and marks them sent. FetchUsersAsync and
 * AddUserAsync use the mSocket that Sync created. UI runs status updates on the status form's
 * thread.
 */
using Market_Customers.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Market_Customers.app_code.sync.YourApp.Online
{
    /// <summary>
    /// The connection to the sync server (Settings.sync_server_uri) and the sync of this device:
    /// it signs in as PREF_ACCOUNT_NAME, pulls the other devices' change documents and applies
    /// them, then pushes the changes table_action recorded here.
    /// </summary>
    public static class firestore_db2
    {
        public static string app_id = "Market_Customers";
        /// <summary>
        /// Replaced by each Sync and used by Call for every request.
        /// </summary>
        public static RestClient mSocket;
        /// <summary>
        /// Kept between calls; Sync replaces it only when it is given a non-null view.
        /// </summary>
        public static OnlineStatusForm activity_online_status;
        public static firestore_db fire_db;

        /// <summary>The JSON of the rows that table_action names, by the action's id (column action_id_).</summary>
        static readonly string[] PushSelects =
        {
            "select t.id action_id_, a.name, a.gsm, g.name g_name_, a.online_ref2 from table_action t join customers a on a.online_ref2=t.ref_no left join groups g on g.id=a.g_id where t.init=0 and t.table_name='customers'",
            "select t.id action_id_, c.name cus_name_, cg.name g_name_, tc.name t_cus_name_, tg.name t_g_name_, cur.name curr_name_, a.[in] as [in], a.out, a.date_, a.remarks, a.online_ref2 from table_action t join transactions a on a.online_ref2=t.ref_no left join customers c on c.id=a.cus_id left join groups cg on cg.id=c.g_id left join customers tc on tc.id=a.t_cus_id left join groups tg on tg.id=tc.g_id left join currency cur on cur.id=a.curr_id where t.init=0 and t.table_name='transactions'",
            "select t.id action_id_, a.name, a.online_ref2 from table_action t join groups a on a.online_ref2=t.ref_no where t.init=0 and t.table_name='groups'",
            "select t.id action_id_, a.name, a.curr_type, a.online_ref2 from table_action t join currency a on a.online_ref2=t.ref_no where t.init=0 and t.table_name='currency'"
        };

        /// <summary>Runs on the status screen's thread when it is shown, else at once.</summary>
        public static void UI(Action action)
        {
            OnlineStatusForm view = activity_online_status;
            // BeginInvoke queues the action without waiting for it. Without a created handle, or
            // when already on the form's thread, the action runs synchronously.
            if (view != null && view.IsHandleCreated && view.InvokeRequired)
                view.BeginInvoke(action);
            else
                action();
        }

        static string Un(string email) => (email ?? "").Replace("@gmail.com", "");

        /// <summary>Reads the server's JSON, keeping its times as the text it sent.</summary>
        static JToken Parse(string json) => JsonConvert.DeserializeObject<JToken>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });

        static IRestResponse Call(Method method, string resource, object body = null)
        {
            var request = new RestRequest(resource, method);
            if (body != null)
                request.AddParameter("application/json", JsonConvert.SerializeObject(body), ParameterType.RequestBody);
            return mSocket.Execute(request);
        }

        static JObject GetUser(string un)
        {
            // Escaping keeps a name with spaces or "/" as a single path segment.
            IRestResponse response = Call(Method.GET, "users/" + Uri.EscapeDataString(un));
            // 404 means the user does not exist, and Sync then creates one. Any other status
            // except 200 throws with the transport error or the response body.
            if (response.StatusCode == HttpStatusCode.NotFound)
                return null;
            if (response.StatusCode != HttpStatusCode.OK)
                throw new InvalidOperationException(response.ErrorMessage ?? response.Content);
            return (JObject)Parse(response.Content);
        }

        /// <summary>
        /// Shows the error in red on the status screen, where it stays until a sync succeeds; "Error: "
        /// stands once before it (Mono's own network errors already begin with it).
        /// </summary>
        static void ShowError(string message)
        {
            if (!message.StartsWith("Error"))
                message = "Error: " + message;
            UI(() => activity_online_status?.SetMessage2("\n" + message));
        }

        /// <summary>
        /// One sync: the user's record (an account with none becomes its own parent, the server;
        /// one that a parent added becomes its client), the account's key, then pull and push.
        /// </summary>
        public static bool Sync(fun f, OnlineStatusForm view)
        {
            if (view != null)
                activity_online_status = view;
            // The account email is stored encrypted; Un reduces it to the name the server uses as
            // the user key.
            string un = Un(SecretStore.LoadPrefs("PREF_ACCOUNT_NAME", "", true));
            if (un.Length == 0)
            {
                ShowError("no account");
                return false;
            }
            try
            {
                mSocket = new RestClient(Settings.Default.sync_server_uri);
                JObject user = GetUser(un);
                if (user == null)
                {
                    // The key is the saved fcm_token, or, when none is saved, a value built from
                    // the stored mac and the device id.
                    string key = SecretStore.LoadPrefs("fcm_token", Protect.encrypt(SecretStore.LoadPrefs("mac", "", true) + Fun3.GetDevId(f)), true);
                    IRestResponse created = Call(Method.POST, "users", new Dictionary<string, object>
                    {
                        { "un", un }, { "p_un", un }, { "status", 1 }, { "fcm", key }, { "ts", DateTime.UtcNow.AddYears(1).ToString("yyyy-MM-ddTHH:mm:ssZ") },
                        { "block", 0 }, { "email", SecretStore.LoadPrefs("PREF_ACCOUNT_NAME", "", true) }, { "max_dev", 3 }
                    });
                    // The reply body is taken as the new user record and goes through the same
                    // checks as a fetched one.
                    user = (JObject)Parse(created.Content);
                }
                // The nullable cast turns a missing "block" into null, so only an explicit 1
                // blocks the account.
                if ((int?)user["block"] == 1)
                {
                    ShowError("blocked");
                    return false;
                }
                string p_un = (string)user["p_un"];
                // For a client, fcm and max_dev come from the parent's record, so every user of an
                // account saves the parent's key as fcm_token.
                JObject parent = p_un == un ? user : GetUser(p_un);
                SecretStore.SavePrefs("fcm_token", (string)parent["fcm"], true);
                SecretStore.SavePrefs("online_users_un", un, true);
                SecretStore.SavePrefs("online_users_p_un", p_un, true);
                SecretStore.SavePrefs("online_users_ts", (string)user["ts"], true);
                SecretStore.SavePrefs("online_users_max_dev", (string)parent["max_dev"], true);
                // Only an account that is its own parent is marked as the server.
                if (p_un == un)
                {
                    SecretStore.SavePrefs("online_server", true, true);
                    SecretStore.SavePrefs("online_user", un, true);
                }
                fire_db = new firestore_db(f, true, activity_online_status);
                // For a client, ShowAlertConfirm runs with the parent's name, and then
                // firestore_db is built again.
                if (p_un != un)
                {
                    fire_db.ShowAlertConfirm(p_un);
                    fire_db = new firestore_db(f, true, activity_online_status);
                }
                // Blocks until the triggers exist, before any pull or push runs.
                XtraMain.get_sqlite().CreateSyncTriggers().Wait();
                // The && means Push runs only after a Pull that succeeded.
                bool done = Pull(f) && Push(f);
                if (done && SecretStore.LoadPrefs("online_data_last_time", "", true).Length == 0)
                {
                    // No document yet: synced up to now.
                    string now = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    SecretStore.SavePrefs("online_data_last_time", now, true);
                    SecretStore.SavePrefs("online_last_time", now, true);
                }
                if (done)
                    UI(() => activity_online_status?.SetUserStatus());
                return done;
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
                return false;
            }
        }

        /// <summary>Applies the other devices' documents after the last one this device saw.</summary>
        static bool Pull(fun f)
        {
            // "0" when nothing is saved yet, so the first sync asks for every document.
            string last = SecretStore.LoadPrefs("online_last_request_id", "0", true);
            IRestResponse response = Call(Method.GET, "accounts/" + Uri.EscapeDataString(firestore_db.p_un) + "/docs?after=" + last);
            var answer = (JObject)Parse(response.Content);
            var sqlite = XtraMain.get_sqlite();
            // After each document its id and ts are saved, so a failure resumes after the last
            // document fully handled. This device's own documents are skipped but still move the
            // marker forward.
            foreach (JObject doc in answer["docs"])
            {
                if ((string)doc["dev_id"] != firestore_db.dev_id)
                {
                    // A document holds parallel lists joined by "^", and entry i is tables[i],
                    // actions[i], conds[i], refs[i] and jsons[i]. For example, table
                    // "customers^groups" with action "insert^update" gives two entries.
                    string[] tables = ((string)doc["table"]).Split('^'), actions = ((string)doc["action"]).Split('^');
                    string[] conds = ((string)doc["cond"]).Split('^'), refs = ((string)doc["ref_no"]).Split('^');
                    // The json list is decrypted with the account key; a null result becomes "",
                    // which splits into one empty entry.
                    string[] jsons = (Protect.decrypt_online((string)doc["json"], firestore_db.fcm_token) ?? "").Split('^');
                    // Entry by entry, so a row is in place before the next entry looks it up by
                    // name; the actions that applying records are dropped again (TRx_Sync).
                    for (int i = 0; i < tables.Length; i++)
                    {
                        // Read again for each entry, since the statements of the previous entry
                        // may have added actions.
                        int maxActionId = firestore_db.GetMaxActionId(f);
                        List<string> sqls = fire_db.Prepare_Query_List(tables[i], actions[i], conds[i], jsons[i], "", refs[i]);
                        string result = sqlite.execute_transactions_batch_Sync(sqls.ToArray(), maxActionId, fire_db.query_params);
                        // "1" and "0" both count as success; any other text is an error. The pull
                        // then stops without saving this document's marker, so the document is
                        // applied again on the next sync.
                        if (result != "1" && result != "0")
                        {
                            ShowError(result);
                            return false;
                        }
                    }
                }
                SecretStore.SavePrefs("online_last_request_id", (string)doc["id"], true);
                SecretStore.SavePrefs("online_last_time", (string)doc["ts"], true);
            }
            SecretStore.SavePrefs("online_data_cnt", "عدد المستندات: " + (string)answer["count"], true);
            SecretStore.SavePrefs("online_data_last_time", (string)answer["last_ts"], true);
            return true;
        }

        /// <summary>Sends the changes table_action recorded here as one AddSignature2 document.</summary>
        static bool Push(fun f)
        {
            // Unsent means init=0 and param1 is not '2'; null counts as unsent through ifnull.
            // Ordering by id sends the oldest first and leaves maxId at the largest id.
            DataTable actions = Db.Instance.Fetch_dataset("select id, table_name, table_cond, ref_no, action_ from table_action where init=0 and ifnull(param1,'')<>'2' order by id").Tables[0];
            if (actions.Rows.Count == 0)
                return true;
            var rows = new Dictionary<string, JObject>();
            foreach (string select in PushSelects)
            {
                // Every value as the text it is stored as; "^" separates a document's entries.
                foreach (JObject row in JArray.Parse(f.GetDataQueryJsonArray(select).ToString(Formatting.None).Replace("^", "-")))
                {
                    // Keyed by action id as text, such as "42". The column is removed so it is not
                    // sent. A row deleted since its action was recorded has no join match and gets
                    // no entry.
                    rows[row["action_id_"].ToString()] = row;
                    row.Remove("action_id_");
                }
            }
            var tables = new List<string>(); var kinds = new List<string>(); var jsons = new List<string>();
            var conds = new List<string>(); var refs = new List<string>();
            long maxId = 0;
            foreach (DataRow action in actions.Rows)
            {
                maxId = Convert.ToInt64(action["id"]);
                string kind = action["action_"].ToString();
                bool found = rows.TryGetValue(maxId.ToString(), out JObject row);
                // A non-delete action whose row is gone is skipped, yet it still raises maxId and
                // is marked sent below. A delete entry carries an empty json.
                if (kind != "delete" && !found)
                    continue;
                tables.Add(action["table_name"].ToString());
                kinds.Add(kind);
                // Each entry's json is a one-element array, such as
                // [{"name":"x","gsm":"1","online_ref2":"r"}].
                jsons.Add(kind == "delete" ? "" : new JArray(row).ToString(Formatting.None));
                conds.Add(action["table_cond"].ToString());
                refs.Add(action["ref_no"].ToString());
            }
            if (tables.Count > 0)
            {
                Dictionary<string, object> doc = fire_db.AddSignature2(tables.ToArray(), kinds.ToArray(), jsons.ToArray(),
                    tables.Select(t => "").ToArray(), conds.ToArray(), refs.ToArray(), tables.Select(t => "0").ToArray());
                IRestResponse response = Call(Method.POST, "accounts/" + Uri.EscapeDataString(firestore_db.p_un) + "/docs", doc);
                // A failed post returns before marking, so the same actions are sent again on the
                // next sync.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    ShowError(response.ErrorMessage ?? response.Content);
                    return false;
                }
                JToken answer = Parse(response.Content);
                string ts = (string)answer["ts"];
                SecretStore.SavePrefs("online_data_cnt", "عدد المستندات: " + (string)answer["count"], true);
                SecretStore.SavePrefs("online_last_time", ts, true);
                SecretStore.SavePrefs("online_data_last_time", ts, true);
            }
            // Marks every unsent action up to maxId as sent, skipped ones included. This also runs
            // when every action was skipped and nothing was posted.
            using (var mark = Db.Instance.Conn.CreateCommand())
            {
                mark.CommandText = "update table_action set param1='2' where init=0 and id<=@max";
                mark.Parameters.AddWithValue("@max", maxId);
                mark.ExecuteNonQuery();
            }
            // Passes the same highest id to RemoveMinActionId after marking.
            firestore_db.RemoveMinActionId((int)maxId, f);
            return true;
        }

        /// <summary>Lists the account's users on the status screen.</summary>
        public static async Task FetchUsersAsync()
        {
            try
            {
                // Call blocks, so it runs on the thread pool. The parent name is the one the last
                // Sync saved.
                IRestResponse response = await Task.Run(() => Call(Method.GET, "accounts/" + Uri.EscapeDataString(Un(SecretStore.LoadPrefs("online_users_p_un", "", true))) + "/users"));
                // The static TableData is filled from the users' "email" values before ShowUsers
                // displays it.
                OnlineStatusForm.TableData = OnlineStatusForm.ParseJsonToTableData(OnlineStatusForm.ExtractKeys((JArray)Parse(response.Content), "email"));
                activity_online_status?.ShowUsers();
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
        }

        /// <summary>Adds a user to this (parent) account; the server refuses past max_dev.</summary>
        public static async Task AddUserAsync(string email)
        {
            string p_un = SecretStore.LoadPrefs("online_users_p_un", "", true);
            // Adds the user under the saved parent name, with the parent's ts, an empty fcm and
            // max_dev 0. Exceptions from Call are not caught here and reach the awaiting caller.
            IRestResponse response = await Task.Run(() => Call(Method.POST, "users", new Dictionary<string, object>
            {
                { "un", Un(email) }, { "p_un", p_un }, { "status", 1 }, { "fcm", "" }, { "ts", SecretStore.LoadPrefs("online_users_ts", "", true) },
                { "block", 0 }, { "email", email }, { "max_dev", 0 }
            }));
            // On success the user list is fetched again; otherwise the server's error is shown.
            if (response.StatusCode == HttpStatusCode.OK)
                await FetchUsersAsync();
            else
                ShowError(response.ErrorMessage ?? response.Content);
        }
    }
}
