namespace MailChat
{
    /// <summary>
    /// 表情：图片文件
    /// </summary>
    public class Emoji
    {
        public string FileName { get; set; }
    }
}
