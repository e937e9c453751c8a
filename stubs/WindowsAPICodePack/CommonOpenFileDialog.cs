// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (the Windows API Code Pack, not served here):
// the open dialog with the members MailChat calls, doing its work with the framework's own
// OpenFileDialog (or FolderBrowserDialog for a folder picker). ShowHiddenItems has no counterpart there.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog
    {
        public bool ShowHiddenItems { get; set; }
        public bool IsFolderPicker { get; set; }
        public bool EnsurePathExists { get; set; }
        public bool EnsureReadOnly { get; set; }
        public bool Multiselect { get; set; }
        public string DefaultDirectory { get; set; }
        public string Title { get; set; }

        public IEnumerable<string> FileNames { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                using (FolderBrowserDialog folder = new FolderBrowserDialog { Description = Title, SelectedPath = DefaultDirectory })
                {
                    if (folder.ShowDialog() != DialogResult.OK)
                        return CommonFileDialogResult.Cancel;
                    FileNames = new[] { folder.SelectedPath };
                    return CommonFileDialogResult.Ok;
                }
            }
            using (OpenFileDialog dialog = new OpenFileDialog { Title = Title, InitialDirectory = DefaultDirectory, Multiselect = Multiselect, CheckPathExists = EnsurePathExists, ReadOnlyChecked = EnsureReadOnly })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return CommonFileDialogResult.Cancel;
                FileNames = dialog.FileNames;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
