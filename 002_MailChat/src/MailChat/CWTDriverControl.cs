namespace MailChat
{
    /// <summary>
    /// Plain stand-in for the kernel driver (not rebuilt): no driver is installed, and there is none
    /// to install.
    /// </summary>
    public static class CWTDriverControl
    {
        public static bool CheckKernelServiceState()
        {
            return false;
        }

        public static void InstallDriver()
        {
            SimpleWarningWindow.ShowSimpleWarning("没有可安装的驱动。");
        }
    }
}
