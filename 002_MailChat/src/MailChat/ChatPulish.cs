/*
 * Bundles the system chat, document and user given at construction; only Location can change
 * afterwards, to set which chat shows the message.
 */
using MailChatControl;

namespace MailChat
{
    /// <summary>
    /// 要显示的系统消息
    /// </summary>
    public class ChatPulish
    {
        public ChatPulish(MCChatSystem chat, MessageDocument document, MCUser user)
        {
            Chat = chat;
            Document = document;
            User = user;
        }

        public MCChatSystem Chat { get; }

        public MessageDocument Document { get; }

        public MCUser User { get; }

        /// <summary>
        /// 显示在哪个聊天里
        /// </summary>
        public MCChat Location { get; set; }
    }
}
