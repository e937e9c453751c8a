/*
 * A chat message that also carries the file it refers to.
 */
namespace MailChatControl
{
    /// <summary>
    /// 文件消息
    /// </summary>
    public class MCMessageFile : MCMessage
    {
        public MCFile File { get; set; }
    }
}
