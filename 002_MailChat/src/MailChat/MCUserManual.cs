namespace MailChat
{
    /// <summary>
    /// Plain stand-in for the user manual shown in the embedded browser (not rebuilt): there is no
    /// manual service, so there is nothing to fetch or open.
    /// </summary>
    public class MCUserManual : MailChatControl.NotifyPropertyClass
    {
        private static readonly MCUserManual mManual = new MCUserManual();

        private string mPromptStr = "";
        private bool mIsEnabled;

        public static MCUserManual GetUserManual()
        {
            return mManual;
        }

        public string PromptStr
        {
            get { return mPromptStr; }
            set { SetPropertyValue(ref mPromptStr, value); }
        }

        public bool IsEnabled
        {
            get { return mIsEnabled; }
            set { SetPropertyValue(ref mIsEnabled, value); }
        }

        public void GetManualUrlAndTitle()
        {
            PromptStr = "";
        }

        public bool CheckManual()
        {
            return false;
        }

        public bool CheckManualIsNewest()
        {
            return true;
        }
    }
}
