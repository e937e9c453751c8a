/*
 * Members take the values 0, 1 and 2 in declaration order, so SystemState is the default value.
 */
namespace MailChat
{
    /// <summary>
    /// 界面语言：跟随系统、中文、英文
    /// </summary>
    public enum SystemLanguageState
    {
        SystemState,
        CHS,
        ENU
    }
}
