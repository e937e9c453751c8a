namespace MailChat
{
    /// <summary>
    /// 提示消息
    /// </summary>
    public static class Message
    {
        /// <summary>
        /// Shows the text as a warning that closes by itself after the given milliseconds.
        /// </summary>
        public static void Alert(string text, MessageTitle title, int milliseconds)
        {
            SimpleWarningWindow.ShowSimpleWarning(null, text, System.Math.Max(1, milliseconds / 1000));
        }
    }
}
