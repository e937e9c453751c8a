/*
 * WPF application whose startup handler shows the login window; GetStringResource looks up an
 * application resource and casts it to string.
 */
using System.Windows;

namespace MailChat
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public static string GetStringResource(string key)
        {
            return (string)Current.FindResource(key);
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            LoginWindow.ShowLogin();
        }
    }
}
