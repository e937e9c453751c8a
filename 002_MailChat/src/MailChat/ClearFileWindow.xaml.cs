/*
 * Measures the sizes of the app's file, image, voice and avatar folders and deletes the ones the
 * user ticks, doing all slow work on thread-pool threads. Loading the window shows the spinners,
 * disables the start button and queues doCounterFile. That method walks the business, temp and
 * share.path folders inside a serializable transaction, sizes the four category folders, and
 * marshals the labels and the re-enabled button back to the UI thread. The start button queues
 * doClearFile, which hands the ticked folders to Sound for removal, pauses, then queues a fresh
 * count so the labels show the new sizes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace MailChat
{
    public partial class ClearFileWindow:WindowMC
    {
        /// <summary>
        /// Holds the last measured size as text; doCounterFile overwrites it for each path summed
        /// in its transaction and waits while it is still null before sizing the category folders.
        /// </summary>
        string ThreadKey = null; // 计算分组线程
        /// <summary>
        /// Holds as text whatever Sound.doRemovePath returns for the queued folders; doClearFile
        /// waits on it before its final pause.
        /// </summary>
        string ThreadClearKey = null; // 清理分组线程
        /// <summary>
        /// Starts at -2, is reset to 0 by doClearFile just before removal, and is decremented once
        /// by doRemoveDirFiles when its list runs empty.
        /// </summary>
        int ThreadOkCounter = -2; // 线程清理统计分组统计个数

        #region   ClearFileWindow
        public ClearFileWindow()
        {
            ProjectHelper.InitMCFactory();
            InitializeComponent();
            this.Loaded += WindowMC_Loaded;
        }
        /// <summary>
        /// The value goes to both the label text and its tooltip; a null image leaves every spinner
        /// as it is.
        /// </summary>
        private void doSetValue(System.Windows.Controls.Label lb,ImageMC img, string val)
        {
            lb.Content = val;
            lb.ToolTip = val;
            if (img != null) { img.Visibility = Visibility.Collapsed; }
        }
        private void CounterFile() {
            ThreadPool.QueueUserWorkItem((x) => { doCounterFile();});
        }

        /// <summary>
        /// The totals computed inside the transaction are not added together; each one replaces
        /// ThreadKey and only drives the running figure that GetDirectorySize writes to lbFile.
        /// </summary>
        private void doCounterFile() {
            DatabaseManager dm = DatabaseManager.shared();
            dm.runMC(System.Data.IsolationLevel.Serializable, (TransactionManager tmm) =>
            {
                ThreadKey=Convert.ToString( GetDirectorySize(ProjectHelper.BussinessPath));
                ThreadKey=Convert.ToString( GetDirectorySize(ProjectHelper.TempPath));

                List<string> paths = DataSetting.shared().GetsValueSetting("share.path", tmm);
                
                foreach (var item in paths)
                {
                    ThreadKey=Convert.ToString( GetDirectorySize(item));
                }
            },DateTime.MaxValue);
            while (ThreadKey==null)
            {
                ProjectHelper.Sleep(1000);
            }
            // 计算文件大小
            long fileSize = GetDirectorySize(ProjectHelper.FilePath);
            long imageSize = GetDirectorySize(ProjectHelper.ImagePath);
            long voiceSize = GetDirectorySize(ProjectHelper.VoicePath);
            long avatarSize = GetDirectorySize(ProjectHelper.AvatarPath);
            // 更新UI
            this.Dispatcher.Invoke(new Action(() =>
            {
                // All four labels are filled and their spinners hidden in one dispatched block,
                // and only afterwards is the start button enabled.
                doSetValue(lbFile,imgFileLoading, fileSize.SizeStringMC(true));
                doSetValue(lbImage, imgImageLoading, imageSize.SizeStringMC(true));
                doSetValue(lbVoice, imgVoiceLoading, voiceSize.SizeStringMC(true));
                doSetValue(lbAvatar, imgAvatarLoading, avatarSize.SizeStringMC(true));

                // 启用清理按钮
                btnStart.IsEnabled = true;
            }));      

        }

        /// <summary>
        /// Works head first and recursively, emptying the caller's list in place. Each call takes
        /// dirs[0] and skips it if it is null, empty, a root, C:\ or D:\, C:\Users\ or the app
        /// folder. Otherwise it passes the path to UIAgent.ChatCenter().doRemoveFileMCPath,
        /// swallowing any exception, then drops the entry, waits 500 ms and recurses. For three
        /// entries there are four calls; the last one sleeps 100 ms and decrements ThreadOkCounter.
        /// </summary>
        private void doRemoveDirFiles(List<string> dirs) {
            if (dirs.Count == 0)
            {
                ProjectHelper.Sleep(100);
                ThreadOkCounter--;
                return;
            }
            try
            {
                string dir = dirs[0];
                if (dir != null && dir.Length > 0 && dir != ("\\") && dir != ("/")
                        && dir != (ProjectHelper.AppPath) && dir != ("C:\\")
                        && dir != ("D:\\") && dir != ("C:\\Users\\"))
                {
                    UIAgent.ChatCenter().doRemoveFileMCPath(dir);
                }
            }
            catch (Exception){}
            dirs.Remove(dirs[0]);
            ProjectHelper.Sleep(500);
            doRemoveDirFiles(dirs);
        }

        /// <summary>
        /// Runs on a pool thread with the checkbox states captured by Button_Click. Each ticked
        /// category is passed to Sound.removePath and queued in dirs. The file option also covers
        /// the business and temp folders and every share.path value, and those share entries are
        /// appended after the category folders. After a 1 s pause the list goes to
        /// Sound.doRemovePath, then a 3 s pause precedes the recount.
        /// </summary>
        private void doClearFile(bool file,bool image,bool voice,bool avatar) {
            List<string> dirs = new List<string>();
            List<string> dirsAvatar = new List<string>();

            if (file) {
                Sound.removePath(ProjectHelper.FilePath);
                dirs.Add(ProjectHelper.FilePath);

                Sound.removePath(ProjectHelper.BussinessPath);
                dirs.Add(ProjectHelper.BussinessPath);
                Sound.removePath(ProjectHelper.TempPath);
                dirs.Add(ProjectHelper.TempPath);

                DatabaseManager dm = DatabaseManager.shared();
                dm.runMC(System.Data.IsolationLevel.Serializable, (TransactionManager tmm) =>
                {
                    List<string> paths = DataSetting.shared().GetsValueSetting("share.path", tmm);
                    foreach (var item in paths)
                    {
                        // A share.path value that names an existing file queues its folder;
                        // anything else is queued as given.
                        if (File.Exists(item))
                        {
                            FileInfo info = new FileInfo(item);
                            dirsAvatar.Add(info.DirectoryName);
                        }
                        else
                        {
                            dirsAvatar.Add(item);
                        }
                        Sound.removePath(item);
                    }
                },DateTime.MaxValue);
            }
            if (image) {
                Sound.removePath(ProjectHelper.ImagePath,false);
                dirs.Add(ProjectHelper.ImagePath);
            }
            if (voice) {
                Sound.removePath(ProjectHelper.VoicePath);
                dirs.Add(ProjectHelper.VoicePath);
            }
            if (avatar) {
                Sound.removePath(ProjectHelper.AvatarPath,false);
                dirs.Add(ProjectHelper.AvatarPath);
            }

            dirs.AddRange(dirsAvatar);

            ProjectHelper.Sleep(1000);

            ThreadOkCounter = 0;

            ThreadClearKey = Convert.ToString( Sound.doRemovePath(dirs));
            while (ThreadClearKey==null)
            {
                ProjectHelper.Sleep(1000);
            }
            ProjectHelper.Sleep(3000);
            CounterFile();
        }

        /// <summary>
        /// Sums the length of every file below dirPath, subfolders included, and returns 0 for a
        /// missing folder. After each file the running total is pushed synchronously to lbFile. An
        /// exception is logged and the sum so far is returned, which is 0 if the listing itself
        /// fails.
        /// </summary>
        private long GetDirectorySize(string dirPath)
        {
            if (!Directory.Exists(dirPath))
            {
                return 0;
            }

            long dirSize = 0;

            try
            {
                // 获取目录下所有文件和子目录
                DirectoryInfo dir = new DirectoryInfo(dirPath);

                // 计算文件大小之和
                FileInfo[] files = dir.GetFiles("*.*", SearchOption.AllDirectories);
                foreach (FileInfo file in files)
                {
                    dirSize += file.Length;
                    this.Dispatcher.Invoke(new Func<bool>(() =>
                    {
                        // Divides by 1048576 (1024 × 1024), so 3,145,728 bytes reads as "3.00M"
                        // after the ClearFile_1 prefix.
                        this.lbFile.Content =Language.StringByID(R.ClearFile_1)+ (dirSize / 1048576.0).ToString("0.00")+"M";
                        return true;
                    }));
                }
            }
            catch (Exception e)
            {
                Tools.WriteConsoleLine (e.Message);
            }

            return dirSize;
        }

        #endregion

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }
        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The states are read here on the UI thread because the pool thread running
            // doClearFile cannot touch the controls.
            bool fileChecked = (bool)cbxFile.IsChecked;
            bool imageChecked = (bool)cbxImage.IsChecked;
            bool voiceChecked = (bool)cbxVoice.IsChecked;
            bool avatarChecked = (bool)cbxAvatar.IsChecked;

            if ((fileChecked || imageChecked || voiceChecked || avatarChecked) == false) { return; }

            // The button stays disabled until the recount started by doClearFile re-enables it, so
            // a second clear cannot overlap the first.
            btnStart.IsEnabled = false;
            imgFileLoading.Visibility = Visibility.Visible;
            imgImageLoading.Visibility = Visibility.Visible;
            imgVoiceLoading.Visibility = Visibility.Visible;
            imgAvatarLoading.Visibility = Visibility.Visible;

            // 清理文件
            ThreadPool.QueueUserWorkItem((x) =>
            {
                doClearFile(fileChecked, imageChecked, voiceChecked, avatarChecked);
            });
        }

        private void WindowMC_Loaded(object sender, RoutedEventArgs e)
        {
            imgFileLoading.Visibility = Visibility.Visible;
            imgImageLoading.Visibility = Visibility.Visible;
            imgVoiceLoading.Visibility = Visibility.Visible;
            imgAvatarLoading.Visibility = Visibility.Visible;

            btnStart.IsEnabled = false;

            // 计算文件夹大小
            CounterFile();
        }
    }

}
