/*
 * A one-to-one chat whose Info is the other party's mail string.
 */
namespace MailChatControl
{
    /// <summary>
    /// 单聊：Info 是对方的邮箱
    /// </summary>
    public class MCChatOpen : MCChat
    {
        public MCChatOpen(string mail)
        {
            Info = mail;
        }
    }
}
