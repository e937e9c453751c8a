using System;
using System.IO;
using System.Net;

namespace MailChat
{
    /// <summary>
    /// HTTP 下载
    /// </summary>
    public static class HTTP_Download
    {
        public enum ProcessStyleEnum
        {
            /// <summary>
            /// 每读一块就回调一次进度
            /// </summary>
            ByCallBack
        }

        /// <summary>
        /// Downloads url into saveAs. After each block it calls mProcessDelegate with (percent, bytes so
        /// far); a false answer stops the download. True only when the whole file arrived; false on an
        /// HTTP or I/O error.
        /// </summary>
        public static bool DownloadFile(string url, string saveAs, out long contentLength, ProcessStyleEnum processStyle, Func<int, long, bool> mProcessDelegate)
        {
            contentLength = 0;
            try
            {
                using (WebResponse response = WebRequest.Create(url).GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(saveAs))
                {
                    contentLength = response.ContentLength;
                    byte[] buffer = new byte[8192];
                    long downloaded = 0;
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        downloaded += read;
                        int percent = contentLength > 0 ? (int)(100 * downloaded / contentLength) : 0;
                        if (processStyle == ProcessStyleEnum.ByCallBack && !mProcessDelegate(percent, downloaded))
                        {
                            return false;
                        }
                    }
                    return contentLength < 0 || downloaded == contentLength;
                }
            }
            catch (Exception ex) when (ex is WebException || ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
