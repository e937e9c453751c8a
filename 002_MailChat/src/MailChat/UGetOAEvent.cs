using System.Threading;

namespace MailChat
{
    /// <summary>
    /// 获取 OA 的任务
    /// </summary>
    public static class UGetOAEvent
    {
        public static CancellationTokenSource UserTokenSource { get; } = new CancellationTokenSource();
    }
}
