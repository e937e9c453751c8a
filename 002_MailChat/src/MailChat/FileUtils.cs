using System.IO;

namespace MailChat
{
    public static class FileUtils
    {
        /// <summary>
        /// Why the file can't be sent (missing, or over maxMB), or null when it can.
        /// </summary>
        public static string UploadSizeError(string path, int maxMB)
        {
            if (!File.Exists(path))
                return "文件不存在：" + path;
            if (new FileInfo(path).Length > maxMB * 1024L * 1024)
                return "文件超过 " + maxMB + "MB，不能发送：" + Path.GetFileName(path);
            return null;
        }

        /// <summary>
        /// 文件能否发送；不能时提示原因
        /// </summary>
        public static bool CheckUploadSize(string path, int maxMB = 100)
        {
            string error = UploadSizeError(path, maxMB);
            if (error != null)
            {
                MailChat.Message.Alert(error, MessageTitle.Caution, 3000);
            }
            return error == null;
        }
    }
}
