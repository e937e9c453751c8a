/*
 * Three stages of the @ prompt, from none to its window being open.
 */
namespace MailChat
{
    /// <summary>
    /// @ 提示的状态
    /// </summary>
    public enum IntellisenseTriggerStatus
    {
        None,
        Trigger,
        OpenWindow
    }
}
