/*
 * Opens a small window, centred on screen, that reports the main window's mail session state as a
 * single line of text.
 */
using System.Windows;
using System.Windows.Controls;

namespace MailChat
{
    /// <summary>
    /// 邮件沙箱：显示登录账号的邮件会话
    /// </summary>
    public class MailSandBox
    {
        public static MailSandBox Instance { get; } = new MailSandBox();

        public void OpenWindow()
        {
            MCMail mail = MainWindow.Instance?.m_currentMail;
            // Example: a session for account X that has quit shows "X：已断开". With no main window or
            // no session it shows "未登录".
            string text = mail == null ? "未登录" : mail.Account + (mail.IsConnected ? "：已连接" : "：已断开");
            new WindowMC
            {
                Title = "邮件沙箱",
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Content = new TextBlock { Text = text, Margin = new Thickness(20) }
            }.Show();
        }
    }
}
