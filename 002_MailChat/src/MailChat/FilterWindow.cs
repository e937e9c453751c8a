/*
 * Lists a chat's messages that are not MCMessageFile, each shown by its Text, in multiple or
 * single selection mode depending on filter. On OK, each selected message's text is appended to
 * the given rich text box as its own paragraph, and the window closes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MailChatControl;

namespace MailChat
{
    /// <summary>
    /// 选择聊天里的消息（"MultiSelection" 可多选），选中的文字放进输入框
    /// </summary>
    public class FilterWindow : WindowMC
    {
        public void Show(RichTextBox box, MCChatOpen chat, string filter)
        {
            Title = "选择消息";
            Width = 420;
            Height = 420;
            Owner = Window.GetWindow(box);
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ListBox list = new ListBox
            {
                SelectionMode = filter == "MultiSelection" ? SelectionMode.Multiple : SelectionMode.Single,
                ItemsSource = chat.Messages.Where(m => !(m is MCMessageFile)).ToList(),
                DisplayMemberPath = nameof(MCMessage.Text)
            };
            Button btnOK = new Button { Content = "确定", Width = 80, Margin = new Thickness(6), HorizontalAlignment = HorizontalAlignment.Right };
            btnOK.Click += (s, e) =>
            {
                foreach (MCMessage message in list.SelectedItems)
                {
                    // New paragraphs go at the end of the document, not at the caret.
                    box.Document.Blocks.Add(new Paragraph(new Run(message.Text)));
                }
                Close();
            };
            // The button is docked bottom and added first, so the list, as the last child, fills
            // the rest.
            DockPanel.SetDock(btnOK, Dock.Bottom);
            Content = new DockPanel { Children = { btnOK, list } };
            Show();
        }
    }
}
