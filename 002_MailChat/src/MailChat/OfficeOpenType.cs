namespace MailChat
{
    /// <summary>
    /// Office 文件的打开方式
    /// </summary>
    public enum OfficeOpenType
    {
        Default,
        OfficeSupport,
        OfficeCefSharp
    }
}
