/*
 * Builds a tool window with one button per .png file in the Emoji folder under the program
 * directory. A click stores that Emoji, raises SelectedEmojiChanged and hides the window. Closing
 * is cancelled and turned into a hide, so the same instance can be shown again, and IsShow follows
 * each show and hide.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MailChat
{
    /// <summary>
    /// 选择表情（程序目录 Emoji 下的图片）；关闭时只是隐藏，以便再次显示
    /// </summary>
    public class EmojiWindow : WindowMC
    {
        public event EventHandler SelectedEmojiChanged;

        public EmojiWindow()
        {
            Title = "表情";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStyle = WindowStyle.ToolWindow;
            ShowInTaskbar = false;
            Topmost = true;
            WrapPanel panel = new WrapPanel { Margin = new Thickness(6), MaxWidth = 240 };
            // The folder is read once, here; files added later appear only in a newly built
            // window.
            foreach (string file in Directory.GetFiles(Path.Combine(ProjectHelper.AppPath, "Emoji"), "*.png"))
            {
                Emoji emoji = new Emoji { FileName = file };
                Button button = new Button { Content = new Image { Source = new BitmapImage(new Uri(file)), Width = 24, Height = 24 }, Margin = new Thickness(2), ToolTip = Path.GetFileNameWithoutExtension(file) };
                button.Click += (s, e) =>
                {
                    // SelectedEmoji is set before the event is raised, so handlers read the new
                    // choice.
                    SelectedEmoji = emoji;
                    SelectedEmojiChanged?.Invoke(this, EventArgs.Empty);
                    HideWindow();
                };
                panel.Children.Add(button);
            }
            Content = panel;
            Closing += (s, e) =>
            {
                // Cancelling keeps the window and its buttons alive for the next ShowSelector.
                e.Cancel = true;
                HideWindow();
            };
        }

        public bool IsShow { get; private set; }

        public Emoji SelectedEmoji { get; private set; }

        public void ShowSelector()
        {
            Show();
            Activate();
            IsShow = true;
        }

        public void HideWindow()
        {
            Hide();
            IsShow = false;
        }
    }
}
