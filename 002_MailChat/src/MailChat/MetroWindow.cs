using System.Windows;

namespace MailChat
{
    /// <summary>
    /// 程序自己的窗口基类：截图时隐藏的就是这些窗口
    /// </summary>
    public class MetroWindow : Window
    {
    }
}
