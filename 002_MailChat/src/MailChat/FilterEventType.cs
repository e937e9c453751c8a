namespace MailChat
{
    /// <summary>
    /// 筛选的种类
    /// </summary>
    public enum FilterEventType
    {
        Text,
        MultiSelection
    }
}
