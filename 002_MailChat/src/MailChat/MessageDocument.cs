using System.Windows.Documents;

namespace MailChat
{
    /// <summary>
    /// 消息的内容
    /// </summary>
    public class MessageDocument : FlowDocument
    {
    }
}
