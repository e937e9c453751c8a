/*
 * Decides once, at construction, between Chinese and English and returns every text in that
 * language. CHS gives Chinese; SystemState gives Chinese when the UI culture name starts with
 * "zh"; any other tag gives English. Each property computes its text through T on every read, and
 * StringByID maps numeric ids to text. Current holds the instance the windows use.
 */
using System.Globalization;

namespace MailChat
{
    /// <summary>
    /// 当前语言的文本（中文、英文）
    /// </summary>
    public class Language
    {
        /// <summary>
        /// The language the windows show; the main window reads it from the settings when it opens.
        /// </summary>
        public static Language Current { get; set; } = new Language(SystemLanguageState.SystemState);

        /// <summary>
        /// Fixed when the instance is built, so a later change of UI culture leaves existing
        /// instances as they are. For example, SystemState under "zh-CN" gives true and under
        /// "en-US" gives false.
        /// </summary>
        private readonly bool mChinese;

        public Language(SystemLanguageState lanTag)
        {
            LanTag = lanTag;
            mChinese = lanTag == SystemLanguageState.CHS
                || (lanTag == SystemLanguageState.SystemState && CultureInfo.CurrentUICulture.Name.StartsWith("zh"));
        }

        public SystemLanguageState LanTag { get; }

        /// <summary>
        /// Each call site passes both versions, so a new text needs a Chinese and an English
        /// string.
        /// </summary>
        private string T(string chinese, string english)
        {
            return mChinese ? chinese : english;
        }

        public string StringByID(int id)
        {
            // Only R.ClearFile_1 has text; any other id returns "" instead of throwing, so an
            // unknown id shows as blank.
            switch (id)
            {
                case R.ClearFile_1:
                    return T("正在计算：", "Counting: ");
                default:
                    return "";
            }
        }

        public string FollowSystem => T("跟随系统", "Follow system");
        public string IeKernel_HtmlRender => T("HTML 渲染", "HTML renderer");
        public string IeKernel_Ie11 => T("IE11 内核", "IE11 engine");
        public string IeKernel_Ie10 => T("IE10 内核", "IE10 engine");
        public string IeKernel_ChangedDescription_RestartApp => T("浏览器内核已更改，重新打开主窗口后生效，现在重新打开吗？", "The browser engine changed. It takes effect when the main window reopens. Reopen it now?");
        public string Language_ChangedDescription_RestartApp => T("语言已更改，重新打开主窗口后生效，现在重新打开吗？", "The language changed. It takes effect when the main window reopens. Reopen it now?");
        public string OfficeLanguage_ChangedDescription_RestartApp => T("Office 语言已更改，重新打开主窗口后生效，现在重新打开吗？", "The Office language changed. It takes effect when the main window reopens. Reopen it now?");
        public string OfficeOpenType_Default => T("默认方式打开", "Open the default way");
        public string OfficeOpenType_OfficeSupport => T("用 Office 打开", "Open with Office");
        public string OfficeOpenType_OfficeCefSharp => T("用内置浏览器打开", "Open in the built-in browser");
        public string SettingsWindow_MailSynchronization_Description1 => T("只同步最近的邮件时，较早的邮件不会出现在本机。", "Older mail is not kept on this computer unless all mail is synchronised.");
        public string SettingsWindow_RunBook_Button => T("使用手册", "User manual");
        public string UserManual_RefreshText => T("正在获取使用手册…", "Getting the user manual…");
        public string OpenManualFailTips => T("无法打开使用手册。", "The user manual can't be opened.");
        public string CefStateTips => T("内置浏览器", "Built-in browser");
        public string CefDownTips => T("内置浏览器正在下载，请稍候。", "The built-in browser is downloading. Please wait.");
        public string NewestCefVersion => T("内置浏览器需要更新。", "The built-in browser needs an update.");
        public string ConfirmationDownloadCef => T("使用手册需要内置浏览器，本机尚未安装。", "The user manual needs the built-in browser, which is not installed.");
        public string PromptCefDownload => T("下载内置浏览器", "Download the built-in browser");
        public string CreateShortcutSuccessfully => T("快捷方式已创建。", "The shortcut was created.");
        public string CreateShortcutFailed => T("快捷方式创建失败。", "The shortcut could not be created.");
        /// <summary>
        /// The 7- and 30-day ages are only wording here; nothing in this class applies them.
        /// </summary>
        public string ConfirmClearCache => T("清理七天前的文件缓存和三十天前的页面缓存吗？", "Clear the file cache older than 7 days and the page cache older than 30 days?");
        public string ClearCacheDone => T("缓存已清理。", "The cache was cleared.");
        public string ConfirmClearFile => T("清理全部文件缓存吗？", "Clear the whole file cache?");
        public string ClearFileDone => T("文件缓存已清理。", "The file cache was cleared.");
        public string ConfirmOpenLocalPrivacyPolicy => T("打开本地的隐私政策吗？", "Open the privacy policy on this computer?");
        public string ConfirmSwitchAccount => T("切换账号", "Switch account");
        public string ConfirmSwitchAccountTips => T("确定退出当前账号并重新登录吗？", "Sign out of this account and sign in again?");
        public string ConfirmExit => T("退出", "Exit");
        public string ConfirmExitTips => T("确定退出程序吗？", "Exit the program?");
    }
}
