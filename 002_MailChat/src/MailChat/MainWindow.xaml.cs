/*
 * Runs the main window. ShowMain creates it, stores it in a static field read through Instance and
 * CurrentMainWindow, and shows it. Closing clears that field and ends the program unless another
 * main window or the login window has taken over. While open, the window registers a global hot
 * key that brings it back and reports state changes to IRealityWindowState listeners. It also
 * flashes its taskbar entry on request and opens chats from typed addresses, reusing an open chat
 * that has the same joined name.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using MailChatControl;

namespace MailChat
{
    /// <summary>
    /// 主窗口
    /// </summary>
    public partial class MainWindow : WindowMC, IRealityWindowState
    {
        /// <summary>
        /// Only ShowMain sets this field, and OnClosed clears it only while it still points at the
        /// closing window.
        /// </summary>
        private static MainWindow mCurrentMainWindow;

        /// <summary>
        /// 当前账号的邮件会话
        /// </summary>
        public MCMail m_currentMail;

        public MainWindow()
        {
            InitializeComponent();
            // MCUser.Current must already hold the signed-in user, because its Mail becomes the
            // session account.
            m_currentMail = new MCMail(MCUser.Current.Mail);
        }

        #region 当前主窗口

        public static Window CurrentMainWindow
        {
            get { return mCurrentMainWindow; }
        }

        public static MainWindow Instance
        {
            get { return mCurrentMainWindow; }
        }

        public Window GetWindow()
        {
            return this;
        }

        public static void ShowMain()
        {
            Language.Current = ConfigControl.GetLanguageSelect();
            mCurrentMainWindow = new MainWindow();
            Application.Current.MainWindow = mCurrentMainWindow;
            mCurrentMainWindow.Show();
        }

        public static void CloseMain()
        {
            if (mCurrentMainWindow != null)
            {
                mCurrentMainWindow.Close();
            }
        }

        public void DoExitApp()
        {
            Application.Current.Shutdown();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Releases the global hot key that OnSourceInitialized registered under the same id.
            UnregisterHotKey(new WindowInteropHelper(this).Handle, ShowMainHotKeyId);
            // ShowMain may already have stored a newer window here, so the field is cleared only
            // while it is still this window.
            if (mCurrentMainWindow == this)
            {
                mCurrentMainWindow = null;
            }
            // Restarting or switching account opens a new main window or the login window right
            // after this one closes; otherwise the program ends with it.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // BeginInvoke defers this check until the current close work has finished. A
                // replacement main or login window opened right after the close is then already
                // visible in the field or in the window list.
                if (mCurrentMainWindow == null && !Application.Current.Windows.OfType<LoginWindow>().Any())
                {
                    Application.Current.Shutdown();
                }
            }));
        }

        #endregion

        #region IRealityWindowState

        public event EventHandler RealityWindowStateChanged;

        public WindowState RealityWindowState
        {
            get { return WindowState; }
        }

        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
            // The event is raised after the base handling, so listeners reading RealityWindowState
            // see the new state.
            RealityWindowStateChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        public void WindowMC_Loaded(object sender, RoutedEventArgs e)
        {
            tbAccount.Text = m_currentMail.Account;
        }

        [DllImport("user32.dll")]
        private static extern bool FlashWindow(IntPtr hWnd, bool invert);

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// This id is shared by RegisterHotKey, UnregisterHotKey and the WM_HOTKEY check in the
        /// hook; all three must agree.
        /// </summary>
        private const int ShowMainHotKeyId = 1;

        /// <summary>
        /// Ctrl+Alt+Q (sent by the settings' 显示主窗口) shows, restores and activates the main window while it is open.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource source = (HwndSource)PresentationSource.FromVisual(this);
            source.AddHook((IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) =>
            {
                // wParam carries the id of the hot key that fired; every other message passes
                // through unhandled.
                if (msg == 0x0312 && wParam.ToInt32() == ShowMainHotKeyId) // WM_HOTKEY
                {
                    ActivateWindow();
                    handled = true;
                }
                return IntPtr.Zero;
            });
            // RegisterHotKey returns false when the combination is already taken, and the window
            // then never receives WM_HOTKEY for it.
            RegisterHotKey(source.Handle, ShowMainHotKeyId, 0x0001 | 0x0002, 0x51); // MOD_ALT | MOD_CONTROL, Q
        }

        /// <summary>
        /// Flashes the taskbar entry when the icon-flashing setting is on and the window is not active.
        /// </summary>
        public void WindowsTaskbarUIChange()
        {
            if (!IsActive && ConfigControl.GetIconFlashingRemind())
            {
                // With invert true, FlashWindow toggles the caption and taskbar button once per
                // call.
                FlashWindow(new WindowInteropHelper(this).Handle, true);
            }
        }

        /// <summary>
        /// One address opens a one-to-one chat, several (separated by ;) a group chat of them.
        /// </summary>
        private void btnOpenChat_Click(object sender, RoutedEventArgs e)
        {
            // Example: "x; y ; ;z" splits to "x", " y ", " ", "z". Trimming and the length filter
            // leave x, y and z.
            string[] addresses = tbChatAddress.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).Where(a => a.Length > 0).ToArray();
            if (addresses.Length == 0)
            {
                return;
            }
            // The joined name is the dictionary key, so the same addresses in the same order reuse
            // the open chat, while another order opens a new one. Example: "x, y, z".
            string name = string.Join(", ", addresses);
            if (!MCInstance.Current.ViewModel.Groups.TryGetValue(name, out MCChat chat))
            {
                // A single address makes an MCChatOpen. Several addresses make an MCChatGroup
                // whose members are joined again with ';' and no spaces.
                chat = addresses.Length == 1 ? new MCChatOpen(addresses[0]) : (MCChat)new MCChatGroup(new GroupBase { Name = name, GroupMembers = string.Join(";", addresses) });
                MCInstance.Current.ViewModel.Groups[name] = chat;
            }
            chatTabs.SetChat(chat);
        }

        private void btnPopupChat_Click(object sender, RoutedEventArgs e)
        {
            // The chat is read from the selected tab's message control. Nothing happens when no
            // tab is selected or when the tab holds another kind of content.
            MCChat chat = ((chatTabs.tbcMessage.SelectedItem as TabItem)?.Content as ChatMessageControl)?.Chat;
            if (chat != null)
            {
                chatTabs.SwitchPopup(chat);
            }
        }

        private void btnSettings_Click(object sender, RoutedEventArgs e)
        {
            SettingsWindow.ShowSettings();
        }

        private void btnClearData_Click(object sender, RoutedEventArgs e)
        {
            new ClearFileWindow { Owner = this }.ShowDialog();
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the button state is checked
            // first.
            if (e.ButtonState == MouseButtonState.Pressed)
                this.DragMove();
        }
    }
}
