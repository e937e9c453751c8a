/*
 * Tracks one chat file through upload, download and save. Upload PUTs the bytes to a fresh address
 * on the configured file server and keeps that address in Url, which Download later fetches back
 * into FilePath through a progress window. Statu reports each step and raises PropertyChanged, and
 * failures raise separate upload and download counters.
 */
using System;
using System.IO;
using System.Net;
using MailChat;

namespace MailChatControl
{
    /// <summary>
    /// 聊天中的文件：上传到文件服务器，从那里下载回来
    /// </summary>
    public class MCFile : NotifyPropertyClass
    {
        private MCFileStatus mStatu;
        private DownloadState mDownload;

        public MCFile(string filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// 本机上的文件
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 文件在文件服务器上的地址，上传成功后才有
        /// </summary>
        public string Url { get; set; }

        public int UploadERR { get; set; }

        public int DownloadERR { get; set; }

        public MCFileStatus Statu
        {
            get { return mStatu; }
            set { SetPropertyValue(ref mStatu, value); }
        }

        /// <summary>
        /// Puts the file on the file server under a new address and records that address.
        /// </summary>
        public void Upload()
        {
            Statu = MCFileStatus.UploadIng;
            try
            {
                // Example: a server address ending ".../files/" and file "b c.txt" give
                // ".../files/<32 hex digits>/b%20c.txt"; TrimEnd prevents a double slash, and the
                // new Guid folder keeps same-named files apart.
                string url = ConfigControl.GetFileServerUrl().TrimEnd('/') + "/" + Guid.NewGuid().ToString("N") + "/" + Uri.EscapeDataString(Path.GetFileName(FilePath));
                using (WebClient client = new WebClient())
                {
                    client.UploadData(url, "PUT", File.ReadAllBytes(FilePath));
                }
                Url = url;
                Statu = MCFileStatus.UploadSucceed;
            }
            catch (Exception ex) when (ex is WebException || ex is IOException || ex is UnauthorizedAccessException)
            {
                // Only web, I/O and access errors count as a failed upload; any other exception
                // goes on to the caller.
                UploadERR++;
                Statu = MCFileStatus.UploadFailure;
            }
        }

        /// <summary>
        /// Fetches the file back from the server into FilePath, showing the progress window.
        /// </summary>
        public void Download()
        {
            Statu = MCFileStatus.DownloadIng;
            DownloadWindow window = new DownloadWindow(Url, FilePath);
            // The window's download state is held while StartDownload runs so CancelDownload can
            // stop it, then cleared so a later cancel does nothing.
            mDownload = window.CurrentDownloadState;
            bool? result = window.StartDownload();
            mDownload = null;
            if (result == true)
            {
                Statu = MCFileStatus.DownloadSucceed;
            }
            else
            {
                DownloadERR++;
                Statu = MCFileStatus.DownloadFailure;
            }
        }

        public void CancelDownload()
        {
            mDownload?.Stop();
        }

        /// <summary>
        /// 复制到目录；已在那个目录时不复制
        /// </summary>
        public void Save(string directory)
        {
            string target = Path.GetFullPath(Path.Combine(directory, Path.GetFileName(FilePath)));
            // Full paths are compared case-insensitively, so saving into the file's own folder
            // skips the copy; otherwise a same-named file there is overwritten.
            if (!string.Equals(target, Path.GetFullPath(FilePath), StringComparison.OrdinalIgnoreCase))
                File.Copy(FilePath, target, true);
        }
    }
}
