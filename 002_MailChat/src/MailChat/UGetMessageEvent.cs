/*
 * Keeps a single static cancellation source for the whole process; once cancelled, it cannot be
 * reset.
 */
using System.Threading;

namespace MailChat
{
    /// <summary>
    /// 获取消息的任务
    /// </summary>
    public static class UGetMessageEvent
    {
        public static CancellationTokenSource UserTokenSource { get; } = new CancellationTokenSource();
    }
}
