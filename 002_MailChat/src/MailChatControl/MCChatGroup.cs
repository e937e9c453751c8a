/*
 * A group chat: the constructor stores the group as the base Info, and Info reads it back typed as
 * GroupBase.
 */
namespace MailChatControl
{
    /// <summary>
    /// 群聊
    /// </summary>
    public class MCChatGroup : MCChat
    {
        public MCChatGroup(GroupBase group)
        {
            base.Info = group;
        }

        public new GroupBase Info
        {
            get { return (GroupBase)base.Info; }
        }
    }
}
