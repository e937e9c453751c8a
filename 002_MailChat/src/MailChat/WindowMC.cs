namespace MailChat
{
    /// <summary>
    /// 程序窗口的基类
    /// </summary>
    public class WindowMC : MetroWindow
    {
        protected static readonly Tools.ConsoleWriter Tools = new Tools.ConsoleWriter();

        /// <summary>
        /// 当前语言的文本
        /// </summary>
        public new Language Language
        {
            get { return Language.Current; }
        }
    }
}
