/*
 * Base for the program's windows: all of them share one static debug writer, read the current
 * language's text, and can bring themselves to the front.
 */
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

        /// <summary>
        /// 显示、还原并激活窗口
        /// </summary>
        public void ActivateWindow()
        {
            Show();
            // A minimized window is restored before Activate, so it comes up at normal size.
            if (WindowState == System.Windows.WindowState.Minimized)
            {
                WindowState = System.Windows.WindowState.Normal;
            }
            Activate();
        }
    }
}
