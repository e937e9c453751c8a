namespace MailChatControl
{
    /// <summary>
    /// 用户（登录的账号）
    /// </summary>
    public class MCUser
    {
        /// <summary>
        /// The signed-in user; the login window sets it.
        /// </summary>
        public static MCUser Current { get; set; }

        public MCUser(string mail)
        {
            Mail = mail;
        }

        public string Mail { get; }

        public override string ToString()
        {
            return Mail;
        }
    }
}
