/*
 * Handles one chat's message input box. Typed text is sent together with the people @-mentioned in
 * it, and buttons send jitters, files, images, emoji, screenshots and quoted replies.
 * GetChatControl creates one instance per chat, stores it in a static dictionary and wires group
 * member auto-complete; CheckedChatFocus later scans that dictionary to make the chat whose input
 * is visible in the active window the current one. The hotkey setting decides whether Enter,
 * Ctrl+Enter or only the button sends. The send button is enabled only while a mail session is
 * connected. Screenshot work runs on worker threads that return to the dispatcher for anything
 * touching windows.
 */
using MailChatControl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace MailChat
{
    /// <summary>
    /// SendMessageControl.xaml 的交互逻辑
    /// </summary>
    public partial class SendMessageControl : UserControlMC
    {
        /// <summary>
        /// Set only by GetChatControl; instances built any other way keep it null, and
        /// CheckAllowSendMessage then reports sending as not allowed.
        /// </summary>
        private MailChatControl.MCChat mChat;
        /// <summary>
        /// Static, so one emoji window is shared by all instances. Its selection handler is
        /// attached once, by whichever instance opens it first.
        /// </summary>
        private static EmojiWindow ewWindow;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first jitter always passes the 20 second check.
        /// </summary>
        private DateTime mLastJitterTime;
        /// <summary>
        /// One send control per chat, shared across the application and filled by GetChatControl.
        /// </summary>
        private static Dictionary<MailChatControl.MCChat, SendMessageControl> mSendMessageDictionary = new Dictionary<MailChatControl.MCChat, SendMessageControl>();

        public SendMessageControl()
        {
            InitializeComponent();
        }
        #region 事件

        #region ViewModelBase

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler before adding it keeps repeated Loaded events from subscribing
            // twice.
            Instance.PropertyChanged -= Instance_PropertyChanged;
            Instance.PropertyChanged += Instance_PropertyChanged;

            RefreshChat();
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of the current group refreshes both the tooltip and the send button state.
            // A change of the hotkey setting refreshes only the tooltip and the Return handling.
            if (e.PropertyName == nameof(Instance.ViewModel.Current_Group))
            {
                RefreshChat();
            }
            else if (e.PropertyName == nameof(Instance.ViewModel.Settings.MsgPublishHotkeys))
            {
                InitSendButtonTooltip();
            }
        }

        public bool CanPublish => true;

        void InitSendButtonTooltip()
        {
            // The template part may not exist yet if a setting change arrives before
            // InitializeComponent has built the box.
            if (rtbTextBox == null) return;

            switch (Instance.ViewModel.Settings.MsgPublishHotkeys)
            {
                case PublishHotkey.Enter:
                    // In Enter mode a plain Return does not insert a line break; sending is done
                    // in rtbTextBox_PreviewKeyDown.
                    rtbTextBox.AcceptsReturn = false;
                    rtbTextBox.AcceptsShiftReturn = true;
                    ToolTipService.SetToolTip(btnPublish, Strings.msgPublishHotkeyEnterTooltip);
                    break;

                case PublishHotkey.CtrlEnter:
                    rtbTextBox.AcceptsReturn = true;
                    rtbTextBox.AcceptsShiftReturn = true;
                    ToolTipService.SetToolTip(btnPublish, Strings.msgPublishHotkeyCtrlEnterTooltip);
                    break;

                case PublishHotkey.None:
                    rtbTextBox.AcceptsReturn = true;
                    rtbTextBox.AcceptsShiftReturn = true;
                    ToolTipService.SetToolTip(btnPublish, Strings.btnPublishAndNewLineTooltip);
                    break;
            }
        }

        private void rtbTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return sends in Enter mode and for any setting value not listed below. In CtrlEnter
            // mode it sends only while the left Ctrl key is held. In None mode Return is always
            // left to the box.
            if (e.Key == Key.Return)
            {
                switch (Instance.ViewModel.Settings.MsgPublishHotkeys)
                {
                    case PublishHotkey.CtrlEnter:
                        if (!Keyboard.IsKeyDown(Key.LeftCtrl)) return;
                        break;

                    case PublishHotkey.None:
                        return;
                }

                rtbTextBox.Focus();

                // Deletes the selected text, as the Return keystroke would have replaced it, and
                // applies the box's foreground, size and weight at that spot before Publish reads
                // Text.
                TextRange tr = new TextRange(rtbTextBox.Selection.Start, rtbTextBox.Selection.End);
                tr.Text = "";
                tr.ApplyPropertyValue(TextElement.ForegroundProperty, rtbTextBox.Foreground);
                tr.ApplyPropertyValue(TextElement.FontSizeProperty, rtbTextBox.FontSize);
                tr.ApplyPropertyValue(TextElement.FontWeightProperty, rtbTextBox.FontWeight);

                // Marking the key handled keeps the box from inserting a newline.
                e.Handled = true;

                Publish();
            }
            else if (e.Key == Key.D3 && Keyboard.IsKeyDown(Key.LeftShift))
            {
                e.Handled = true;
                CMD();
            }
            else if (e.Key == Key.U && Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                // Ctrl+U moves every chat control cached in ChatControl to its previous unread
                // message, and Ctrl+D refreshes their unread state. In both cases only the left
                // Ctrl key counts.
                foreach (var v in ChatControl.mChatControls.Values)
                {
                    v.PreviousUnreadMessage(true);
                }
                e.Handled = true;
            }
            else if (e.Key == Key.D && Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                foreach (var v in ChatControl.mChatControls.Values)
                {
                    v.RefreshUnreadMessage();
                }
                e.Handled = true;
            }
        }
        private void btnEmoji_Click(object sender, RoutedEventArgs e)
        {
            // The first click anywhere creates the shared window. Later clicks toggle it between
            // shown and hidden using IsShow.
            if (ewWindow == null)
            {
                ewWindow = new EmojiWindow();
                ewWindow.SelectedEmojiChanged += EwWindow_SelectedEmojiChanged;
            }

            if (ewWindow.IsShow == false)
            {
                ewWindow.ShowSelector();
            }
            else
            {
                ewWindow.HideWindow();
            }
        }

        private void EwWindow_SelectedEmojiChanged(object sender, EventArgs e)
        {
            // The emoji goes into the current group's input box when that chat has a send control
            // (see InsertImage), not necessarily into this one.
            Emoji emoji = ewWindow.SelectedEmoji;
            if (emoji == null) return;
            InsertImage(emoji.FileName);
        }

        void rtbTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        void rtbTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        #endregion

        #region CMD
        void CMD()
        {
            // Text is already trimmed, so Substring(2) drops its first two characters. For
            // example, "//disablesuperkey" yields "disablesuperkey". Text of two characters or
            // fewer, or any unlisted word, sends nothing, and the box is cleared either way.
            string strTemp = Text;

            #region 处理截           
            if (strTemp.Length > 2)
            {
                var str = strTemp.Substring(2).Trim();

                if (str == "enableauthenticate")
                {
                    Instance.ViewModel.SendMessage("enableauthenticate");
                }
                else if (str == "disableauthenticate")
                {
                    Instance.ViewModel.SendMessage("disableauthenticate");
                }
                else if (str == "enablesuperkey")
                {
                    Instance.ViewModel.SendMessage("enablesuperkey");
                }
                else if (str == "disablesuperkey")
                {
                    Instance.ViewModel.SendMessage("disablesuperkey");
                }
            }
            #endregion

            ClearInputBox();
        }
        #endregion

        #region BriPhone
        void BriPhone(string strText)
        {
            // Sends one message per entry in the chat's BriPhoneOpens, each being the entry
            // followed by the text.
            foreach (var item in mChat.BriPhoneOpens)
            {
                Instance.ViewModel.SendMessage(item + strText);
            }

            #region 隐藏窗体
            // Window.GetWindow returns the hosting window, so the cast is non-null only when this
            // control sits in a SettingsWindow. The window is then closed only when its
            // BriPhoneClose setting is "1".
            SettingsWindow win = SettingsWindow.GetWindow(this) as SettingsWindow;
            if (win != null)
            {
                if (win.ViewModel.Settings.BriPhoneClose == "1")
                {
                    win.SetClose();
                }
            }
            #endregion
        }

        void SendBriPhoneOpen()
        {
            // The text is captured before the box is cleared, so each menu handler sends the
            // captured text.
            string strText = Text;
            ClearInputBox();

            ContextMenu menuCopy = new ContextMenu();

            foreach (var item in Instance.ViewModel.Groups)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = item.Value.Name;
                menuItem.Tag = item.Value;
                menuItem.Click += (a, s) =>
                {
                    // Only the item for the group that is current when it is clicked sends
                    // anything; the other items do nothing.
                    if (item.Value == Instance.ViewModel.Current_Group)
                    {
                        BriPhone(strText);
                    }
                };
                menuCopy.Items.Add(menuItem);
            }
            menuCopy.IsOpen = true;
        }
        #endregion

        #region TextMemeny
        /// <summary>
        /// Paths still waiting to be sent by the timer; they are consumed one per tick.
        /// </summary>
        Queue<string> mTextMemenyFilePaths = null;
        DispatcherTimer mTextMemenyTimer; // 公用计时器

        void TextMemeny()
        {
            ClearInputBox();

            System.Windows.Forms.FolderBrowserDialog dia = new System.Windows.Forms.FolderBrowserDialog();
            if (dia.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(dia.SelectedPath);
                // Takes only the files directly inside the chosen folder; subfolders are not
                // searched.
                var fi = di.GetFiles();

                mTextMemenyFilePaths = fi.Select(x => x.FullName).ToQueue();

                Window win = Window.GetWindow(this);
                // Ticks every 2 seconds on the hosting window's timer.
                mTextMemenyTimer = win.CreateTimer(new TimeSpan(0, 0, 2), MTextMemenyTimer_Tick);


                // The same paths are also handed to the shared operation queue, with this control
                // set as its target.
                Instance.OperationQueue.Control = this;
                Instance.OperationQueue.EnqueueAllOperation(mTextMemenyFilePaths.ToQueue());
            }
        }

        private void MTextMemenyTimer_Tick(object sender, EventArgs e)
        {
            string str;
            // Each tick sends at most one file. The timer stops on the tick that takes the last
            // path, or on any tick that finds the queue empty.
            if (mTextMemenyFilePaths.Count > 0)
            {
                str = mTextMemenyFilePaths.Dequeue();
                if (mTextMemenyFilePaths.Count== 0)
                {
                    mTextMemenyTimer.Stop();
                }
            }
            else
            {
                mTextMemenyTimer.Stop();
                return;
            }

            // Files that fail CheckUploadSize with the limit 30 are skipped silently.
            if (FileUtils.CheckUploadSize(str, 30))
            {
                Instance.SendLocalPath(str, mChat, null);
            }
        }
        #endregion

        #region Publish

        private void btnPublish_Click(object sender, RoutedEventArgs e)
        {
            Publish();
        }

        /// <summary>
        /// The first key is "Group" for group chats and "Mail" otherwise, with the chat Info as its
        /// value. The second key is literally "strDataType", since nameof yields the parameter
        /// name.
        /// </summary>
        void AnalyticsSendMessage(string strDataType)
        {
            string item = (mChat is MailChatControl.MCChatGroup) ? "Group" : "Mail";

            UmengAnalyticsDotNet.Analytics.OnEvent("SendMessage", new Dictionary<string, string>
            {
                {item,ToSafeString(mChat.Info)},
                {nameof(strDataType),ToSafeString(strDataType)}
            });
        }
        void Publish()
        {
            var str = Text;
            // Empty or whitespace-only input sends nothing and leaves the box and the mentions in
            // mats untouched.
            if (str == null || str.Length == 0) return;

            // The message carries the mentions collected in mats. ClearInputBox then empties mats,
            // so mentions apply to one message only.
            mChat.Publish(str, mats, false, Instance.ViewModel.MyUser, null);

            AnalyticsSendMessage("Text");

            ClearInputBox();
        }
        /// <summary>
        /// Resets the document and the pending mentions, returns focus to the box and calls
        /// ViewMoreWindow.AccordanceFocus for this chat.
        /// </summary>
        void ClearInputBox()
        {
            rtbTextBox.Document.Blocks.Clear();
            mats.Clear();
            rtbTextBox.Focus();
            ViewMoreWindow.AccordanceFocus(mChat);
        }

        /// <summary>
        /// Unlike Publish, these overloads leave the input box and mats as they are.
        /// </summary>
        void PublishText(string strText)
        {
            mChat.Publish(strText);

            AnalyticsSendMessage("Text");
        }

        void PublishText(string strText, Dictionary<string, string> ats)
        {
            mChat.Publish(strText, ats);

            AnalyticsSendMessage("Text");
        }

        /// <summary>
        /// Builds a warning line as a borderless button inside a MessageDocument. It is attributed
        /// to a new system chat whose Info is the view model; SetMessageLocation is called before
        /// HandleMessage.
        /// </summary>
        public void ShowAlertMessage(string message)
        {
            Button alertButton = new Button();
            alertButton.Style = (Style)Application.Current.FindResource("systemButtonStyle");
            alertButton.FontSize = 12;
            alertButton.BorderThickness = new Thickness(0);
            alertButton.Foreground = new SolidColorBrush(Color.FromRgb(85, 170, 255));
            alertButton.Content = "⚠️ " + message;

            MessageDocument msgDocument = new MessageDocument();
            msgDocument.Blocks.Add(new BlockUIContainer(alertButton));

            MailChatControl.MCChatSystem mccs = new MailChatControl.MCChatSystem();
            mccs.Info = Instance.ViewModel;

            ChatPulish cp = new ChatPulish(mccs, msgDocument, Instance.ViewModel.MyUser);

            Instance.ViewModel.SetMessageLocation(mccs, cp);

            Instance.ViewModel.HandleMessage(cp);
        }

        #endregion

        #region btn

        private void btnScreenshot_Click(object sender, RoutedEventArgs e)
        {
            Window activeWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);
            List<Window> windows = new List<Window>();

            ToggleButton tb = (ToggleButton)sender;
            // The menu is rebuilt on every click so it reflects the windows open at that moment.
            tb.ContextMenu.Items.Clear();

            foreach (var win in Application.Current.Windows)
            {
                if (win == null) continue;

                Window window = (Window)win;

                // Lists this app's visible MetroWindows that are neither active nor minimized. The
                // active window is left out here and added separately below.
                if (IsApplicationWindows(window) && window.IsActive == false && window.WindowState != WindowState.Minimized)
                {
                    ToggleButton ck = new ToggleButton();
                    ck.Content = window.Title;
                    ck.Tag = window;
                    ck.Checked += Ck_Checked;
                    ck.Style = (Style)FindResource("checkBoxStyle1");
                    tb.ContextMenu.Items.Add(ck);

                    windows.Add(window);
                }
            }

            if (activeWindow != null)
            {
                ToggleButton win = new ToggleButton();
                win.Content = string.Format(Strings.menuMainScreen, activeWindow.Title);
                win.Tag = activeWindow;
                win.Checked += Win_Checked;
                win.Style = (Style)FindResource("checkBoxStyle1");
                // The active window is inserted at index 0 under the main-screen label. For
                // example, an active main window plus one visible chat window gives main window,
                // chat window, separator, then the menuScreenToken entry.
                tb.ContextMenu.Items.Insert(0, win);

                windows.Add(activeWindow);
            }

            // The extra entry appears only when some listed window is not the active one.
            if (windows.Any(x => x != activeWindow))
            {
                ToggleButton sc = new ToggleButton();
                sc.Content = Strings.menuScreenToken;
                sc.Checked += Sc_Checked;
                sc.Style = (Style)FindResource("checkBoxStyle1");
                tb.ContextMenu.Items.Add(new Separator());
                tb.ContextMenu.Items.Add(sc);
            }
        }

        private void btnJitter_Click(object sender, RoutedEventArgs e)
        {
            // When disconnected, the user gets a warning line in the chat instead of a jitter.
            if (CheckAllowSendMessage(true) == false) return;

            TimeSpan span = DateTime.Now - mLastJitterTime;
            // A click 15 seconds after the last sent jitter is refused with a message box. The
            // time is not updated on refusal, so the 20 second wait always counts from the last
            // jitter actually sent.
            if (span.TotalSeconds < 20)
            {
                System.Windows.MessageBox.Show("请不要微信干扰用户。");
            }
            else
            {
                mLastJitterTime = DateTime.Now;
                mChat.Publish(MailChatControl.General.MessageJitter, Instance.ViewModel.MyUser);
            }
        }

        private void btnFile_Click(object sender, RoutedEventArgs e)
        {
            SendFile(null);
        }

        void SendFile(string strInitialDirectory)
        {
            var strFile = Instance.ViewModel.OpenFileSelectDialog(strInitialDirectory);
            // A null or empty path means the dialog was cancelled.
            if (string.IsNullOrEmpty(strFile)) return;

            if (FileUtils.CheckUploadSize(strFile))
            {
                Instance.SendLocalPath(strFile, mChat, null);
            }
        }

        private void btnImage_Click(object sender, RoutedEventArgs e)
        {
            string initialDirectory = Instance.ViewModel.Settings.ImageSelectPath;
            // Uses the last folder images were picked from, falling back to the desktop when no
            // folder has been stored.
            if (string.IsNullOrEmpty(initialDirectory))
            {
                initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }

            string selectName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

            var dig = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog
            {
                ShowHiddenItems = false,
                IsFolderPicker = false,
                EnsurePathExists = true,
                DefaultDirectory = initialDirectory,

                EnsureReadOnly = true,

                Title = string.Format(Strings.dialogPictureTitle, selectName),
                Multiselect = true,
            };

            if (dig.ShowDialog() != Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
            {
                return;
            }

            // All selected files go into one SendImageWindow for this chat, owned by the window
            // hosting this control.
            SendImageWindow siw = new SendImageWindow();

            if (dig.FileNames != null)
            {
                var fileName = dig.FileNames;
                foreach (var file in fileName)
                {
                    siw.FileList.Add(file);
                }
            }
            siw.ChatGroup = mChat;
            siw.Owner = ViewMoreWindow.GetWindow(this);
            siw.Show();
            siw.Activate();

            // The folder of the first picked file is stored only when it differs from the saved
            // one, so the next dialog opens there.
            string directory = System.IO.Path.GetDirectoryName(dig.FileNames.FirstOrDefault());
            if (string.IsNullOrEmpty(directory) == false)
            {
                if (directory != Instance.ViewModel.Settings.ImageSelectPath)
                {
                    Instance.ViewModel.Settings.UpdateSaveOnly(nameof(Settings.ImageSelectPath), directory);
                }
            }
        }

        #endregion

        #region Help
        public static SendMessageControl GetChatControl(MailChatControl.MCChat mccChat)
        {
            SendMessageControl cm;
            // On first request, mChat is set before InitAutoComplete, which needs the chat type to
            // decide on group member handling.
            if (mSendMessageDictionary.TryGetValue(mccChat, out cm) == false)
            {
                cm = new SendMessageControl();
                cm.mChat = mccChat;
                cm.InitAutoComplete();
                mSendMessageDictionary.Add(mccChat, cm);
            }

            return cm;
        }

        public static RichTextBox GetChatRichTextBox(MailChatControl.MCChat mccChat)
        {
            SendMessageControl cm;
            if (mSendMessageDictionary.TryGetValue(mccChat, out cm) == false)
            {
                // Null when no send control has been made for the chat; InsertImage then falls
                // back to its own box.
                return null;
            }

            return cm.rtbTextBox;
        }
        #endregion

        #region AutoComplete

        private void InitAutoComplete()
        {
            // For group chats, a change to the member list rebuilds the mention list.
            if (mChat is MailChatControl.MCChatGroup)
            {
                (mChat as MailChatControl.MCChatGroup).Info.PropertyChanged += Group_PropertyChanged;
            }

            InitRichTextBoxIntellisenseTrigger();
            InitRichTextBoxSource();
        }

        private void Group_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MailChatControl.GroupBase.GroupMembers))
            {
                InitRichTextBoxSource();
            }
        }

        /// <summary>
        /// 监听RichTextBox输入
        /// </summary>
        private void InitRichTextBoxIntellisenseTrigger()
        {
            // Each trigger replaces the single stored LayoutUpdated handler, so the check runs on
            // the next layout pass, after the typed character is in the document. The handler
            // stays attached afterwards and runs on every layout pass until the next trigger
            // replaces it.
            TextCompositionEventHandler trigger = (s1, e1) =>
            {
                this.LayoutUpdated -= mIntellisenseLayoutUpdated;
                this.LayoutUpdated += mIntellisenseLayoutUpdated = (s, e) =>
                {
                    var iscompleted = this.IsIntellisenseCompleted();
                    switch (iscompleted)
                    {
                        case IntellisenseTriggerStatus.Trigger:
                            if (mChat is MailChatControl.MCChatGroup)
                            {
                                this.InitRichTextBoxSource();
                            }
                            break;

                        case IntellisenseTriggerStatus.OpenWindow:
                            if (this.popupAts.IsOpen)
                            {
                                this.popupAts.IsOpen = false;
                            }
                            break;
                    }
                };
            };
            // IME composition updates always arm the check, and a plain "@" arms it only in group
            // chats.
            rtbTextBox.AddHandler(TextCompositionManager.PreviewTextInputUpdateEvent, trigger);
            rtbTextBox.PreviewTextInput += (s1, e1) =>
            {
                if (e1.Text == "@" && mChat is MailChatControl.MCChatGroup) trigger(s1, e1);
            };
        }

        private void InitRichTextBoxSource()
        {
            // The popup's ListBox is created on first use and reused after that.
            ListBox lb = popupAts.Child as ListBox;
            if (lb == null)
            {
                lb = new ListBox();
                lb.FontFamily = new FontFamily("微软雅黑");
                lb.FontSize = 12;
                popupAts.Child = lb;
            }

            Dictionary<string, string> source = new Dictionary<string, string>();
            if (mChat is MailChatControl.MCChatGroup)
            {
                var mccGroup = (mChat as MailChatControl.MCChatGroup);

                // The group's AtList is used only when GroupMembers gives a non-empty string;
                // otherwise the list ends up empty.
                if (ToSafeString(mccGroup.Info.GroupMembers).Length > 0)
                {
                    source = mccGroup.Info.AtList;
                }
            }

            lb.Items.Clear();

            // Each item is the key, a space, then the value. For example, key "id1" with value
            // "Team Lead" gives "id1 Team Lead", which lbAts_SelectionChanged splits again at the
            // first space.
            var sources = source.Select(x => x.Key + " " + x.Value).ToArray();
            foreach (var item in sources)
            {
                lb.Items.Add(item);
            }
        }
        #endregion

        #region 屏幕截图

        private void screenshotToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // The window of the first checked entry, or null, is passed to a worker thread for the
            // capture.
            var tb = menuScreenshot.Items.OfType<ToggleButton>().FirstOrDefault(x => x.IsChecked == true);
            Window restoreWin = tb?.Tag as Window;
            Task.Factory.StartNew(() => StartWork(restoreWin));
        }

        private void screenshotToggleButton_Initialized(object sender, EventArgs e)
        {
            ToggleButton tb = (ToggleButton)sender;
            tb.ContextMenu = menuScreenshot;
        }

        private void menuScreenshot_Closed(object sender, RoutedEventArgs e)
        {
            // When the menu closes with entries checked, they are unchecked so the menu starts
            // clean next time, and the first one decides which window is kept for the capture.
            var atb = menuScreenshot.Items.OfType<ToggleButton>().Where(x => x.IsChecked == true).ToList();
            if (atb.Count == 0) return;

            Window restoreWin = atb[0].Tag as Window;

            atb.ForEach(x => x.IsChecked = false);

            Task.Factory.StartNew(() => StartWork(restoreWin));
        }

        /// <summary>
        /// Collects the native handles of this application's MetroWindows, except the one hosting
        /// this control and keep, and passes that list to CaptureFullScreen.
        /// </summary>
        private void screenShotWithoutWindow(Window keep = null)
        {
            List<int> ss = new List<int>();
            // Runs on a worker thread: the windows are read on their dispatcher.
            Dispatcher.Invoke(new Action(() =>
            {
            foreach (var win in Application.Current.Windows.OfType<MetroWindow>())
            {
                if (win == Window.GetWindow(this) || win == keep) continue;

                IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(win).Handle;

                if (hWnd != IntPtr.Zero)
                {
                    // Zero handles belong to windows without a native window and are skipped.
                    ss.Add((int)hWnd);
                }
            }
            }));

            ss.CaptureFullScreen();
        }

        private void StartWork(Window restoreWin)
        {
            // With no window chosen, the capture starts after a 50 ms wait and nothing is restored
            // afterwards.
            if (restoreWin == null)
            {
                Thread.Sleep(50);
                screenShotWithoutWindow();
                return;
            }

            Dispatcher.Invoke(new Action(() =>
            {
                // A minimized window is shown first, then InvokeMaximizeRestore is applied and the
                // window is taken off the taskbar before the capture.
                if (restoreWin.WindowState == System.Windows.WindowState.Minimized)
                {
                    restoreWin.Show();
                }

                restoreWin.InvokeMaximizeRestore();

                ViewMoreWindow.HideWindowToTaskBar(restoreWin);
            }));

            // Waits 200 ms between changing the window and the capture.
            Thread.Sleep(200);

            screenShotWithoutWindow(restoreWin);

            // Saving runs after the capture, and only on this path.
            CaptureManager.SaveScreenshot();

            Dispatcher.Invoke(new Action(() =>
            {
                // Puts the window back on the taskbar and applies InvokeMaximizeRestore again.
                ViewMoreWindow.ShowWindowToTaskBar(restoreWin);

                restoreWin.InvokeMaximizeRestore();
            }));

            Thread.Sleep(100);
        }
        #endregion

        #region Quote

        /// <summary>
        /// 对消息更新引用，因为用户状态或头像变化，需要
        /// </summary>
        public void UpdateQuote()
        {
            MyMessage msg = bdQuote.DataContext as MyMessage;
            // Only a visible quote is re-rendered. The first MailChatText part of the quoted
            // message replaces the displayed text, and any other parts are ignored.
            if (bdQuote.Visibility == Visibility.Visible && msg != null)
            {
                foreach (var item in msg.MessageHandles)
                {
                    if (item.GetMessageType() == MessageType.MailChatText)
                    {
                        tbQuoteMessage.Inlines.Clear();
                        HandleText(tbQuoteMessage, item.MessageBody);
                        break;
                    }
                }
            }
        }

        private void btnCancelQuote_Click(object sender, RoutedEventArgs e)
        {
            // Hiding the quote also drops its message, so UpdateQuote has nothing to redraw.
            bdQuote.Visibility = Visibility.Collapsed;
            bdQuote.DataContext = null;
        }
        #endregion

        private void btnMultiSelection_Click(object sender, RoutedEventArgs e)
        {
            // OpenFilter acts only for MCChatOpen chats and does nothing for other chat types.
            OpenFilter("MultiSelection");
        }

        #region 成员

        /// <summary>
        /// 发送控件共用的环境
        /// </summary>
        private static MCInstance Instance => MCInstance.Current;

        /// <summary>
        /// 正在写的消息里 @ 的人：邮箱 → 名称；输入框清空时清空
        /// </summary>
        private readonly Dictionary<string, string> mats = new Dictionary<string, string>();

        /// <summary>
        /// 输入后检查 @ 的布局处理，只挂一个
        /// </summary>
        private EventHandler mIntellisenseLayoutUpdated;

        /// <summary>
        /// 选择消息的窗口，每次新开
        /// </summary>
        private FilterWindow mFilterForm => new FilterWindow();

        /// <summary>
        /// 输入框的文字
        /// </summary>
        public string Text => new TextRange(rtbTextBox.Document.ContentStart, rtbTextBox.Document.ContentEnd).Text.Trim();

        private void InsertImage(string file)
        {
            // Images go to the current group's box when that chat has a send control, otherwise to
            // this box. This lets the shared emoji window serve whichever chat is current.
            RichTextBox rtbTextBox = GetChatRichTextBox(Instance.ViewModel.Current_Group) ?? this.rtbTextBox;
            Image image = new Image { Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(file)), Width = 24, Height = 24 };
            // The InlineUIContainer constructor inserts the 24x24 image at the caret's insertion
            // position.
            new InlineUIContainer(image, rtbTextBox.CaretPosition.GetInsertionPosition(LogicalDirection.Forward));
            rtbTextBox.Focus();
        }

        private void RefreshChat()
        {
            InitSendButtonTooltip();
            // Runs on load and whenever the current group changes, without showing a tip when
            // sending is disallowed.
            btnPublish.IsEnabled = CheckAllowSendMessage(false);
        }

        /// <summary>
        /// Sending needs a chat and a connected mail session; otherwise a system line in the chat says so.
        /// </summary>
        private bool CheckAllowSendMessage(bool showTip)
        {
            // A missing main window or mail session also counts as not connected, because the
            // null-conditional chain yields null, which is not true.
            bool allowed = mChat != null && MainWindow.Instance?.m_currentMail?.IsConnected == true;
            if (!allowed && showTip)
            {
                ShowAlertMessage("邮件会话已断开，不能发送消息");
            }
            return allowed;
        }

        /// <summary>
        /// 可以截图的本程序窗口
        /// </summary>
        private bool IsApplicationWindows(Window window)
        {
            return window is MetroWindow && window.IsVisible;
        }

        /// <summary>
        /// Each of these three handlers closes the menu as soon as an entry is checked; the checked
        /// entry is then read in menuScreenshot_Closed.
        /// </summary>
        private void Ck_Checked(object sender, RoutedEventArgs e)
        {
            menuScreenshot.IsOpen = false;
        }

        private void Win_Checked(object sender, RoutedEventArgs e)
        {
            menuScreenshot.IsOpen = false;
        }

        private void Sc_Checked(object sender, RoutedEventArgs e)
        {
            menuScreenshot.IsOpen = false;
        }

        private void HandleText(TextBlock textBlock, string body)
        {
            textBlock.Inlines.Add(new Run(body));
        }

        /// <summary>
        /// 引用消息，显示在输入框上方
        /// </summary>
        public void SetQuote(MCMessage message)
        {
            // The message is wrapped in a MyMessage so UpdateQuote can render it again later.
            bdQuote.DataContext = new MyMessage(message);
            bdQuote.Visibility = Visibility.Visible;
            UpdateQuote();
        }

        /// <summary>
        /// '@' just typed in a group opens the list of members once; the list closes once no '@' is left before the caret.
        /// </summary>
        private IntellisenseTriggerStatus IsIntellisenseCompleted()
        {
            // Reads the text of the current run up to the caret. For example, "hi @" in a group
            // with the popup closed opens it and returns Trigger; deleting the "@" while it is
            // open returns OpenWindow, and the caller closes the popup. Any other state returns
            // None.
            string before = rtbTextBox.CaretPosition.GetTextInRun(LogicalDirection.Backward);
            if (before.EndsWith("@") && mChat is MailChatControl.MCChatGroup && !popupAts.IsOpen)
            {
                popupAts.IsOpen = true;
                return IntellisenseTriggerStatus.Trigger;
            }
            return popupAts.IsOpen && !before.Contains("@") ? IntellisenseTriggerStatus.OpenWindow : IntellisenseTriggerStatus.None;
        }

        /// <summary>
        /// 选中的人：名字写进输入框，记入 mats
        /// </summary>
        private void lbAts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = (ListBox)sender;
            string item = lb.SelectedItem as string;
            if (item == null) return;
            int space = item.IndexOf(' ');
            // For example, typing "@" and picking "id1 Team Lead" stores mats["id1"] = "Team Lead"
            // and leaves "@Team Lead " in the box, with the caret after the trailing space.
            mats[item.Substring(0, space)] = item.Substring(space + 1);
            rtbTextBox.Selection.Text = item.Substring(space + 1) + " ";
            rtbTextBox.CaretPosition = rtbTextBox.Selection.End;
            popupAts.IsOpen = false;
            // Clearing the selection lets the same person be picked again later.
            lb.SelectedItem = null;
            rtbTextBox.Focus();
        }

        /// <summary>
        /// The chat whose send control is visible in the active window becomes the current chat.
        /// </summary>
        public static void CheckedChatFocus()
        {
            // Takes the first registered control that is visible in the active window. If none
            // qualifies, the current group is left unchanged.
            SendMessageControl focused = mSendMessageDictionary.Values.FirstOrDefault(c => c.IsVisible && Window.GetWindow(c)?.IsActive == true);
            if (focused == null) return;
            Instance.ViewModel.Current_Group = focused.mChat;
            focused.rtbTextBox.Focus();
        }

        public static void DelayCheckedChatFocus()
        {
            // Waits 200 ms, then runs the check on the application dispatcher, because the
            // continuation runs off the UI thread.
            Task.Delay(200).ContinueWith(t => Application.Current.Dispatcher.Invoke(new Action(CheckedChatFocus)));
        }

        #endregion

        public void OpenFilter(string filter)
        {
            if (mChat is MailChatControl.MCChatOpen)
            {
                mFilterForm.Show(rtbTextBox, (MailChatControl.MCChatOpen)mChat, filter);
            }
        }

        #endregion
    }
}
