/*
 * Wraps a quoted message, and the whole text becomes one MailChatText piece. The message must not
 * be null, because its Text is read at construction.
 */
using System.Collections.Generic;
using MailChatControl;

namespace MailChat
{
    /// <summary>
    /// 引用的消息
    /// </summary>
    public class MyMessage
    {
        public MyMessage(MCMessage message)
        {
            Message = message;
            MessageHandles = new List<MessageHandle> { new MessageHandle(MessageType.MailChatText, message.Text) };
        }

        public MCMessage Message { get; }

        public List<MessageHandle> MessageHandles { get; }
    }
}
