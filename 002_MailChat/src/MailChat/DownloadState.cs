/*
 * Tracks one HTTP download for data binding. Download calls HTTP_Download.DownloadFile with a
 * progress callback that copies the percent and byte count into change-notifying properties. That
 * callback returns IsDownloading, so a Stop that clears the flag is what the transfer receives on
 * its next report. When the call succeeds, the result is settled against ContextLength and
 * MCDownloadEvent is raised with it.
 */
using System;
using System.Windows.Threading;
using Tools;

namespace MailChat
{
    public class DownloadState : MailChatControl.NotifyPropertyClass
    {
        public DownloadState(string url, string saveTo )
        {
            ProjectHelper.InitMCFactory();
            this.m_Url = url;
            this.m_SaveAs = saveTo;
        }

        /// <summary>
        /// ThreadId and the progress properties go through SetPropertyValue so that PropertyChanged
        /// listeners are notified; Url and SaveAs are plain fields.
        /// </summary>
        private string mThreadId = "";
        public string ThreadId
        { set => SetPropertyValue(ref mThreadId, value); get => mThreadId; }

        public event EventHandler<EventArgs<bool>> MCDownloadEvent;
        public void DoMCDownloadEvent(Tools.EventArgs<bool> e) { if (MCDownloadEvent != null) MCDownloadEvent(this, e); }

        private string m_Url;
        public string Url
        {
            get { return m_Url; }
            set { m_Url = value; }
        }

        private string m_SaveAs;
        public string SaveAs
        {
            get { return m_SaveAs; }
            set { m_SaveAs = value; }
        }
        /// <summary>
        /// 取消下载，结束当前一次下载
        /// </summary>
        public void Stop()
        {
            IsDownloading = false;
        }
        public void Download()
        {
            // Progress is reset to 0 before the transfer, so a reused instance reports from 0.
            DownloadedLength = 0;
            Progress_Changed(this, null);
            // If DownloadFile returns false, no event is raised and DownloadSucceed keeps its
            // earlier value.
            if (true == HTTP_Download.DownloadFile(Url, SaveAs, out long ContextLength, HTTP_Download.ProcessStyleEnum.ByCallBack, mProcessDelegate: (Percent, DownloadedLength) => { DownloadProgress = Percent; this.DownloadedLength = DownloadedLength; return IsDownloading; }))
            {
                DownloadSucceed = true;
                // With no expected length preset, the reported length is adopted and progress is
                // set to 100. Otherwise success needs the two lengths to match: a preset of 2048
                // against a reported 1024 fails, while 1024 downloaded over 1024 reported still
                // gives progress 100.
                if (this.ContextLength == 0)
                {
                    this.ContextLength = ContextLength; DownloadProgress = 100;
                    DoMCDownloadEvent(new EventArgs<bool>(DownloadSucceed));
                    return;
                }
                DownloadSucceed = (this.ContextLength == ContextLength); //下载完毕
                DownloadProgress = (int)(100 * DownloadedLength / ContextLength);
                DoMCDownloadEvent(new EventArgs<bool>(DownloadSucceed)); //触发下载完毕事件
            }
        }

        /// <summary>
        /// 捕获进度信息改变事件
        /// </summary>
        private void Progress_Changed(object sender, EventArgs e)
        {
            if (IsDownloading)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                }
                ));
            }
        }

        private int mDownloadProgress;
        /// <summary>
        /// 进度条当前位置
        /// </summary>
        public int DownloadProgress
        { get => mDownloadProgress; set { SetPropertyValue(ref mDownloadProgress, value); } }

        private bool mDownloadSucceed;
        /// <summary>
        /// 指示当前文件是否下载成功
        /// </summary>
        public bool DownloadSucceed
        { get => mDownloadSucceed; set { SetPropertyValue(ref mDownloadSucceed, value); } }

        private bool mIsDownloading;
        /// <summary>
        /// 指示当前次下载是否结束
        /// </summary>
        public bool IsDownloading
        { get => mIsDownloading; set => SetPropertyValue(ref mIsDownloading, value); }

        private long mContextLength;
        /// <summary>
        /// 待下载的文件的长度
        /// </summary>
        public long ContextLength
        { get => mContextLength; set { SetPropertyValue(ref mContextLength, value); } }

        private long mDownloadedLength;
        /// <summary>
        /// 已下载的文件的长度
        /// </summary>
        public long DownloadedLength
        { get => mDownloadedLength; set { SetPropertyValue(ref mDownloadedLength, value); } }
    }
}
