/*
 * Hands out the one shared ChatCenter, created with the class, to every caller.
 */
namespace MailChat
{
    public static class UIAgent
    {
        private static readonly ChatCenter mChatCenter = new ChatCenter();

        public static ChatCenter ChatCenter()
        {
            return mChatCenter;
        }
    }
}
