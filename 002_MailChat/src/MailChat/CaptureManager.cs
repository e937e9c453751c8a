using System;
using System.IO;

namespace MailChat
{
    /// <summary>
    /// 截图
    /// </summary>
    public static class CaptureManager
    {
        /// <summary>
        /// 最近一次截屏保存的文件
        /// </summary>
        public static string LastScreenshot { get; set; }

        /// <summary>
        /// Saves a copy of the latest screenshot into the user's pictures folder; returns its path.
        /// </summary>
        public static string SaveScreenshot()
        {
            if (!File.Exists(LastScreenshot))
            {
                return null;
            }
            string target = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), Path.GetFileName(LastScreenshot));
            File.Copy(LastScreenshot, target, true);
            return target;
        }
    }
}
