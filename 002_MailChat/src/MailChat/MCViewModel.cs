/*
 * Keeps the chat state that the window binds to: the focused chat, the settings and the open chats
 * keyed by display name. Outgoing text goes through the focused chat as the current user. System
 * messages are placed in the focused chat. HandleMessage hands a message's document to the view
 * registered for its chat.
 */
using System.Collections.Generic;
using MailChatControl;

namespace MailChat
{
    /// <summary>
    /// 聊天的视图模型：当前聊天、设置、打开的聊天
    /// </summary>
    public class MCViewModel : NotifyPropertyClass
    {
        private MCChat mCurrent_Group;

        /// <summary>
        /// 有焦点的聊天
        /// </summary>
        public MCChat Current_Group
        {
            get { return mCurrent_Group; }
            set { SetPropertyValue(ref mCurrent_Group, value); }
        }

        public Settings Settings { get; } = new Settings();

        /// <summary>
        /// 打开的聊天，按名称
        /// </summary>
        public Dictionary<string, MCChat> Groups { get; } = new Dictionary<string, MCChat>();

        public MCUser MyUser
        {
            get { return MCUser.Current; }
        }

        public void SendMessage(string text)
        {
            // With no focused chat the text is dropped and nothing is sent.
            Current_Group?.Publish(text, null, false, MyUser, null);
        }

        /// <summary>
        /// 选择文件；取消时是 null
        /// </summary>
        public string OpenFileSelectDialog(string initialDirectory)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { InitialDirectory = initialDirectory };
            // ShowDialog returns a nullable bool, so only an explicit true counts; cancelling or
            // closing the dialog gives null.
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        /// <summary>
        /// 系统消息显示在当前聊天里
        /// </summary>
        public void SetMessageLocation(MCChatSystem chat, ChatPulish publish)
        {
            // The location is whatever chat has focus when the message arrives, not a chat derived
            // from the system chat argument.
            publish.Location = Current_Group;
        }

        public void HandleMessage(ChatPulish publish)
        {
            // A message with no location, or whose chat has no open view, is not shown anywhere.
            if (publish.Location != null && ChatControl.mChatControls.TryGetValue(publish.Location, out ChatMessageControl view))
            {
                view.AddDocument(publish.Document);
            }
        }
    }
}
