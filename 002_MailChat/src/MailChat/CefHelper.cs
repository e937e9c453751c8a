namespace MailChat
{
    /// <summary>
    /// Plain stand-in for the embedded Chromium runtime (not rebuilt): the runtime is never installed
    /// here, so CheckCef answers false and ShowWindow only shows its prompt.
    /// </summary>
    public class CefHelper
    {
        public static CefHelper Instance { get; } = new CefHelper();

        public bool CheckCef()
        {
            return false;
        }

        public void ShowWindow(string text, string title)
        {
            PopupWindow.ShowSimplePopup(MainWindow.CurrentMainWindow, text, title, true);
        }
    }
}
