/*
 * Wraps one SQLite connection, opened from the application settings, in a lazily created singleton
 * and offers non-query, scalar, reader, dataset and transactional batch calls on it. A one-slot
 * semaphore lets only one of Exec, ExecAsync, ScalarAsync, Scalar, TRx and TRx_Sync use the
 * connection at a time, while ScalarNoLock, Fetch_reader and Fetch_dataset run without it. The two
 * transaction methods share one command field and return "1" on commit or the exception message
 * after rollback. Scalar results pass through ConvertValue to reach the requested type. A separate
 * static helper delays an action and runs only the last one requested within the delay, on the
 * first open form's thread when a form exists.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Market_Customers.app_code.sync
{
    public sealed class Db : IDisposable
    {
        // ===== Singleton =====
        private static readonly Lazy<Db> _lazy = new Lazy<Db>(() => new Db());
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode is thread-safe, so the constructor runs once, on first
        /// access, and an exception thrown while opening the connection is cached and rethrown on
        /// later accesses.
        /// </summary>
        public static Db Instance => _lazy.Value;

        // ===== Connection (shared per process) =====
        public SQLiteConnection Conn { get; private set; }

        // ===== Concurrency control =====
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        // ===== Command reused across calls =====
        private readonly SQLiteCommand cmd;

        /// <summary>
        /// Set by Dispose, whose early return makes a second call do nothing.
        /// </summary>
        private bool _disposed = false;

        // Private constructor: the one instance is Instance.
        private Db()
        {
            // The connection is opened at construction so each public method can create commands
            // on it directly.
            Conn = new SQLiteConnection(Market_Customers.Properties.Settings.Default.marketConnectionString4);
            Conn.Open();
            // One command kept for the object's lifetime and used only by TRx and TRx_Sync, which
            // hold the semaphore while they change its CommandText, Transaction and Parameters.
            cmd = Conn.CreateCommand();
        }

        // EnsureOpen: for use inside this class only.
        private void EnsureOpen()
        {
            // A null Conn means Dispose has run, since Dispose sets it to null after closing.
            if (Conn == null)
                throw new ObjectDisposedException(nameof(Db));

            // Reopens a connection that is closed but not disposed.
            if (Conn.State != ConnectionState.Open)
                Conn.Open();
        }

        // ==================== Non-Query ====================
        public int Exec(string sql)
        {
            // Exec takes the same semaphore as ExecAsync, ScalarAsync and the other paths, so it
            // waits for async work on the same connection.
            _semaphore.Wait();
            try
            {
                // Each call makes and disposes its own command, so setting CommandText here cannot
                // clash with the shared command of the transaction methods.
                using (var c = Conn.CreateCommand())
                {
                    c.CommandText = sql;
                    return c.ExecuteNonQuery();
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<int> ExecAsync(string sql)
        {
            // ConfigureAwait(false) resumes on a pool thread, so the release below does not need a
            // UI thread that may itself be blocked in Exec or Scalar waiting on this semaphore.
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                using (var cmd = Conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    return await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                }
            }
            finally
            {
                // Released in finally so a failing statement does not leave the semaphore held and
                // block every later call.
                _semaphore.Release();
            }
        }

        // ==================== Scalar ====================
        public async Task<T> ScalarAsync<T>(string sql, T defaultValue = default)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                using (var cmd = Conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    var obj = await cmd.ExecuteScalarAsync().ConfigureAwait(false);

                    // An empty result set yields null and a SQL NULL yields DBNull; both become
                    // defaultValue, so ScalarAsync<int>("select max(id) from t", -1) on an empty
                    // table returns -1.
                    if (obj == null || obj is DBNull)
                        return defaultValue;

                    return ConvertValue<T>(obj, defaultValue);
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        // ==================== Scalar ====================
        public T Scalar<T>(string sql, T defaultValue = default, IDictionary<string, object> parameters = null)
        {
            // A command of its own under the semaphore, so it waits for TRx and TRx_Sync rather
            // than overwriting their command or running inside their transaction.
            _semaphore.Wait();
            try
            {
                using (var c = Conn.CreateCommand())
                {
                    c.CommandText = sql;
                    // A null dictionary is swapped for an empty one, so no parameters are bound;
                    // keys must match the parameter names used in sql.
                    foreach (var p in parameters ?? new Dictionary<string, object>())
                        c.Parameters.AddWithValue(p.Key, p.Value);
                    var v = c.ExecuteScalar();
                    // A stored integer arrives as long, so with T=int a value 7 goes through
                    // ConvertValue to Convert.ToInt32 and returns 7.
                    return (v == null || Convert.IsDBNull(v)) ? defaultValue : ConvertValue<T>(v, defaultValue);
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Skips the semaphore, so it does not wait for the other methods and may run while a TRx
        /// batch is using the connection.
        /// </summary>
        public T ScalarNoLock<T>(string sql, T defaultValue = default)
        {
            using (var cmd = Conn.CreateCommand())
            {
                cmd.CommandText = sql;
                var v = cmd.ExecuteScalar();

                if (v == null || v is DBNull)
                    return defaultValue;

                if (v is T tv)
                    return tv;

                return ConvertValue<T>(v, defaultValue);
            }
        }

        /// <summary>
        /// The query runs through f.excute_query, not through this class's connection or semaphore,
        /// and its result is passed to Convert.ToInt64.
        /// </summary>
        public long ScalarInt64(fun f, string sql, long defaultValue = 0, IDictionary<string, object> parameters = null)
        {
            return Convert.ToInt64(f.excute_query(sql, parameters));
        }

        // ==================== Fetch ====================
        public SQLiteDataReader Fetch_reader(string sql)
        {
            using (var cmd = Conn.CreateCommand())
            {
                cmd.CommandText = sql;
                return cmd.ExecuteReader();
            }
        }

        public DataSet Fetch_dataset(string sql)
        {
            using (var cmd = Conn.CreateCommand())
            {
                cmd.CommandText = sql;
                // Fill loads each result set the query returns into its own table of the DataSet.
                var da = new SQLiteDataAdapter(cmd);
                var ds = new DataSet();
                da.Fill(ds);
                return ds;
            }
        }

        public string TRx(string[] sql_s)
        {
            string r = "0";
            // A null or empty batch returns "0" without taking the semaphore or starting a
            // transaction.
            if (sql_s == null || sql_s.Length == 0) return r;

            _semaphore.Wait();
            try
            {
                // All statements of the batch commit together or are rolled back together.
                using (var sqlTran = Conn.BeginTransaction(IsolationLevel.ReadCommitted))
                    try
                    {
                        // The shared command is bound to this transaction; the semaphore keeps every
                        // other command on the connection out until the batch ends.
                        cmd.Transaction = sqlTran;
                        foreach (string s in sql_s)
                        {
                            cmd.CommandText = s;
                            cmd.ExecuteNonQuery();
                        }

                        // Commit happens only after every statement ran; the Transaction is then
                        // cleared so the shared command is not left tied to a finished
                        // transaction.
                        sqlTran.Commit();
                        cmd.Transaction = null;
                        r = "1";
                    }
                    catch (Exception ex)
                    {
                        // The first failing statement stops the batch and its message becomes the
                        // return value, so callers detect success by comparing with "1".
                        r = ex.Message;
                        // A failing rollback is ignored so the original error message is the one
                        // returned.
                        try { sqlTran.Rollback(); } catch { }
                        cmd.Transaction = null;
                    }
            }
            finally
            {
                _semaphore.Release();
            }
            return r;
        }

        public string TRx_Sync(string[] sql_s, int maxActionId, IDictionary<string, object> parameters = null)
        {
            string r = "0";
            if (sql_s == null || sql_s.Length == 0) return r;

            _semaphore.Wait();
            try
            {
                using (var sqlTran = Conn.BeginTransaction(IsolationLevel.ReadCommitted))
                    try
                    {
                        cmd.Transaction = sqlTran;
                        // The values of the parameters that the statements name.
                        foreach (var p in parameters ?? new Dictionary<string, object>())
                            cmd.Parameters.AddWithValue(p.Key, p.Value);
                        foreach (string s in sql_s)
                        {
                            cmd.CommandText = s;
                            cmd.ExecuteNonQuery();
                        }

                        // This delete runs inside the same transaction, so the matching
                        // table_action rows are removed only if the whole batch commits; with
                        // maxActionId 40, rows with init=0 and id 41 or higher are deleted.
                        cmd.CommandText = string.Format(
                            "delete from table_action where init=0 and id>{0}",
                            maxActionId
                        );
                        cmd.ExecuteNonQuery();

                        sqlTran.Commit();
                        cmd.Transaction = null;
                        r = "1";
                    }
                    catch (Exception ex)
                    {
                        r = ex.Message;
                        try { sqlTran.Rollback(); } catch { }
                        cmd.Transaction = null;
                    }
            }
            finally
            {
                // Cleared in finally, after success or failure, so parameters bound by this call
                // are not left on the shared command for the next TRx or TRx_Sync.
                cmd.Parameters.Clear();
                _semaphore.Release();
            }
            return r;
        }

        // ==================== Helpers ====================
        private static T ConvertValue<T>(object v, T defaultValue = default)
        {
            if (v == null || v is DBNull)
                return defaultValue;

            // A value already of type T is returned unchanged, such as a string when T is string.
            if (v is T tv)
                return tv;

            var t = typeof(T);

            // T=int narrows with Convert.ToInt32, which throws OverflowException for a long
            // outside the int range.
            if (t == typeof(int)) return (T)(object)Convert.ToInt32(v);
            if (t == typeof(long)) return (T)(object)Convert.ToInt64(v);
            if (t == typeof(string)) return (T)(object)Convert.ToString(v);
            if (t == typeof(bool)) return (T)(object)Convert.ToBoolean(v);
            if (t == typeof(double)) return (T)(object)Convert.ToDouble(v);
            if (t == typeof(decimal)) return (T)(object)Convert.ToDecimal(v);
            if (t == typeof(DateTime))
            {
                if (v is DateTime dt)
                    return (T)(object)dt;
                // Text is parsed with the invariant culture so the result does not depend on the
                // machine's regional settings.
                return (T)(object)DateTime.Parse(Convert.ToString(v), CultureInfo.InvariantCulture);
            }

            // Any other type goes through Convert.ChangeType, which throws InvalidCastException
            // when no conversion exists.
            return (T)Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
            if (_disposed) return;

            // The lock and the null check on Conn let concurrent Dispose calls close the
            // connection only once.
            lock (this)
            {
                if (Conn != null)
                {
                    Conn.Close();
                    Conn.Dispose();
                    // A null Conn makes EnsureOpen throw ObjectDisposedException from then on.
                    Conn = null;
                }

                _disposed = true;
            }
        }
    }


    /// <summary>
    /// One pending delay is shared by all callers, so a new Debounce call cancels whatever action
    /// was waiting, even if it was a different action.
    /// </summary>
    public static class DebounceHelper
    {
        private static System.Threading.CancellationTokenSource _debounceCts;

        /// <summary>
        /// The caller gets no task to await; each call restarts the wait, so with the 10000 ms
        /// default, calls at 0 s and 4 s run only the second action, at 14 s.
        /// </summary>
        public static async void Debounce(Action action, int delayMs = 10000)
        {
            // cancel previous pending debounce
            _debounceCts?.Cancel();
            _debounceCts = new System.Threading.CancellationTokenSource();
            var token = _debounceCts.Token;

            try
            {
                // Cancelling the token makes Task.Delay throw TaskCanceledException, caught below,
                // so a superseded call ends without running its action.
                await System.Threading.Tasks.Task.Delay(delayMs, token);

                if (!token.IsCancellationRequested)
                {
                    // run on the UI thread when a form is open
                    if (Application.OpenForms.Count > 0)
                    {
                        // The first open form serves only as a target for marshalling; BeginInvoke
                        // queues the action on its UI thread without waiting for it.
                        var form = Application.OpenForms[0];
                        if (form.InvokeRequired)
                            form.BeginInvoke(action);
                        else
                            action();
                    }
                    else
                    {
                        // With no open form the action runs on whatever thread resumed after the
                        // delay.
                        action();
                    }
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                // ignore
            }
        }
    }
}
