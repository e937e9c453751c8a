/*
 * Shows one file message as a user control. It follows a file object's status, switching the state
 * text, the upload/download/cancel buttons and the progress area to match, and it lets the user
 * open the file, reveal it in Explorer or save a copy elsewhere. The Message property stores the
 * message and fills mData from its File. RemoveOldDataContext and SetNewDataContext unhook
 * PropertyChanged from the old file and hook it on the current one, so each property change of the
 * file reruns RefreshState. A click on the control's body opens the file on mouse-down or on
 * mouse-up, depending on MouseDownOpen.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MailChatControl;

namespace MailChat
{
    #region FileMessageControl

    /// <summary>
    /// 文件类型的消息
    /// </summary>
    public partial class FileMessageControl : UserControlMC
    {
        #region 事件

        /// <summary>
        /// 当单击此控件时 MouseDown and MouseUp
        /// </summary>
        private Boolean mMouseDownOpen = true;
        /// <summary>
        /// When true, the body opens the file on left mouse-down; when false, it opens on mouse-up.
        /// The default is true.
        /// </summary>
        public Boolean MouseDownOpen
        {
            get
            {
                return mMouseDownOpen;
            }
            set
            {
                mMouseDownOpen = value;
            }
        }

        /// <summary>
        /// Raised by the menu button with this control as sender and empty args; the subscribers
        /// decide what to show.
        /// </summary>
        public event EventHandler Menu;

        #endregion

        #region 字段

        /// <summary>
        /// mData normally mirrors mMessage.File through the Message setter, but the Data setter can
        /// replace it on its own.
        /// </summary>
        private MCMessageFile mMessage;
        private MCFile mData;

        #endregion

        #region 构造函数

        public FileMessageControl()
        {
            InitializeComponent();
        }

        #endregion

        #region 事件方法

        private void MCFile_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.RefreshState();
        }

        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            // RefreshState makes this button visible only in the UploadFailure state, so this acts
            // as a retry, and the error field is zeroed before Upload runs.
            mData.UploadERR = 0;
            mData.Upload();
        }

        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            // RefreshState shows this button in DownloadFailure and whenever the local file is
            // missing; the error field is zeroed before Download runs.
            mData.DownloadERR = 0;
            mData.Download();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            mData.CancelDownload();
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            if (Menu != null)
                this.Menu(this, EventArgs.Empty);
            // Marked handled so the routed Click event stops bubbling to parent elements.
            e.Handled = true;
        }

        private void UserControl_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicks whose original source is a TextBlock or an Image are ignored here and left to
            // those elements.
            if (e.OriginalSource is TextBlock || e.OriginalSource is Image)
                return;

            // Opens on mouse-down only when MouseDownOpen is true; the mouse-up handler covers the
            // false case, so only one of the two handlers opens the file for a given click.
            if (this.MouseDownOpen == true)
            {
                ClickUserControl();
                e.Handled = true;
            }
        }

        private void ClickUserControl()
        {
            // Reuses the open-file handler with a synthetic left-button event (timestamp 0); the
            // handler reads only mData and sets Handled, so the fabricated args are enough.
            txtOpen_MouseLeftButtonUp(txtOpen, new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left));
        }

        /// <summary>
        /// 鼠标事件发生在这里
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.OriginalSource is TextBlock || e.OriginalSource is Image)
                return;

            if (this.MouseDownOpen == false)
            {
                ClickUserControl();
                e.Handled = true;
            }
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtOpen_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The down events on the open, folder and save-as elements are only marked handled, so
            // they stop bubbling to parent handlers; their actions run on mouse-up.
            e.Handled = true;
        }

        /// <summary>
        /// 打开文件夹并且选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtDirectory_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// 选择保存目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSavaAs_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void txtOpen_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A missing local file produces a caution alert and an early return; without this
            // check Process.Start would throw for a path that does not exist.
            if (File.Exists(mData.FilePath) == false)
            {
                MailChat.Message.Alert(App.GetStringResource("MailChat_FileMessageControl_null"), MessageTitle.Caution, 3000);
                return;
            }
            // Starts the file through the shell, so Windows opens it with the program associated
            // with its extension.
            System.Diagnostics.Process.Start(mData.FilePath);
            e.Handled = true;
        }


        private void txtDirectory_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (File.Exists(mData.FilePath) == false)
            {
                MailChat.Message.Alert(App.GetStringResource("MailChat_FileMessageControl_null"), MessageTitle.Caution, 3000);
                return;
            }
            // Keeps only the first two characters of the system directory, for example
            // "C:\Windows\system32" becomes "C:", which is then used to build the Explorer path on
            // that drive.
            String systemDrive = System.Environment.SystemDirectory.Remove(2, System.Environment.SystemDirectory.Length - 2);
            // Explorer's /select switch opens the containing folder with the file highlighted. The
            // path is quoted so that spaces survive, for example /select,"D:\My Files\a.txt".
            System.Diagnostics.Process.Start(systemDrive + @"\Windows\Explorer.exe", @"/select,""" + mData.FilePath + @"""");
            e.Handled = true;
        }

        private void txtSavaAs_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SavaAs();
            e.Handled = true;
        }

        /// <summary>
        /// 保存为
        /// </summary>
        private void SavaAs()
        {
            // Saving a copy needs the local file, so a missing file only triggers the alert.
            if (File.Exists(mData.FilePath) == false)
            {
                MailChat.Message.Alert(App.GetStringResource("MailChat_FileMessageControl_null"), MessageTitle.Caution, 3000);
                return;
            }
            LocalFolderDialog dialog = new LocalFolderDialog(LocalFolderDialog.ConfigName.System_Save);
            String strPath = dialog.ShowDialog();
            // A result of "Cancel" is skipped, and so is any path that is not an existing
            // directory; Save receives the directory, not a file name.
            if (strPath != "Cancel" && Directory.Exists(strPath))
                mData.Save(strPath);
        }

        #endregion

        #region 属性

        public MCMessageFile Message
        {
            get { return mMessage; }
            // The value must not be null because its File is read immediately. Setting Message
            // also replaces mData, discarding any object that was set through Data.
            set { mMessage = value; mData = value.File; } //Message changed ==> Data changed
        }

        public MCFile Data
        {
            get { return mData; }
            set { mData = value; }
        }

        #endregion

        #region 方法

        protected override void RemoveOldDataContext(object objOld)
        {
            // The old data context must be an MCFile: another type throws InvalidCastException,
            // and null throws when the handler is unhooked.
            MCFile file = (MCFile)objOld;
            file.PropertyChanged -= MCFile_PropertyChanged;
        }

        protected override void SetNewDataContext()
        {
            // Reassigning Message re-reads mMessage.File into mData before the handler is hooked,
            // so the subscription lands on the message's current file; mMessage must already be
            // set.
            this.Message = this.mMessage;
            this.Data.PropertyChanged += MCFile_PropertyChanged;
        }

        protected override void RefreshDataContext()
        {
            this.RefreshState();
        }

        /// <summary>
        /// Each state method below sets the state text, the three buttons and which of ProgressGrid
        /// and NoProgressGrid is shown, and it zeroes the progress bar. The two in-progress states
        /// show Cancel and the progress grid, and each failure state shows its own retry button.
        /// </summary>
        private void NoUpload()
        {
            this.txtState.Text = App.GetStringResource("FileMessageControl_FileStatu_0");
            this.btnUpload.Visibility = Visibility.Collapsed;
            this.btnDownload.Visibility = Visibility.Collapsed;
            this.btnCancel.Visibility = Visibility.Collapsed;
            this.ProgressGrid.Visibility = Visibility.Hidden;
            this.NoProgressGrid.Visibility = Visibility.Visible;
            this.pbProgress.Value = 0;
        }

        private void UploadIng()
        {
            this.txtState.Text = App.GetStringResource("FileMessageControl_FileStatu_5");
            this.btnUpload.Visibility = Visibility.Collapsed;
            this.btnDownload.Visibility = Visibility.Collapsed;
            this.btnCancel.Visibility = Visibility.Visible;
            this.ProgressGrid.Visibility = Visibility.Visible;
            this.NoProgressGrid.Visibility = Visibility.Hidden;
            this.pbProgress.Value = 0;
        }

        private void UploadSucceed()
        {
            this.txtState.Text = App.GetStringResource("FileMessageControl_FileStatu_1");
            this.btnUpload.Visibility = Visibility.Collapsed;
            this.btnDownload.Visibility = Visibility.Collapsed;
            this.btnCancel.Visibility = Visibility.Collapsed;
            this.ProgressGrid.Visibility = Visibility.Hidden;
            this.NoProgressGrid.Visibility = Visibility.Visible;
            this.pbProgress.Value = 0;
        }

        private void UploadFailure()
        {
            this.txtState.Text = App.GetStringResource("FileMessageControl_FileStatu_2");
            this.btnUpload.Visibility = Visibility.Visible;
            this.btnDownload.Visibility = Visibility.Collapsed;
            this.btnCancel.Visibility = Visibility.Collapsed;
            this.ProgressGrid.Visibility = Visibility.Hidden;
            this.NoProgressGrid.Visibility = Visibility.Visible;
            this.pbProgress.Value = 0;
        }

        private void NoDownload()
        {
            this.txtState.Text = App.GetStringResource("FileMessageControl_FileStatu_3");
            this.btnUpload.Visibility = Visibility.Collapsed;
            this.btnDownload.Visibility = Visibility.Collapsed;
            this.btnCancel.Visibility = Visibility.Collapsed;
            this.ProgressGrid.Visibility = Visibility.Hidden;
            this.NoProgressGrid.Visibility = Visibility.Visible;
            this.pbProgress.Value = 0;
        }

        private void DownloadIng()
        {
            this.txtState.Text = App.GetStringResource("FileMessageControl_FileStatu_6");
            this.btnUpload.Visibility = Visibility.Collapsed;
            this.btnDownload.Visibility = Visibility.Collapsed;
            this.btnCancel.Visibility = Visibility.Visible;
            this.ProgressGrid.Visibility = Visibility.Visible;
            this.NoProgressGrid.Visibility = Visibility.Hidden;
            this.pbProgress.Value = 0;
        }

        private void DownloadSucceed()
        {
            this.txtState.Text = App.GetStringResource("FileMessageControl_FileStatu_4");
            this.btnUpload.Visibility = Visibility.Collapsed;
            this.btnDownload.Visibility = Visibility.Collapsed;
            this.btnCancel.Visibility = Visibility.Collapsed;
            this.ProgressGrid.Visibility = Visibility.Hidden;
            this.NoProgressGrid.Visibility = Visibility.Visible;
            this.pbProgress.Value = 0;
        }

        private void DownloadFailure()
        {
            this.txtState.Text = App.GetStringResource("FileMessageControl_FileStatu_7");
            this.btnUpload.Visibility = Visibility.Collapsed;
            this.btnDownload.Visibility = Visibility.Visible;
            this.btnCancel.Visibility = Visibility.Collapsed;
            this.ProgressGrid.Visibility = Visibility.Hidden;
            this.NoProgressGrid.Visibility = Visibility.Visible;
            this.pbProgress.Value = 0;
        }

        private void RefreshState()
        {
            // A missing local file is shown with the DownloadFailure text and the Download button,
            // whatever Statu says. Unlike DownloadFailure(), this branch leaves the progress value
            // and the file-type background untouched.
            if (File.Exists(this.mData.FilePath) == false)
            {
                this.txtState.Text = App.GetStringResource("FileMessageControl_FileStatu_7");
                this.btnUpload.Visibility = Visibility.Collapsed;
                this.btnDownload.Visibility = Visibility.Visible;
                this.btnCancel.Visibility = Visibility.Collapsed;
                this.ProgressGrid.Visibility = Visibility.Hidden;
                this.NoProgressGrid.Visibility = Visibility.Visible;
            }
            else
            {
                // The file-type background is applied only when the local file exists.
                this.imFileType.Background = this.ibFileType;
                // A Statu value outside these eight cases leaves every control as it was.
                switch (this.mData.Statu)
                {
                    case MCFileStatus.NoUpload:
                        this.NoUpload();
                        break;
                    case MCFileStatus.UploadIng:
                        this.UploadIng();
                        break;
                    case MCFileStatus.UploadSucceed:
                        this.UploadSucceed();
                        break;
                    case MCFileStatus.UploadFailure:
                        this.UploadFailure();
                        break;
                    case MCFileStatus.NoDownload:
                        this.NoDownload();
                        break;
                    case MCFileStatus.DownloadIng:
                        this.DownloadIng();
                        break;
                    case MCFileStatus.DownloadSucceed:
                        this.DownloadSucceed();
                        break;
                    case MCFileStatus.DownloadFailure:
                        this.DownloadFailure();
                        break;
                }
            }
        }

        #endregion
    }

    #endregion
}
