namespace MailChat
{
    /// <summary>
    /// Plain stand-in for the embedded Chromium runtime's download queue (not rebuilt): nothing is
    /// ever downloading, and the missing runtime counts as the newest version.
    /// </summary>
    public class CefMarkedFilesPageReadTimeManageQueue
    {
        public static bool isCefDownloading = false;

        public static CefMarkedFilesPageReadTimeManageQueue Instance { get; } = new CefMarkedFilesPageReadTimeManageQueue();

        public bool CheckCefVersion(bool download)
        {
            return true;
        }
    }
}
