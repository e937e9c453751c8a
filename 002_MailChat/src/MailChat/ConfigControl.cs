/*
 * Keeps the program's settings as strings in the setting table, and each read or write runs in its
 * own serializable transaction through DatabaseManager.runMC, which waits without limit. Typed
 * getters parse the stored text and fall back to a default when the key is missing or the text
 * does not parse. Setters store the value's ToString form, and lists of file types are stored as
 * one string joined with ';'. The update and cache folders are not stored but built from
 * ProjectHelper.DataPath.
 */
using System;
using System.Data;
using System.IO;

namespace MailChat
{
    /// <summary>
    /// 程序的设置，都存在数据库的设置表里
    /// </summary>
    public static class ConfigControl
    {
        /// <summary>
        /// runMC returns nothing, so the lambda copies the result into a captured local. A missing
        /// key and a row whose value is NULL both give defaultValue.
        /// </summary>
        internal static string GetValue(string key, string defaultValue)
        {
            string value = null;
            DatabaseManager.shared().runMC(IsolationLevel.Serializable, (TransactionManager tmm) =>
            {
                value = DataSetting.shared().GetValueSetting(key, tmm);
            }, DateTime.MaxValue);
            return value ?? defaultValue;
        }

        /// <summary>
        /// SetValueSetting deletes every row under the key and inserts one, all in this one
        /// transaction, so either both steps commit or neither does.
        /// </summary>
        internal static void SetValue(string key, string value)
        {
            DatabaseManager.shared().runMC(IsolationLevel.Serializable, (TransactionManager tmm) =>
            {
                DataSetting.shared().SetValueSetting(key, value, tmm);
            }, DateTime.MaxValue);
        }

        /// <summary>
        /// The default passed to GetValue is null, so a missing key reaches TryParse as null and
        /// fails; stored "abc" also fails, and both return defaultValue.
        /// </summary>
        private static int GetInt(string key, int defaultValue)
        {
            return int.TryParse(GetValue(key, null), out int value) ? value : defaultValue;
        }

        /// <summary>
        /// Enum.TryParse accepts member names and numeric text, and null or an unknown name gives
        /// defaultValue.
        /// </summary>
        private static T GetEnum<T>(string key, T defaultValue) where T : struct
        {
            return Enum.TryParse(GetValue(key, null), out T value) ? value : defaultValue;
        }

        private static string[] GetTypes(string key, string[] defaultValue)
        {
            string value = GetValue(key, null);
            // RemoveEmptyEntries drops empty pieces, so ".jpg;;.png;" reads as [".jpg", ".png"],
            // and a stored empty string gives an empty array, not defaultValue.
            return value == null ? defaultValue : value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static void SetTypes(string key, string[] types)
        {
            // Joined with ';' so GetTypes splits it back; an entry that contains ';' itself would
            // come back as two entries.
            SetValue(key, string.Join(";", types));
        }

        public static int GetScreenShotAccuracy() => GetInt("screenshot.accuracy", 100);
        public static void SetScreenShotAccuracy(int accuracy) => SetValue("screenshot.accuracy", accuracy.ToString());

        public static Language GetLanguageSelect() => new Language(GetEnum("language", SystemLanguageState.SystemState));
        public static void SetLanguageSelect(SystemLanguageState state) => SetValue("language", state.ToString());

        public static OfficeLanguageState GetOfficeLanguageSelect() => GetEnum("office.language", OfficeLanguageState.SystemState);
        public static void SetOfficeLanguageSelect(OfficeLanguageState state) => SetValue("office.language", state.ToString());

        public static OfficeOpenType GetOfficeOpenType() => GetEnum("office.open.type", OfficeOpenType.Default);
        public static void SetOfficeOpenType(OfficeOpenType type) => SetValue("office.open.type", type.ToString());

        public static int GetAppWebBrowserSelectedIndex() => GetInt("web.browser", 0);
        public static void SetAppWebBrowserSelectedIndex(int index) => SetValue("web.browser", index.ToString());

        public static int GetSettingImageQuality() => GetInt("image.quality", 0);
        public static void SetSettingImageQuality(int quality) => SetValue("image.quality", quality.ToString());

        public static int GetMailSynchronization() => GetInt("mail.synchronization", 1);
        public static void SetMailSynchronization(int synchronization) => SetValue("mail.synchronization", synchronization.ToString());

        /// <summary>
        /// bool.ToString writes "True", so only that exact text reads as true; any other stored
        /// text reads as false.
        /// </summary>
        public static bool GetIconFlashingRemind() => GetValue("icon.flashing", "True") == "True";
        public static void SetIconFlashingRemind(bool flashing) => SetValue("icon.flashing", flashing.ToString());

        /// <summary>
        /// 聊天文件的目录；清理文件时也清理它（share.path）
        /// </summary>
        public static string GetChatFileRecordPath() => GetValue("share.path", "");
        public static void SetChatFileRecordPath(string path) => SetValue("share.path", path);

        public static string[] GetImageFileTypes() => GetTypes("types.image", CtrlsHelper.ImageFileTypes);
        public static void SetImageFileTypes(string[] types) => SetTypes("types.image", types);
        public static void SetMediasFileTypes(string[] types) => SetTypes("types.medias", types);
        public static string[] GetCertificateFileFileTypes() => GetTypes("types.certificate", CtrlsHelper.CertificateFileFileTypes);
        public static void SetCertificateFileFileTypes(string[] types) => SetTypes("types.certificate", types);

        /// <summary>
        /// 官网等网址，用 ; 分隔
        /// </summary>
        public static string[] GetWebAddresses() => GetTypes("web.addresses", new[] { "http://localhost/" });

        /// <summary>
        /// The trailing separator lets callers append a file name directly.
        /// </summary>
        public static string GetUpdatePath() => Path.Combine(ProjectHelper.DataPath, "Update") + Path.DirectorySeparatorChar;

        public static string GetCefCachePath() => Path.Combine(ProjectHelper.DataPath, "CefCache") + Path.DirectorySeparatorChar;

        /// <summary>
        /// 聊天文件服务器的地址
        /// </summary>
        public static string GetFileServerUrl()
        {
            return GetValue("file.server", "http://127.0.0.1:8089/");
        }
    }
}
