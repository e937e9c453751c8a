using System.IO;
using MailChatControl;

namespace MailChat
{
    /// <summary>
    /// 发送控件共用的环境；PropertyChanged 转发视图模型和设置的变化
    /// </summary>
    public class MCInstance : NotifyPropertyClass
    {
        public static MCInstance Current { get; } = new MCInstance();

        public MCInstance()
        {
            ViewModel.PropertyChanged += (s, e) => OnPropertyChanged(e.PropertyName);
            ViewModel.Settings.PropertyChanged += (s, e) => OnPropertyChanged(e.PropertyName);
        }

        public MCViewModel ViewModel { get; } = new MCViewModel();

        public OperationQueue OperationQueue { get; } = new OperationQueue();

        /// <summary>
        /// Makes a file message for the local file in the chat and uploads the file.
        /// </summary>
        public MCMessageFile SendLocalPath(string path, MCChat chat, object quote)
        {
            MCMessageFile message = new MCMessageFile { Sender = ViewModel.MyUser, Text = Path.GetFileName(path), File = new MCFile(path), Quote = quote };
            chat.Messages.Add(message);
            message.File.Upload();
            return message;
        }
    }
}
