/*
 * Window that hosts a ChatMessageControl. Its title follows the chat's Info through
 * PropertyChanged, and Clone opens another window on a new view of the same chat.
 */
using MailChatControl;

namespace MailChat
{
    /// <summary>
    /// 弹出的聊天窗口
    /// </summary>
    public class ChatWindow : WindowMC
    {
        private readonly ChatMessageControl mControl;

        public ChatWindow(ChatMessageControl control)
        {
            mControl = control;
            Width = 520;
            Height = 560;
            Content = control;
            Title = UserControlMC.ToSafeString(Chat.Info);
            // Invoke runs the title update on the window's thread, so a change raised off the UI
            // thread still updates the title.
            Chat.PropertyChanged += (s, e) => Dispatcher.Invoke(() => Title = UserControlMC.ToSafeString(Chat.Info));
            Activated += (s, e) => SendMessageControl.CheckedChatFocus();
        }

        public MCChat Chat
        {
            get { return mControl.Chat; }
        }

        public ChatWindow Clone()
        {
            return new ChatWindow(mControl.CreateChatControl(Chat));
        }
    }
}
