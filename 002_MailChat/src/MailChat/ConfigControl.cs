using System;
using System.Data;

namespace MailChat
{
    /// <summary>
    /// 程序的设置，都存在数据库的设置表里
    /// </summary>
    public static class ConfigControl
    {
        internal static string GetValue(string key, string defaultValue)
        {
            string value = null;
            DatabaseManager.shared().runMC(IsolationLevel.Serializable, (TransactionManager tmm) =>
            {
                value = DataSetting.shared().GetValueSetting(key, tmm);
            }, DateTime.MaxValue);
            return value ?? defaultValue;
        }

        internal static void SetValue(string key, string value)
        {
            DatabaseManager.shared().runMC(IsolationLevel.Serializable, (TransactionManager tmm) =>
            {
                DataSetting.shared().SetValueSetting(key, value, tmm);
            }, DateTime.MaxValue);
        }

        /// <summary>
        /// 聊天文件服务器的地址
        /// </summary>
        public static string GetFileServerUrl()
        {
            return GetValue("file.server", "http://127.0.0.1:8089/");
        }
    }
}
