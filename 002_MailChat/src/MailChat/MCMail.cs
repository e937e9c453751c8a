/*
 * Holds the signed-in account's mail session. The constructor marks it connected and QuitConnect
 * marks it disconnected, and only this class can change that flag.
 */
namespace MailChat
{
    /// <summary>
    /// 登录账号的邮件会话
    /// </summary>
    public class MCMail
    {
        public MCMail(string account)
        {
            Account = account;
            IsConnected = true;
        }

        public string Account { get; }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// 结束会话
        /// </summary>
        public void QuitConnect()
        {
            IsConnected = false;
        }
    }
}
