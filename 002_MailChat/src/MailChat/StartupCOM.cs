/*
 * Handles starting with Windows and the desktop shortcut by writing Internet shortcut files that
 * point at the entry assembly's file URI. Whether a start-up shortcut exists is the only record of
 * the start-up setting.
 */
using System;
using System.IO;
using System.Reflection;

namespace MailChat
{
    /// <summary>
    /// 开机启动和桌面快捷方式（Internet 快捷方式文件）
    /// </summary>
    public class StartupCOM
    {
        public static StartupCOM Instance { get; } = new StartupCOM();

        private static string StartupShortcut
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "MailChat.url"); }
        }

        public bool IsStartupWithStart()
        {
            return File.Exists(StartupShortcut);
        }

        /// <summary>
        /// Switches starting with Windows: adds the start-up shortcut when it is missing, removes it when it is there.
        /// </summary>
        public void StartupWithStart()
        {
            // Each call flips the state, so callers must check IsStartupWithStart first to reach
            // the state they want.
            if (IsStartupWithStart())
                File.Delete(StartupShortcut);
            else
                WriteShortcut(StartupShortcut);
        }

        /// <summary>
        /// 启动文件夹里是否有快捷方式
        /// </summary>
        public bool CheckStartupFolder(Language language)
        {
            return IsStartupWithStart();
        }

        public bool CreateShortcutToDesktop()
        {
            try
            {
                WriteShortcut(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "MailChat.url"));
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // Only IO and access errors turn into false; any other exception propagates.
                return false;
            }
        }

        private static void WriteShortcut(string path)
        {
            string program = Assembly.GetEntryAssembly().Location;
            File.WriteAllText(path, "[InternetShortcut]\r\nURL=" + new Uri(program).AbsoluteUri + "\r\nIconFile=" + program + "\r\nIconIndex=0\r\n");
        }
    }
}
