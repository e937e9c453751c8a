/*
 * One typed piece of a message: its kind and its body text, both fixed at construction and read
 * through GetMessageType and MessageBody.
 */
namespace MailChat
{
    /// <summary>
    /// 消息中的一段内容
    /// </summary>
    public class MessageHandle
    {
        private readonly MessageType mType;

        public MessageHandle(MessageType type, string body)
        {
            mType = type;
            MessageBody = body;
        }

        public MessageType GetMessageType()
        {
            return mType;
        }

        public string MessageBody { get; }
    }
}
