namespace MailChat
{
    /// <summary>
    /// 提示的种类
    /// </summary>
    public enum MessageTitle
    {
        Caution
    }
}
