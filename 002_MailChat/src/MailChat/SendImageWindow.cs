/*
 * Lets the user review and send pictures. Callers fill FileList and set ChatGroup before the
 * window loads. On load, non-picture files are removed and thumbnails are built. Send passes each
 * file that passes FileUtils.CheckUploadSize to MCInstance.SendLocalPath and then closes the
 * window.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using MailChatControl;

namespace MailChat
{
    /// <summary>
    /// 显示选中的图片（只留图片类型的文件），发送时每张作为一条文件消息
    /// </summary>
    public class SendImageWindow : WindowMC
    {
        public ObservableCollection<string> FileList { get; } = new ObservableCollection<string>();

        public MCChat ChatGroup { get; set; }

        public SendImageWindow()
        {
            Title = "发送图片";
            Width = 440;
            Height = 360;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            WrapPanel pictures = new WrapPanel { Margin = new Thickness(6) };
            Button btnSend = new Button { Content = "发送", Width = 80, Margin = new Thickness(6), HorizontalAlignment = HorizontalAlignment.Right };
            btnSend.Click += (s, e) =>
            {
                foreach (string file in FileList)
                {
                    // Files that fail the check are skipped without notice, and the window still
                    // closes.
                    if (FileUtils.CheckUploadSize(file))
                    {
                        MCInstance.Current.SendLocalPath(file, ChatGroup, null);
                    }
                }
                Close();
            };
            DockPanel.SetDock(btnSend, Dock.Bottom);
            Content = new DockPanel { Children = { btnSend, new ScrollViewer { Content = pictures } } };
            Loaded += (s, e) =>
            {
                // ToList copies the matches first, because removing from FileList while
                // enumerating it would throw. The extension is lowercased before the lookup.
                foreach (string file in FileList.Where(f => !CtrlsHelper.ImageFileTypes.Contains(Path.GetExtension(f).ToLowerInvariant())).ToList())
                {
                    FileList.Remove(file);
                }
                foreach (string file in FileList)
                {
                    // new Uri(file) needs an absolute path; a relative path throws.
                    pictures.Children.Add(new Image { Source = new BitmapImage(new Uri(file)), Width = 96, Height = 96, Margin = new Thickness(4), ToolTip = file });
                }
            };
        }
    }
}
