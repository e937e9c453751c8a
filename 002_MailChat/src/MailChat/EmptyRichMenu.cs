/*
 * Each instance makes its own empty ContextMenu, exposed as a public field.
 */
using System.Windows.Controls;

namespace MailChat
{
    /// <summary>
    /// 空的右键菜单，只读文本不显示编辑菜单
    /// </summary>
    public class EmptyRichMenu
    {
        public ContextMenu _ContextMenu = new ContextMenu();
    }
}
