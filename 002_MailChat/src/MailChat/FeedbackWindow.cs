/*
 * Shows a multi-line text box and a submit button. Submitting sends the typed text as a Feedback
 * analytics event and closes the window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MailChat
{
    /// <summary>
    /// 意见反馈：提交的内容像使用统计一样记录下来
    /// </summary>
    public class FeedbackWindow : WindowMC
    {
        private readonly TextBox mText = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, Height = 120 };

        public FeedbackWindow()
        {
            Title = "意见反馈";
            Width = 380;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Button btnSend = new Button { Content = "提交", Width = 80, Margin = new Thickness(0, 8, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            btnSend.Click += (s, e) =>
            {
                // The text is sent as typed; an empty box sends an empty text.
                UmengAnalyticsDotNet.Analytics.OnEvent("Feedback", new Dictionary<string, string> { { "text", mText.Text } });
                Close();
            };
            Content = new StackPanel { Margin = new Thickness(12), Children = { mText, btnSend } };
        }

        public void Show(Window owner)
        {
            // Owner is set before Show so that the CenterOwner start position can centre on it.
            Owner = owner;
            Show();
        }
    }
}
