using System.Threading;

namespace MailChat
{
    /// <summary>
    /// 发送 OA 的任务
    /// </summary>
    public static class UOAEvent
    {
        public static CancellationTokenSource UserTokenSource { get; } = new CancellationTokenSource();
    }
}
