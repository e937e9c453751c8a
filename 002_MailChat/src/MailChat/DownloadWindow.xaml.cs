/*
 * Modal progress dialog around one DownloadState. StartDownload marks the state as downloading,
 * runs the transfer on a task and blocks in ShowDialog. Property changes and the completion event
 * are marshalled to the UI thread, where they move the progress bar and close the dialog with
 * true. The close button or a failed transfer clears IsDownloading and closes the dialog with
 * false.
 */
using System;
using System.Windows;
using Tools;

namespace MailChat
{
    public partial class DownloadWindow : WindowMC
    {
        public event EventHandler<EventArgs<bool>> MCDownloadEvent;
        public void DoMCDownloadEvent(Tools.EventArgs<bool> e) { if (MCDownloadEvent != null) MCDownloadEvent(this, e); }

        DownloadState mCurrentDownloadState;
        public DownloadState CurrentDownloadState
        {
            get { return mCurrentDownloadState; }
            set { mCurrentDownloadState = value; }
        }
        public DownloadWindow(string url, string saveTo)
        {
            InitializeComponent();

            CurrentDownloadState = new DownloadState(url, saveTo);
            CurrentDownloadState.PropertyChanged += CurrentDownloadState_PropertyChanged;
            // The event is raised on the task thread, so the handler is queued on the dispatcher
            // before it touches DialogResult.
            CurrentDownloadState.MCDownloadEvent += (s, e) => Dispatcher.BeginInvoke(new Action(() => CurrentDownloadState_MCDownloadEvent(s, e)));
        }
        private void CurrentDownloadState_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                pbProgress.Value = CurrentDownloadState.DownloadProgress;
                DownloadDetail.Text = CurrentDownloadState.DownloadedLength.SizeStringMC(true);
            }));
        }
        private void CurrentDownloadState_MCDownloadEvent(object sender, Tools.EventArgs<bool> e)
        {
            // Completion is accepted when the downloaded length equals the expected length or
            // progress reached 100; other cases leave the dialog open. The 1 s sleep runs on the
            // UI thread before the dialog closes.
            if (CurrentDownloadState.DownloadedLength == CurrentDownloadState.ContextLength|| CurrentDownloadState.DownloadProgress==100)
            {
                System.Threading.Thread.Sleep(1000);
                CurrentDownloadState.IsDownloading = false;
                this.DialogResult = true;
                this.Close();
                CurrentDownloadState.ThreadId = "ok";
            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            CurrentDownloadState.IsDownloading = false;
            this.DialogResult = false;
            this.Close();
        }

        public bool? StartDownload()
        {
            CurrentDownloadState.IsDownloading = true;
            System.Threading.Tasks.Task.Run(() =>
            {
                CurrentDownloadState.Download();
                // This runs on the task thread, so the dialog is closed through the dispatcher,
                // and only if it is still visible.
                if (!CurrentDownloadState.DownloadSucceed)
                {
                    // The partial file is removed once the transfer has let go of it.
                    if (System.IO.File.Exists(CurrentDownloadState.SaveAs)) System.IO.File.Delete(CurrentDownloadState.SaveAs);
                    Dispatcher.BeginInvoke(new Action(() => { if (IsVisible) btnClose_Click(this, null); }));
                }
            });
            // ShowDialog blocks until the dialog closes, and its DialogResult becomes the return
            // value.
            bool? result = this.ShowDialog();
            this.Hide();
            return result;
        }

        private void WindowMC_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CurrentDownloadState.ThreadId = "ok";
        }

        public void Quit()
        {
        }

        public void ShowNext(string text)
        {
            NextAction.Text = text;
        }
    }
}
