namespace MailChat
{
    /// <summary>
    /// Office 的语言：跟随系统、中文、英文
    /// </summary>
    public enum OfficeLanguageState
    {
        SystemState,
        CHS,
        ENU
    }
}
