/*
 * Lists each web address from the settings as a button. Clicking one opens that address and closes
 * the window. Show(owner) sets the owner before showing, so the window centres on it.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace MailChat
{
    /// <summary>
    /// 选择要在浏览器中打开的网址（网址来自设置）
    /// </summary>
    public class SelectWebWindow : WindowMC
    {
        public SelectWebWindow()
        {
            Title = "选择网址";
            Width = 320;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            foreach (string address in ConfigControl.GetWebAddresses())
            {
                Button button = new Button { Content = address, Margin = new Thickness(0, 4, 0, 0) };
                button.Click += (s, e) =>
                {
                    // Process.Start passes the address to the shell, which opens it with the
                    // default handler for its scheme.
                    Process.Start(address);
                    Close();
                };
                panel.Children.Add(button);
            }
            Content = panel;
        }

        public void Show(Window owner)
        {
            Owner = owner;
            Show();
        }
    }
}
