namespace MailChatControl
{
    /// <summary>
    /// 系统消息的来源
    /// </summary>
    public class MCChatSystem : MCChat
    {
    }
}
