namespace MailChat
{
    /// <summary>
    /// 消息内容的种类
    /// </summary>
    public enum MessageType
    {
        MailChatText
    }
}
