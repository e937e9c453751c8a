/*
 * Collects pending file paths together with the control that started them. EnqueueAllOperation
 * appends another queue's items in their order without removing them from it.
 */
using System.Collections.Generic;

namespace MailChat
{
    /// <summary>
    /// 等待处理的操作（文件路径）和发起它们的控件
    /// </summary>
    public class OperationQueue
    {
        public object Control { get; set; }

        public Queue<string> Operations { get; } = new Queue<string>();

        public void EnqueueAllOperation(Queue<string> operations)
        {
            foreach (string operation in operations)
            {
                Operations.Enqueue(operation);
            }
        }
    }
}
