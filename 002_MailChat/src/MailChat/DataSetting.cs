/*
 * Reads and writes the setting table through a TransactionManager that the caller supplies, so
 * each call joins the caller's transaction and opens none of its own. A key may hold several rows.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace MailChat
{
    /// <summary>
    /// 设置表：一个键下可以有多个值
    /// </summary>
    public class DataSetting
    {
        private static readonly DataSetting mShared = new DataSetting();

        public static DataSetting shared()
        {
            return mShared;
        }

        /// <summary>
        /// 键下的所有值，按写入的顺序
        /// </summary>
        public List<string> GetsValueSetting(string key, TransactionManager tmm)
        {
            List<string> values = new List<string>();
            // Sorting by rowid returns rows in insertion order, so the last entry is the newest
            // row.
            using (SqliteCommand command = tmm.CreateCommand("SELECT value FROM setting WHERE key = $p0 ORDER BY rowid", key))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // A NULL value becomes a null entry instead of being skipped, so the list has
                    // one entry per row.
                    values.Add(reader.IsDBNull(0) ? null : reader.GetString(0));
                }
            }
            return values;
        }

        public string GetValueSetting(string key, TransactionManager tmm)
        {
            // An unknown key gives an empty list, so the result is null.
            return GetsValueSetting(key, tmm).LastOrDefault();
        }

        /// <summary>
        /// 键下只留这一个值
        /// </summary>
        public void SetValueSetting(string key, string value, TransactionManager tmm)
        {
            tmm.Execute("DELETE FROM setting WHERE key = $p0", key);
            tmm.Execute("INSERT INTO setting (key, value) VALUES ($p0, $p1)", key, value);
        }
    }
}
