using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Newtonsoft.Json;
using Tools;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.WindowsAPICodePack.Dialogs;
using MailChatControl;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using MWinForm = System.Windows.Forms;

namespace MailChat
{
    /// <summary>
    /// SettingsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsWindow : WindowMC
    {
        private static SettingsWindow mShowWindow;
        private int OLD_Browser_index;
        MCUserManual mcumManual;

        /// <summary>
        /// True while the window fills itself, so the handlers store nothing.
        /// </summary>
        public bool Block { get; private set; }

        public MCViewModel ViewModel => MCInstance.Current.ViewModel;

        public void SetClose()
        {
            Close();
        }

        private SettingsWindow()
        {
            InitializeComponent();
        }
        public static void CloseSettings()
        {
            try
            {
                if (mShowWindow != null)
                {
                    mShowWindow.Close();
                    mShowWindow = null;
                }
            }
            catch (Exception) { }
        }
        public static void ShowSettings()
        {
            if (mShowWindow == null)
            {
                mShowWindow = new SettingsWindow();
                mShowWindow.Closed += (s, e) => mShowWindow = null;
            }
            mShowWindow.Show();
            mShowWindow.Activate();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
            if (mShowWindow != null)
            {
                mShowWindow = null;
            }
        }
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void cbAutoRun_Checked(object sender, RoutedEventArgs e)
        {
            if (StartupCOM.Instance.IsStartupWithStart())
            {
                StartupCOM.Instance.StartupWithStart();
            }
            else
            {
                StartupCOM.Instance.StartupWithStart();
                if (StartupCOM.Instance.CheckStartupFolder(this.Language))
                {
                    var win = PopupWindow.ShowModelessWindow(this, this.Language.CreateShortcutSuccessfully,
                        this.Language.CreateShortcutSuccessfully, true);
                    win.ClickOK += (o, ev) =>
                    {
                        try
                        {
                            System.Diagnostics.Process.Start("explorer.exe", "shell:startup");
                        }
                        catch (Exception ex)
                        {

                        }
                    };
                }
            }
        }
        private void cbAutoRun_Unchecked(object sender, RoutedEventArgs e)
        {
            if (StartupCOM.Instance.IsStartupWithStart())
            {
                StartupCOM.Instance.StartupWithStart();
            }
        }

        private void cbIconFlashingRemind_Checked(object sender, RoutedEventArgs e)
        {
            ConfigControl.SetIconFlashingRemind(true);
            MainGUI.CurrentMainGUI.WindowsTaskbarUIChange();
        }

        private void cbIconFlashingRemind_Unchecked(object sender, RoutedEventArgs e)
        {
            ConfigControl.SetIconFlashingRemind(false);
            MainGUI.CurrentMainGUI.WindowsTaskbarUIChange();
        }

        private void InitConfig()
        {
            btnClose.Acc().ClickDelay = 100;
            cbIconFlashingRemind.Acc().ClickDelay = 100;
            cbAutoRun.Acc().ClickDelay = 100;
            cbAutoUpdate.Acc().ClickDelay = 100;
            btnOfficialWeb.Acc().ClickDelay = 1000;
            btnRunBook.Acc().ClickDelay = 1000;
            btnFeedback.Acc().ClickDelay = 1000;
            btnClearCache.Acc().ClickDelay = 1000;
            btnClearFile.Acc().ClickDelay = 1000;
            btnShortcut.Acc().ClickDelay = 1000;
            btnOpenMailChatPath.Acc().ClickDelay = 1000;
            btnOpenMailChatSetupPath.Acc().ClickDelay = 1000;
            btnPrivacyPolicy.Acc().ClickDelay = 1000;
            btnSwitchAccount.Acc().ClickDelay = 1000;
            btnExit.Acc().ClickDelay = 1000;
            btnInstallDriver.Acc().ClickDelay = 1000;
            cbMessageRemind.Acc().ClickDelay = 100;
            cbMessageDesktopRemind.Acc().ClickDelay = 100;
            cbEmailRemind.Acc().ClickDelay = 100;
            cbEmailDesktopRemind.Acc().ClickDelay = 100;
            cbOARemind.Acc().ClickDelay = 100;
            cbOADesktopRemind.Acc().ClickDelay = 100;
            cbRemindVoice.Acc().ClickDelay = 100;
            cbLanguage.Acc().ClickDelay = 100;
            cbOfficeLanguage.Acc().ClickDelay = 100;
            cbOfficeOpenType.Acc().ClickDelay = 100;
            cbBrowser.Acc().ClickDelay = 100;
            cbImageQuality.Acc().ClickDelay = 100;
            cbMailSynchronization.Acc().ClickDelay = 100;
            cbScreenShotAccuracy.Acc().ClickDelay = 100;
            btnChatFileRecord.Acc().ClickDelay = 1000;
            btnGoToECWeb.Acc().ClickDelay = 1000;
            tbChatFileRecord.TextChanged += delegate
            {
                tbChatFileRecord.Text = System.Text.RegularExpressions.Regex.Replace(tbChatFileRecord.Text, @"(\r)*\n|\r", "");
            };
            btnInstallDriver.Acc().ClickDelay = 1000;
            cbScreenShotAccuracy.SelectionChanged -= cbScreenShotAccuracy_SelectionChanged;
            cbScreenShotAccuracy.SelectedIndex = ConfigControl.GetScreenShotAccuracy() == 0? 0 : (ConfigControl.GetScreenShotAccuracy() == 100? 1: 2);
            cbScreenShotAccuracy.SelectionChanged += cbScreenShotAccuracy_SelectionChanged;
        }

        private void InitLanguage()
        {
            cbLanguage.DisplayMemberPath = "DisplayMemberPath";
            cbLanguage.Items.Add(new
            {
                DisplayMemberPath = Language.FollowSystem,
                Value = "FollowingSystem"
            });
            cbLanguage.Items.Add(new
            {
                DisplayMemberPath = "中文",
                Value = "zh-cn"
            });
            cbLanguage.Items.Add(new
            {
                DisplayMemberPath = "English",
                Value = "en-us"
            });
            Language lang = ConfigControl.GetLanguageSelect();
            if (lang.LanTag == SystemLanguageState.SystemState)
            {
                cbLanguage.SelectedIndex = 0;
            }
            else if (lang.LanTag == SystemLanguageState.CHS)
            {
                cbLanguage.SelectedIndex = 1;
            }
            else if (lang.LanTag == SystemLanguageState.ENU)
            {
                cbLanguage.SelectedIndex = 2;
            }
        }
        private void InitOfficeOpenType()
        {
            cbOfficeOpenType.DisplayMemberPath = "DisplayMemberPath";
            cbOfficeOpenType.Items.Add(new
            {
                DisplayMemberPath = this.Language.OfficeOpenType_Default,
                Value = OfficeOpenType.Default
            });
            cbOfficeOpenType.Items.Add(new
            {
                DisplayMemberPath = this.Language.OfficeOpenType_OfficeSupport,
                Value = OfficeOpenType.OfficeSupport
            });
            cbOfficeOpenType.Items.Add(new
            {
                DisplayMemberPath = this.Language.OfficeOpenType_OfficeCefSharp,
                Value = OfficeOpenType.OfficeCefSharp
            });
            OfficeOpenType officeOpenType = ConfigControl.GetOfficeOpenType();
            if (officeOpenType == OfficeOpenType.Default)
            {
                cbOfficeOpenType.SelectedIndex = 0;
            }
            else if (officeOpenType == OfficeOpenType.OfficeSupport)
            {
                cbOfficeOpenType.SelectedIndex = 1;
            }
            else if (officeOpenType == OfficeOpenType.OfficeCefSharp)
            {
                cbOfficeOpenType.SelectedIndex = 2;
            }
        }
        private void InitBrowser()
        {
            cbBrowser.DisplayMemberPath = "DisplayMemberPath";
            cbBrowser.Items.Add(new
            {
                DisplayMemberPath = Language.IeKernel_HtmlRender,
                Value = AppWebBrowser.IeKernel_HtmlRender
            });
            cbBrowser.Items.Add(new
            {
                DisplayMemberPath = Language.IeKernel_Ie11,
                Value = AppWebBrowser.IeKernel_Ie11
            });
            cbBrowser.Items.Add(new
            {
                DisplayMemberPath = Language.IeKernel_Ie10,
                Value = AppWebBrowser.IeKernel_Ie10
            });
#if Internal
            cbBrowser.Items.Add(new
            {
                DisplayMemberPath = "CefSharp",
                Value = AppWebBrowser.CefSharp
            });
#endif
            OLD_Browser_index = ConfigControl.GetAppWebBrowserSelectedIndex();
            cbBrowser.SelectedIndex = OLD_Browser_index;
            if (cbBrowser.SelectedIndex == -1)
            {
                cbBrowser.SelectedIndex = 0;
            }
        }
        private void CbBrowser_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int NEW_Browser_index = cbBrowser.SelectedIndex;
            if (OLD_Browser_index != NEW_Browser_index)
            {
                var win = PopupWindow.ShowModelessWindow(this, this.Language.IeKernel_ChangedDescription_RestartApp, this.Language.IeKernel_ChangedDescription_RestartApp, true);
                win.ClickOK += (o, ev) =>
                {
                    ConfigControl.SetAppWebBrowserSelectedIndex(NEW_Browser_index);
                    MainGUI.CurrentMainGUI.Loaded -= MainGUI.CurrentMainGUI.WindowMC_Loaded; //禁用窗体自动显示逻辑
                    MainGUI.CurrentMainGUI.Close();

                    MainWindow.CloseMain();

                    MainWindow.ShowMain();
                };
            }
        }

