/*
 * Holds the built-in extension lists; ConfigControl returns the image and certificate lists when
 * no list is stored.
 */
namespace MailChat
{
    /// <summary>
    /// 需要校验的文件类型
    /// </summary>
    public static class CtrlsHelper
    {
        public static readonly string[] ImageFileTypes = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };

        public static readonly string[] MediasFileTypes = { ".mp3", ".wav", ".mp4", ".avi", ".wmv" };

        public static readonly string[] CertificateFileFileTypes = { ".cer", ".crt", ".pfx", ".p12" };
    }
}
