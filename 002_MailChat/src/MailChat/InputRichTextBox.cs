/*
 * Handles Shift+Enter itself when AcceptsShiftReturn is set; every other key goes on to the base
 * RichTextBox.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace MailChat
{
    /// <summary>
    /// 输入框：AcceptsShiftReturn 时 Shift+Enter 总是换行，即使 Enter 用来发送
    /// </summary>
    public class InputRichTextBox : RichTextBox
    {
        public bool AcceptsShiftReturn { get; set; }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (AcceptsShiftReturn && e.Key == Key.Return && (Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                // Clearing the selection first makes the break replace selected text, as typing
                // would.
                Selection.Text = "";
                // InsertParagraphBreak returns the position after the break, so the caret moves to
                // the new paragraph.
                CaretPosition = CaretPosition.InsertParagraphBreak();
                e.Handled = true;
                return;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
