/*
 * Treats two MCMessage objects as equal when their Id values match, so hash-based collections
 * merge same-Id messages.
 */
using System.Collections.Generic;

namespace MailChatControl
{
    public class MessageCompareById : IEqualityComparer<MCMessage>
    {
        public bool Equals(MCMessage x, MCMessage y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(MCMessage obj)
        {
            // Hashing only Id keeps equal messages' hashes equal, matching Equals.
            return obj.Id.GetHashCode();
        }
    }
}
