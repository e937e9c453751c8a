namespace MailChat
{
    /// <summary>
    /// 聊天页里的当前聊天视图；也为聊天创建新的视图
    /// </summary>
    public class ChatControl : ChatMessageControl
    {
    }
}
