/*
 * Removes a chat file path through Sound.removePath with its default options.
 */
namespace MailChat
{
    /// <summary>
    /// 聊天文件的管理
    /// </summary>
    public class ChatCenter
    {
        public void doRemoveFileMCPath(string path)
        {
            Sound.removePath(path);
        }
    }
}
