using System;
using System.Runtime.CompilerServices;

namespace MailChat
{
    /// <summary>
    /// 防止连击：同一元素在 ClickDelay 毫秒内只接受一次点击
    /// </summary>
    public class ClickGuard
    {
        private static readonly ConditionalWeakTable<object, ClickGuard> mGuards = new ConditionalWeakTable<object, ClickGuard>();

        private DateTime mLastAccepted = DateTime.MinValue;

        public static ClickGuard Of(object element)
        {
            return mGuards.GetValue(element, e => new ClickGuard());
        }

        public int ClickDelay { get; set; } = 300;

        /// <summary>
        /// True unless this element's last accepted click was less than ClickDelay ms ago.
        /// </summary>
        public bool SafeDoInThisFuncDelay()
        {
            DateTime now = DateTime.Now;
            if ((now - mLastAccepted).TotalMilliseconds < ClickDelay)
            {
                return false;
            }
            mLastAccepted = now;
            return true;
        }
    }
}
