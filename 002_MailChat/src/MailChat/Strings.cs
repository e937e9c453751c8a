/*
 * Fixed Chinese text for the send controls and the screenshot menu. menuMainScreen and
 * dialogPictureTitle are format strings whose {0} the caller fills in.
 */
namespace MailChat
{
    /// <summary>
    /// 发送控件的文本
    /// </summary>
    public static class Strings
    {
        public static string msgPublishHotkeyEnterTooltip => "按 Enter 发送，Shift+Enter 换行";

        public static string msgPublishHotkeyCtrlEnterTooltip => "按 Ctrl+Enter 发送，Enter 换行";

        public static string btnPublishAndNewLineTooltip => "点击发送，Enter 换行";

        public static string menuMainScreen => "截取窗口：{0}";

        public static string menuScreenToken => "截取整个屏幕";

        public static string dialogPictureTitle => "{0} - 选择图片";
    }
}
