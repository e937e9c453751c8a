/*
 * Event arguments that carry one value of any type, set in the constructor and only readable
 * after.
 */
namespace Tools
{
    /// <summary>
    /// 携带一个值的事件参数
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        private readonly T mValue;

        public EventArgs(T value)
        {
            mValue = value;
        }

        public T Value
        {
            get { return mValue; }
        }
    }
}
