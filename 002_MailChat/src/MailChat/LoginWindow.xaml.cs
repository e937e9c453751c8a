/*
 * Accepts any account with an '@' after its first character as the signed-in user. It then clears
 * the chat groups, closes every open chat window, opens the main window and closes itself. Closing
 * without a main window open ends the application.
 */
using System;
using System.Linq;
using System.Windows;
using MailChatControl;

namespace MailChat
{
    /// <summary>
    /// 登录窗口。没有登录服务：输入的账号就是登录的用户
    /// </summary>
    public partial class LoginWindow : WindowMC
    {
        public LoginWindow()
        {
            InitializeComponent();
        }

        public static void ShowLogin()
        {
            SettingsWindow.CloseSettings();
            new LoginWindow().Show();
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            string account = tbAccount.Text.Trim();
            // IndexOf returns -1 when there is no '@' and 0 when the text starts with it, so "a@b"
            // passes while "b" and "@b" fail.
            if (account.IndexOf('@') <= 0)
            {
                tbError.Text = "请输入邮箱地址";
                return;
            }
            MCUser.Current = new MCUser(account);
            // The new account starts with none of the previous account's chats.
            MCInstance.Current.ViewModel.Groups.Clear();
            // ToList copies the list first, because closing a window changes
            // Application.Current.Windows during the loop.
            foreach (ChatWindow chat in Application.Current.Windows.OfType<ChatWindow>().ToList())
            {
                chat.Close();
            }
            // The main window opens before this one closes, because OnClosed shuts the application
            // down when MainWindow.CurrentMainWindow is null.
            MainWindow.ShowMain();
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Closed without signing in: nothing else is left to run.
            if (MainWindow.CurrentMainWindow == null)
            {
                Application.Current.Shutdown();
            }
        }
    }
}
