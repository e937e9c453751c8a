namespace MailChat
{
    /// <summary>
    /// 文本编号，用于 Language.StringByID
    /// </summary>
    public static class R
    {
        public const int ClearFile_1 = 1;
    }
}
