/*
 * Static helpers for other windows: two of them switch a given window's taskbar button on or off,
 * and one moves keyboard focus back to a chat's input box.
 */
using System.Windows;
using MailChatControl;

namespace MailChat
{
    /// <summary>
    /// 聊天窗口的任务栏按钮和焦点
    /// </summary>
    public class ViewMoreWindow : Window
    {
        public static void HideWindowToTaskBar(Window window)
        {
            window.ShowInTaskbar = false;
        }

        public static void ShowWindowToTaskBar(Window window)
        {
            window.ShowInTaskbar = true;
        }

        /// <summary>
        /// 焦点回到聊天的输入框
        /// </summary>
        public static void AccordanceFocus(MCChat chat)
        {
            // When no rich text box is found for the chat, the null-conditional call skips the
            // focus.
            SendMessageControl.GetChatRichTextBox(chat)?.Focus();
        }
    }
}
