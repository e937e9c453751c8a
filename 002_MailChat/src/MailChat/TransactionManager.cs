/*
 * Runs SQL inside one SQLite transaction. Every command it creates is bound to the held connection
 * and transaction, and Execute disposes each command after running it.
 */
using System;
using Microsoft.Data.Sqlite;

namespace MailChat
{
    /// <summary>
    /// 一次数据库事务，runMC 把它交给调用者
    /// </summary>
    public class TransactionManager
    {
        private readonly SqliteConnection mConnection;
        private readonly SqliteTransaction mTransaction;

        internal TransactionManager(SqliteConnection connection, SqliteTransaction transaction)
        {
            mConnection = connection;
            mTransaction = transaction;
        }

        /// <summary>
        /// A command in this transaction; the values are bound as $p0, $p1, …
        /// </summary>
        public SqliteCommand CreateCommand(string sql, params object[] values)
        {
            SqliteCommand command = mConnection.CreateCommand();
            command.Transaction = mTransaction;
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                // Parameters are named by position: CreateCommand("... WHERE a=$p0 AND b=$p1", 5,
                // null) binds $p0 to 5 and $p1 to DBNull.Value, which is stored as SQL NULL.
                command.Parameters.AddWithValue("$p" + i, values[i] ?? DBNull.Value);
            }
            return command;
        }

        public int Execute(string sql, params object[] values)
        {
            using (SqliteCommand command = CreateCommand(sql, values))
            {
                // Returns the count of affected rows.
                return command.ExecuteNonQuery();
            }
        }
    }
}
