/*
 * States of a file's upload and download: not started, in progress, succeeded, failed.
 */
namespace MailChatControl
{
    /// <summary>
    /// 文件的传输状态
    /// </summary>
    public enum MCFileStatus
    {
        NoUpload,
        UploadIng,
        UploadSucceed,
        UploadFailure,
        NoDownload,
        DownloadIng,
        DownloadSucceed,
        DownloadFailure
    }
}
