/*
 * Shares one static cancellation source, which is never replaced, so one cancellation covers every
 * user of it.
 */
using System.Threading;

namespace MailChat
{
    /// <summary>
    /// 发送邮件、短消息的任务
    /// </summary>
    public static class UMailEvent
    {
        public static CancellationTokenSource UserTokenSource { get; } = new CancellationTokenSource();
    }
}
