namespace MailChat
{
    /// <summary>
    /// 发送消息的快捷键
    /// </summary>
    public enum PublishHotkey
    {
        Enter,
        CtrlEnter,
        None
    }
}
