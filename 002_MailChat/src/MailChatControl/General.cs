/*
 * Constant marker text that a chat publishes as a special jitter message.
 */
namespace MailChatControl
{
    public static class General
    {
        /// <summary>
        /// 抖一抖
        /// </summary>
        public const string MessageJitter = "[窗口抖动]";
    }
}
