/*
 * Shows a folder picker that opens at the folder last chosen for the same purpose. That folder is
 * stored under "folder." plus the ConfigName member's name, for example "folder.System_Save".
 */
using System.Windows.Forms;

namespace MailChat
{
    /// <summary>
    /// 选择本地目录，记住每种用途上次选的目录
    /// </summary>
    public class LocalFolderDialog
    {
        public enum ConfigName
        {
            System_Save
        }

        private readonly ConfigName mConfigName;

        public LocalFolderDialog(ConfigName configName)
        {
            mConfigName = configName;
        }

        /// <summary>
        /// 选中的目录；取消时是 "Cancel"
        /// </summary>
        public string ShowDialog()
        {
            string key = "folder." + mConfigName;
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = ConfigControl.GetValue(key, "") })
            {
                // Any result other than OK leaves the stored folder as it was.
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return "Cancel";
                }
                ConfigControl.SetValue(key, dialog.SelectedPath);
                return dialog.SelectedPath;
            }
        }
    }
}
