namespace MailChat
{
    /// <summary>
    /// 富文本中的一段文字
    /// </summary>
    public class RichTextItem
    {
        public string Text { get; set; }
    }
}
