/*
 * One chat message: by default it gets a fresh 32-hex-digit Id and its creation time, and it holds
 * the sender, text, mentions, a quote and a read flag.
 */
using System;
using System.Collections.Generic;

namespace MailChatControl
{
    /// <summary>
    /// 聊天消息
    /// </summary>
    public class MCMessage
    {
        public string Id { get; set; } = Guid.NewGuid().ToString("N");

        public MCUser Sender { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// DateTime.Now is local time, taken when the object is built.
        /// </summary>
        public DateTime Time { get; set; } = DateTime.Now;

        /// <summary>
        /// @ 的人：邮箱 → 名称
        /// </summary>
        public Dictionary<string, string> Ats { get; set; }

        public bool AtAll { get; set; }

        /// <summary>
        /// 引用的消息
        /// </summary>
        public object Quote { get; set; }

        public bool IsRead { get; set; }
    }
}