        private void cbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Block)
            {
                return;
            }
            dynamic value = cbLanguage.SelectedItem;
            string lan = value.Value;
            if (lan == "zh-cn")
            {
                ConfigControl.SetLanguageSelect(SystemLanguageState.CHS);
                Feedback.StatisticsModularity("006.001.1");
            }
            else if (lan == "en-us")
            {
                ConfigControl.SetLanguageSelect(SystemLanguageState.ENU);
                Feedback.StatisticsModularity("006.001.2");
            }
            else
            {
                ConfigControl.SetLanguageSelect(SystemLanguageState.SystemState);
                Feedback.StatisticsModularity("006.001.0");
            }
            var win = PopupWindow.ShowModelessWindow(this, this.Language.Language_ChangedDescription_RestartApp, this.Language.Language_ChangedDescription_RestartApp, true);
            win.ClickOK += (o, ev) =>
            {
                MainGUI.CurrentMainGUI.Loaded -= MainGUI.CurrentMainGUI.WindowMC_Loaded; //禁用窗体自动显示逻辑
                MainGUI.CurrentMainGUI.Close();

                MainWindow.CloseMain();

                MainWindow.ShowMain();
            };
        }

        private void cbImageQuality_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int settingImageQuality = cbImageQuality.SelectedIndex;
            ConfigControl.SetSettingImageQuality(settingImageQuality);
        }

        private void cbMailSynchronization_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int mailSynchronization = cbMailSynchronization.SelectedIndex;
            ConfigControl.SetMailSynchronization(mailSynchronization);
            if(mailSynchronization != 1)
            {
                SimpleWarningWindow.ShowSimpleWarning(
                    (System.Windows.Window)mShowWindow ?? MainGUI.CurrentMainGUI ?? MainWindow.CurrentMainWindow,
                    Language.SettingsWindow_MailSynchronization_Description1);
            }
        }

        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Block)
            {
                return;
            }
            string clickFlag = ((TextBlock)sender).Tag as string;
            switch (clickFlag)
            {
                case "MessageSandBox":
                    break;
                case "MessageLogbook":
                    break;
                case "MailSandBox":
                    MailSandBox.Instance.OpenWindow();
                    break;
                case "MailLogbook":
                    MailSandBox.Instance.OpenWindow();
                    break;
            }
        }

        private void bdScreenshot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Block)
            {
                return;
            }
            if (bdScreenshot.Acc().SafeDoInThisFuncDelay())
            {
                System.Threading.Thread thread = new System.Threading.Thread(UMessageEvent.StartCapture);
                thread.IsBackground = true;
                thread.Start(System.Windows.Input.Key.F2);
                SettingsWindow.CloseSettings();
            }
        }

        private void bdShow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Block)
            {
                return;
            }
            if (bdShow.Acc().SafeDoInThisFuncDelay())
            {
                SettingsWindow.CloseSettings();
                System.Windows.Forms.SendKeys.SendWait("^%q");
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void btnFeedback_Click(object sender, RoutedEventArgs e)
        {
            if (btnFeedback.Acc().SafeDoInThisFuncDelay())
            {
                new FeedbackWindow().Show(this);
            }
        }
        private void btnCheckUpdate_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnRunBook_Click(object sender, RoutedEventArgs e)
        {
            if (CefHelper.Instance == null)
            {
                PopupWindow.ShowSimplePopup(this, Language.OpenManualFailTips, Language.CefStateTips, true);
                return;
            }
            if (CefMarkedFilesPageReadTimeManageQueue.isCefDownloading)
            {
                PopupWindow.ShowSimplePopup(this, this.Language.CefDownTips, this.Language.CefStateTips, true);
                return;
            }
            if (!CefMarkedFilesPageReadTimeManageQueue.Instance.CheckCefVersion(false))
            {
                PopupWindow.ShowSimplePopup(this, this.Language.NewestCefVersion, this.Language.CefStateTips, true);
                return;
            }
            if (!CefHelper.Instance.CheckCef())
            {
                CefHelper.Instance.ShowWindow(this.Language.ConfirmationDownloadCef, this.Language.PromptCefDownload);
                return;
            }
            if (btnRunBook.Acc().SafeDoInThisFuncDelay())
            {
                doOpenUserManual();
                SettingsWindow.CloseSettings();
            }
        }

        private void doOpenUserManual()
        {
            if (mcumManual == null)
            {
                mcumManual = MCUserManual.GetUserManual();
                mcumManual.PropertyChanged += McumManual_PropertyChanged;
                mcumManual.PromptStr = Language.UserManual_RefreshText;
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        mcumManual.GetManualUrlAndTitle();
                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
            if (!mcumManual.CheckManual()) return;
            if (!mcumManual.CheckManualIsNewest())
            {
                if (mcumManual.PromptStr != Language.UserManual_RefreshText)
                {
                    mcumManual.IsEnabled = false;
                    mcumManual.PromptStr = "";
                }
            }
            else
            {
                mcumManual.IsEnabled = true;
            }
        }

        private void McumManual_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PromptStr" || e.PropertyName == "IsEnabled")
            {
                Dispatcher.Invoke(() =>
                {
                    if (mcumManual == null)
                    {
                        btnRunBook.Content = Language.SettingsWindow_RunBook_Button;
                        btnRunBook.Acc().ClickDelay = 1000;
                        btnRunBook.Background = System.Windows.Media.Brushes.Red;
                    }
                    else
                    {
                        if (mcumManual.IsEnabled)
                        {
                            btnRunBook.Acc().ClickDelay = 0;
                            btnRunBook.Background = System.Windows.Media.Brushes.Red;
                        }
                        else
                        {
                            btnRunBook.Acc().ClickDelay = 1000;
                            btnRunBook.Background = System.Windows.Media.Brushes.Gray;
                        }
                        if (mcumManual.PromptStr == Language.UserManual_RefreshText)
                        {
                            btnRunBook.Content = Language.SettingsWindow_RunBook_Button;
                            doOpenUserManual();
                        }
                        else
                        {
                            btnRunBook.Content = mcumManual.PromptStr;
                        }
                    }
                });
            }
        }

        private void tbPhonePlusDial_TextChanged(object sender, TextChangedEventArgs e)
        {
            tbPhonePlusDial.Text = System.Text.RegularExpressions.Regex.Replace(tbPhonePlusDial.Text, @"[^\/\d]", ""); //移除非数字内容
        }

        private void btnInstallDriver_Click(object sender, RoutedEventArgs e)
        {
            if (!CWTDriverControl.CheckKernelServiceState())
            {
                CWTDriverControl.InstallDriver();
            }
        }

        private void btnChatFileRecord_Click(object sender, RoutedEventArgs e)
        {
            if (btnChatFileRecord.Acc().SafeDoInThisFuncDelay())
            {
                MWinForm.FolderBrowserDialog fbd = new MWinForm.FolderBrowserDialog() { ShowNewFolderButton = true };
                MWinForm.DialogResult dr = fbd.ShowDialog(this.GetIWin32Window());

                if (dr == MWinForm.DialogResult.OK)
                {
                    tbChatFileRecord.Text = fbd.SelectedPath;
                    ConfigControl.SetChatFileRecordPath(fbd.SelectedPath);
                }
            }
        }

        private void btnOfficialWeb_Click(object sender, RoutedEventArgs e)
        {
            if (btnOfficialWeb.Acc().SafeDoInThisFuncDelay())
            {
                new SelectWebWindow().Show(this);
            }
        }

        private void cbOfficeLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Block)
            {
                return;
            }
            
            dynamic value = cbOfficeLanguage.SelectedItem;
            string lan = value.Value;
            if (lan == "zh-cn")
            {
                ConfigControl.SetOfficeLanguageSelect(OfficeLanguageState.CHS);
                Feedback.StatisticsModularity("006.002.1");
            }
            else if (lan == "en-us")
            {
                ConfigControl.SetOfficeLanguageSelect(OfficeLanguageState.ENU);
                Feedback.StatisticsModularity("006.002.2");
            }
            else
            {
                ConfigControl.SetOfficeLanguageSelect(OfficeLanguageState.SystemState);
                Feedback.StatisticsModularity("006.002.0");
            }
            var win = PopupWindow.ShowModelessWindow(this, this.Language.OfficeLanguage_ChangedDescription_RestartApp, this.Language.OfficeLanguage_ChangedDescription_RestartApp, true);
            win.ClickOK += (o, ev) =>
            {
                MainGUI.CurrentMainGUI.Loaded -= MainGUI.CurrentMainGUI.WindowMC_Loaded; //禁用窗体自动显示逻辑
                MainGUI.CurrentMainGUI.Close();

                MainWindow.CloseMain();

                MainWindow.ShowMain();
            };
        }

        private void btnGoToECWeb_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://203.0.113.40/login/changepwd.asp");
        }

        private void WindowMC_Loaded(object sender, RoutedEventArgs e)
        {
            Block = true;
            InitConfig();
            InitLanguage();
            InitOfficeOpenType();
            InitBrowser();
            cbOfficeLanguage.DisplayMemberPath = "DisplayMemberPath";
            foreach (var item in cbLanguage.Items)
            {
                cbOfficeLanguage.Items.Add(item);
            }
            cbOfficeLanguage.SelectedIndex = (int)ConfigControl.GetOfficeLanguageSelect();
            cbImageQuality.SelectedIndex = ConfigControl.GetSettingImageQuality();
            cbMailSynchronization.SelectionChanged -= cbMailSynchronization_SelectionChanged;
            cbMailSynchronization.SelectedIndex = ConfigControl.GetMailSynchronization();
            cbMailSynchronization.SelectionChanged += cbMailSynchronization_SelectionChanged;
            cbFileVerification.SelectedIndex = ConfigControl.GetCertificateFileFileTypes().Length > 0 ? 0 : (ConfigControl.GetImageFileTypes().Length > 0 ? 1 : 2);
            tbChatFileRecord.Text = ConfigControl.GetChatFileRecordPath();
            cbIconFlashingRemind.Checked -= cbIconFlashingRemind_Checked;
            cbIconFlashingRemind.IsChecked = ConfigControl.GetIconFlashingRemind();
            cbIconFlashingRemind.Checked += cbIconFlashingRemind_Checked;
            cbAutoRun.Checked -= cbAutoRun_Checked;
            cbAutoRun.IsChecked = StartupCOM.Instance.IsStartupWithStart();
            cbAutoRun.Checked += cbAutoRun_Checked;
            Block = false;
        }

        private void cbFileVerification_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Block)
            {
                return;
            }
            int fileVerification = cbFileVerification.SelectedIndex;
            
            if (fileVerification == 0)
            {
                ConfigControl.SetImageFileTypes(CtrlsHelper.ImageFileTypes);
                ConfigControl.SetMediasFileTypes(CtrlsHelper.MediasFileTypes);
                ConfigControl.SetCertificateFileFileTypes(CtrlsHelper.CertificateFileFileTypes);
            }
            else if (fileVerification == 1)
            {
                ConfigControl.SetImageFileTypes(CtrlsHelper.ImageFileTypes.ToArray());
                ConfigControl.SetMediasFileTypes(CtrlsHelper.MediasFileTypes.ToArray());
                ConfigControl.SetCertificateFileFileTypes(new string[] { });
            }
            else
            {
                ConfigControl.SetImageFileTypes(new string[] { });
                ConfigControl.SetMediasFileTypes(new string[] { });
                ConfigControl.SetCertificateFileFileTypes(new string[] { });
            }
                MainGUI.CurrentMainGUI.Loaded -= MainGUI.CurrentMainGUI.WindowMC_Loaded; //禁用窗体自动显示逻辑
                MainGUI.CurrentMainGUI.Close();

                MainWindow.CloseMain();

                MainWindow.ShowMain();

        }

        private void btnShortcut_Click(object sender, RoutedEventArgs e)
        {
            if (btnShortcut.Acc().SafeDoInThisFuncDelay())
            {
                if (StartupCOM.Instance.CreateShortcutToDesktop())
                {
                    PopupWindow.ShowModelessWindow(this, this.Language.CreateShortcutSuccessfully,
                        this.Language.CreateShortcutSuccessfully, true);
                }
                else
                {
                    PopupWindow.ShowModelessWindow(this, this.Language.CreateShortcutFailed,
                        this.Language.CreateShortcutFailed, true);
                }

            }
        }

        private void btnClearCache_Click(object sender, RoutedEventArgs e)
        {
            if (btnClearCache.Acc().SafeDoInThisFuncDelay())
            {
                var win =
                    PopupWindow.ShowModalWindow(this, this.Language.ConfirmClearCache,
                        this.Language.ConfirmClearCache, true);
                win.ClickOK += (o, ev) =>
                {
                    var lockObject = new object();
                    lock (lockObject)
                    {
                        string FileCacheFolder =
                            LxLanHelper.DateTimeToString(
                                LxLanHelper.ConvertDateTimeInt(DateTime.Now.AddDays(-7)), "yyyyMMdd");
                        string CefPageCacheFolder =
                            LxLanHelper.DateTimeToString(
                                LxLanHelper.ConvertDateTimeInt(DateTime.Now.AddDays(-30)), "yyyyMMdd");

                        List<System.IO.FileInfo> FileCacheList = new List<System.IO.FileInfo>();
                        List<System.IO.FileInfo> CefPageCacheList = new List<System.IO.FileInfo>();

                        //清理文件缓存
                        {
                            string filePath = ConfigControl.GetUpdatePath() + "FileCache";
                            if (System.IO.Directory.Exists(filePath))
                            {
                                List<DirectoryInfo> directories = LxLanHelper.GetDirectoryInfos(filePath,
                                    FileCacheFolder);
                                foreach (var item in directories)
                                {
                                    //清除剩余文件
                                    try
                                    {
                                        System.IO.FileInfo[] files =
                                            item.GetFiles("*", SearchOption.AllDirectories);
                                        FileCacheList.AddRange(files);
                                    }
                                    catch (Exception ex1)
                                    {
                                        if (ex1 is OutOfMemoryException) break;
                                        if (ex1 is StackOverflowException) break;
                                        if (ex1 is OverflowException) break;
                                    }
                                }
                            }
                        }

                        //清理页面缓存
                        {
                            string filePath = ConfigControl.GetCefCachePath() + "ProductCache";
                            if (System.IO.Directory.Exists(filePath))
                            {
                                List<DirectoryInfo> directories = LxLanHelper.GetDirectoryInfos(filePath,
                                    CefPageCacheFolder);
                                foreach (var item in directories)
                                {
                                    //清除剩余文件
                                    try
                                    {
                                        System.IO.FileInfo[] files =
                                            item.GetFiles("*", SearchOption.AllDirectories);
                                        CefPageCacheList.AddRange(files);
                                    }
                                    catch (Exception ex1)
                                    {
                                        if (ex1 is OutOfMemoryException) break;
                                        if (ex1 is StackOverflowException) break;
                                        if (ex1 is OverflowException) break;
                                    }
                                }
                            }
                        }

                        foreach (var item in FileCacheList)
                        {
                            try { item.Delete(); } catch (IOException) { }
                        }
                        foreach (var item in CefPageCacheList)
                        {
                            try { item.Delete(); } catch (IOException) { }
                        }
                    }
                    this.ShowSimpleWarning(this.Language.ClearCacheDone);
                };
            }
        }

        private void ClearMailChatExtensionsCache()
        {
            if (btnClearFile.Acc().SafeDoInThisFuncDelay())
            {
                var win =
                    PopupWindow.ShowModalWindow(this, this.Language.ConfirmClearFile,
                        this.Language.ConfirmClearFile, true);
                win.ClickOK += (o, ev) =>
                {
                    var lockObject = new object();
                    lock (lockObject)
                    {
                        string FileCacheFolder =
                            LxLanHelper.DateTimeToString(
                                LxLanHelper.ConvertDateTimeInt(DateTime.Now.AddDays(-7)), "yyyyMMdd");
                        string CefPageCacheFolder =
                            LxLanHelper.DateTimeToString(
                                LxLanHelper.ConvertDateTimeInt(DateTime.Now.AddDays(-30)), "yyyyMMdd");

                        List<System.IO.FileInfo> FileCacheList = new List<System.IO.FileInfo>();
                        List<System.IO.FileInfo> CefPageCacheList = new List<System.IO.FileInfo>();

                        //清理文件缓存
                        {
                            string filePath = ConfigControl.GetUpdatePath() + "FileCache";
                            if (System.IO.Directory.Exists(filePath))
                            {
                                try { System.IO.Directory.Delete(filePath, true); } catch (IOException) { }
                                System.IO.Directory.CreateDirectory(filePath);
                                List<DirectoryInfo> directories = LxLanHelper.GetDirectoryInfos(filePath,
                                    FileCacheFolder);
                                
                                foreach (var item in directories)
                                {
                                    //清除剩余文件
                                    try
                                    {
                                        System.IO.FileInfo[] files =
                                            item.GetFiles("*", SearchOption.AllDirectories);
                                        FileCacheList.AddRange(files);
                                    }
                                    catch (Exception ex1)
                                    {
                                        if (ex1 is OutOfMemoryException) break;
                                        if (ex1 is StackOverflowException) break;
                                        if (ex1 is OverflowException) break;
                                    }
                                }
                            }

                        }
                        foreach (var item in FileCacheList)
                        {
                            try { item.Delete(); } catch (IOException) { }
                        }
                    }
                    this.ShowSimpleWarning(this.Language.ClearFileDone);
                };
            }
        }

        private void btnOpenMailChatPath_Click(object sender, RoutedEventArgs e)
        {
            if (btnOpenMailChatPath.Acc().SafeDoInThisFuncDelay())
            {
                Process.Start(Environment.CurrentDirectory);
            }
        }
        private void btnOpenMailChatSetupPath_Click(object sender, RoutedEventArgs e)
        {
            if (btnOpenMailChatSetupPath.Acc().SafeDoInThisFuncDelay())
            {
                Process.Start(Environment.CurrentDirectory);
            }
        }

        private void btnPrivacyPolicy_Click(object sender, RoutedEventArgs e)
        {
            if (btnPrivacyPolicy.Acc().SafeDoInThisFuncDelay())
            {
                var win =
                    PopupWindow.ShowModelessWindow(this, this.Language.ConfirmOpenLocalPrivacyPolicy,
                        this.Language.ConfirmOpenLocalPrivacyPolicy, true);
                win.ClickOK += (o, ev) =>
                {
                    
                    Process.Start(Environment.CurrentDirectory + @"/MC隐私政策.pdf");
                };
                
            }
        }

        private void cbScreenShotAccuracy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Block)
            {
                return;
            }
            
            int settingScreenShotAccuracy = cbScreenShotAccuracy.SelectedIndex;
            int accuracy = settingScreenShotAccuracy == 0 ? 0 : (settingScreenShotAccuracy == 1 ? 100 : 101);
            ConfigControl.SetScreenShotAccuracy(accuracy);
        }

        private void btnClearFile_Click(object sender, RoutedEventArgs e)
        {
            ClearMailChatExtensionsCache();
        }

        private void cbOfficeOpenType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Block)
            {
                return;
            }

            OfficeOpenType officeOpenType = (OfficeOpenType)((dynamic)cbOfficeOpenType.SelectedItem).Value;
            ConfigControl.SetOfficeOpenType(officeOpenType);
            string lanCode;
            switch (officeOpenType)
            {
                case OfficeOpenType.Default:
                    lanCode = "053.001";
                    break;
                case OfficeOpenType.OfficeSupport:
                    lanCode = "053.002";
                    break;
                case OfficeOpenType.OfficeCefSharp:
                    lanCode = "053.003";
                    break;
                default:
                    lanCode = "053";
                    break;
            }
            Feedback.StatisticsModularity(lanCode);
        }

        private void SetWebBrowserCef()
        {
        }
        private void SetWebBrowserIeVersion()
        {
        }

        private int GetOSBit()
        {
            if (IntPtr.Size == 4)
            {
                return 32;
            }
            return 64;
        }

        private void btnSwitchAccount_Click(object sender, RoutedEventArgs e)
        {
            if (btnSwitchAccount.Acc().SafeDoInThisFuncDelay())
            {
                var win = PopupWindow.ShowModalWindow(this, this.Language.ConfirmSwitchAccount, this.Language.ConfirmSwitchAccountTips, true);
                win.ClickCancel += (o, ev) =>
                {
                    
                };
                win.ClickOK += (o, ev) =>
                {
                    MainGUI.CurrentMainGUI.Loaded -= MainGUI.CurrentMainGUI.WindowMC_Loaded; //禁用窗体自动显示逻辑
                    MainGUI.CurrentMainGUI.Close();

                    MainWindow.CloseMain();
                    LoginWindow.ShowLogin();
                };
                
            }
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            if (btnExit.Acc().SafeDoInThisFuncDelay())
            {
                var win = PopupWindow.ShowModalWindow(this, this.Language.ConfirmExit, this.Language.ConfirmExitTips, true);
                win.ClickCancel += (o, ev) =>
                {
                    
                };
                win.ClickOK += (o, ev) =>
                {
                    // 提交关闭
                    MCMail mail = ((System.Windows.Application.Current.MainWindow ?? MainGUI.CurrentMainGUI) as MainWindow).m_currentMail;
                    if (mail != null)
                    {
                        mail.QuitConnect();
                    }

                    // 取消自动下载附件的任务
                    UMessageEvent.UserTokenSource.Cancel();
                    // 取消发送邮件\短消息的任务
                    UMailEvent.UserTokenSource.Cancel();
                    // 取消发送OA的任务
                    UOAEvent.UserTokenSource.Cancel();
                    // 取消获取邮件的任务
                    UGetMailEvent.UserTokenSource.Cancel();
                    // 取消获取消息的任务
                    UGetMessageEvent.UserTokenSource.Cancel();
                    // 取消获取OA的任务
                    UGetOAEvent.UserTokenSource.Cancel();
                    // 退出
                    (MainWindow.Instance.GetWindow() as MainWindow).DoExitApp();
                };
            }
        }
    }
}
