/*
 * Holds one process-wide cancellation source that is never replaced, so after Cancel every token
 * taken from it is cancelled.
 */
using System.Threading;

namespace MailChat
{
    /// <summary>
    /// 获取邮件的任务
    /// </summary>
    public static class UGetMailEvent
    {
        public static CancellationTokenSource UserTokenSource { get; } = new CancellationTokenSource();
    }
}
