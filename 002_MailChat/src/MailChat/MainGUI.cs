/*
 * Reaches the current main window under another name; it is null when none is open.
 */
namespace MailChat
{
    /// <summary>
    /// 主窗口的另一个名字
    /// </summary>
    public static class MainGUI
    {
        public static MainWindow CurrentMainGUI
        {
            get { return MainWindow.Instance; }
        }
    }
}
