using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace MailChat
{
    /// <summary>
    /// 日期和按日期命名的缓存目录
    /// </summary>
    public static class LxLanHelper
    {
        /// <summary>
        /// 日期写成 yyyyMMdd 的整数
        /// </summary>
        public static int ConvertDateTimeInt(DateTime time)
        {
            return int.Parse(time.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        public static string DateTimeToString(int date, string format)
        {
            return DateTime.ParseExact(date.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture).ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The sub folders of path named by a date (yyyyMMdd) older than the given yyyyMMdd date.
        /// </summary>
        public static List<DirectoryInfo> GetDirectoryInfos(string path, string beforeDate)
        {
            return new DirectoryInfo(path).GetDirectories()
                .Where(d => DateTime.TryParseExact(d.Name, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)
                    && string.CompareOrdinal(d.Name, beforeDate) < 0)
                .ToList();
        }
    }
}
