/*
 * Opens the SQLite file MailChat.db under ProjectHelper.AppPath as one shared instance, created on
 * first use. Creating it loads the native SQLite library on Windows, selects the provider, and
 * creates the setting and info tables. Each runMC call opens its own connection and transaction
 * while it holds one instance-wide lock, so calls from this process run one at a time.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace MailChat
{
    /// <summary>
    /// 本地数据库（SQLite），文件在程序目录下
    /// </summary>
    public class DatabaseManager
    {
        /// <summary>
        /// Written only when no version row exists yet (INSERT OR IGNORE), so an existing file
        /// keeps the version it already stores.
        /// </summary>
        private const int SchemaVersion = 1;

        private static readonly object mSharedLock = new object();
        private static DatabaseManager mShared;

        private readonly object mRunLock = new object();
        private readonly string mConnectionString;

        public static DatabaseManager shared()
        {
            // The lock makes concurrent first calls build only one instance.
            lock (mSharedLock)
            {
                if (mShared == null)
                {
                    mShared = new DatabaseManager(Path.Combine(ProjectHelper.AppPath, "MailChat.db"));
                }
                return mShared;
            }
        }

        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string path);

        private DatabaseManager(string file)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // .NET Framework does not look in runtimes\<rid>\native, where the package keeps e_sqlite3.dll.
                string rid = "win-" + RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant();
                // For an x64 process rid is "win-x64". The returned handle is ignored: loading the
                // DLL by its full path first means later loads of that name in the process resolve
                // to the module already loaded.
                LoadLibrary(Path.Combine(ProjectHelper.AppPath, "runtimes", rid, "native", "e_sqlite3.dll"));
            }
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_e_sqlite3());
            mConnectionString = new SqliteConnectionStringBuilder { DataSource = file }.ToString();
            runMC(IsolationLevel.Serializable, (TransactionManager tmm) =>
            {
                tmm.Execute("CREATE TABLE IF NOT EXISTS setting (key TEXT NOT NULL, value TEXT)");
                tmm.Execute("CREATE TABLE IF NOT EXISTS info (key INTEGER PRIMARY KEY, value TEXT)");
                tmm.Execute("INSERT OR IGNORE INTO info (key, value) VALUES ($p0, $p1)", (int)MCDBInfoKey.key_Version, SchemaVersion.ToString());
                // key is the primary key, so the first GUID ever inserted stays and later starts
                // leave it unchanged.
                tmm.Execute("INSERT OR IGNORE INTO info (key, value) VALUES ($p0, $p1)", (int)MCDBInfoKey.Device_Id, Guid.NewGuid().ToString());
            }, DateTime.MaxValue);
        }

        /// <summary>
        /// Runs the action in one transaction of the given isolation level, committed when the action
        /// returns and rolled back when it throws. Waits for the database at most until the deadline.
        /// </summary>
        public void runMC(IsolationLevel level, Action<TransactionManager> action, DateTime deadline)
        {
            // MaxValue means wait forever. A deadline already past gives zero, so TryEnter tries
            // once and does not wait; a deadline 2 s ahead allows about 2 s.
            TimeSpan wait = deadline == DateTime.MaxValue ? Timeout.InfiniteTimeSpan : TimeSpan.FromTicks(Math.Max(0, (deadline - DateTime.Now).Ticks));
            if (!Monitor.TryEnter(mRunLock, wait))
            {
                throw new TimeoutException("The database was busy until the deadline.");
            }
            try
            {
                using (SqliteConnection connection = new SqliteConnection(mConnectionString))
                {
                    connection.Open();
                    using (SqliteTransaction transaction = connection.BeginTransaction(level))
                    {
                        action(new TransactionManager(connection, transaction));
                        // Reached only when the action returns. If it throws, the uncommitted
                        // transaction is disposed, its changes roll back, and the exception goes
                        // on to the caller.
                        transaction.Commit();
                    }
                }
            }
            finally
            {
                Monitor.Exit(mRunLock);
            }
        }
    }
}
