using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MailChatControl
{
    /// <summary>
    /// 一个聊天：保存它的消息，视图显示它们。消息只留在聊天里，不经网络发送
    /// </summary>
    public class MCChat : NotifyPropertyClass
    {
        private object mInfo;

        /// <summary>
        /// 聊天的对象：单聊是对方的邮箱，群聊是群
        /// </summary>
        public object Info
        {
            get { return mInfo; }
            set { SetPropertyValue(ref mInfo, value); }
        }

        public string Name
        {
            get { return mInfo == null ? "" : mInfo.ToString(); }
        }

        public ObservableCollection<MCMessage> Messages { get; } = new ObservableCollection<MCMessage>();

        /// <summary>
        /// 群发时加在消息前面的内容
        /// </summary>
        public List<string> BriPhoneOpens { get; } = new List<string>();

        /// <summary>
        /// Adds a text message sent by the given user, or by the signed-in user when none is given.
        /// </summary>
        public MCMessage Publish(string text, Dictionary<string, string> ats = null, bool atAll = false, MCUser user = null, object quote = null)
        {
            MCMessage message = new MCMessage
            {
                Sender = user ?? MCUser.Current,
                Text = text,
                Ats = ats == null ? null : new Dictionary<string, string>(ats),
                AtAll = atAll,
                Quote = quote
            };
            Messages.Add(message);
            return message;
        }

        /// <summary>
        /// 发送特殊消息，如 General.MessageJitter
        /// </summary>
        public MCMessage Publish(string special, MCUser user)
        {
            return Publish(special, null, false, user, null);
        }

        /// <summary>
        /// 通知显示这个聊天的地方更新标题
        /// </summary>
        public void UpdateDispatchHead()
        {
            OnPropertyChanged(nameof(Info));
        }
    }
}
