/*
 * Shows a confirmation popup without waiting. Each Show method builds the popup through Open and
 * returns at once, so callers attach ClickOK or ClickCancel to the returned window. The modeless
 * and modal forms show a Cancel button and the simple form hides it. The modal form also disables
 * the owner until the popup closes.
 */
using System;
using System.Windows;

namespace MailChat
{
    /// <summary>
    /// 确认提示。显示后立即返回，调用者再挂 ClickOK / ClickCancel
    /// </summary>
    public partial class PopupWindow : WindowMC
    {
        public event EventHandler ClickOK;
        public event EventHandler ClickCancel;

        public PopupWindow()
        {
            InitializeComponent();
        }

        private static PopupWindow Open(Window owner, string title, string message, bool topmost, bool withCancel)
        {
            PopupWindow win = new PopupWindow();
            win.tbTitle.Text = title;
            // A message equal to the title is blanked so the same text does not appear twice.
            win.tbMessage.Text = message == title ? "" : message;
            win.btnCancel.Visibility = withCancel ? Visibility.Visible : Visibility.Collapsed;
            win.Topmost = topmost;
            // A hidden owner is not attached, because WPF refuses an owner that has never been
            // shown.
            if (owner != null && owner.IsVisible)
            {
                win.Owner = owner;
            }
            win.Show();
            return win;
        }

        public static PopupWindow ShowModelessWindow(Window owner, string title, string message, bool topmost)
        {
            return Open(owner, title, message, topmost, true);
        }

        /// <summary>
        /// Keeps the owner disabled until the popup closes, without blocking the caller.
        /// </summary>
        public static PopupWindow ShowModalWindow(Window owner, string title, string message, bool topmost)
        {
            PopupWindow win = Open(owner, title, message, topmost, true);
            // With no owner attached nothing is disabled, so a hidden owner stays usable.
            if (win.Owner != null)
            {
                owner.IsEnabled = false;
                win.Closed += (s, e) => owner.IsEnabled = true;
            }
            return win;
        }

        public static PopupWindow ShowSimplePopup(Window owner, string title, string message, bool topmost)
        {
            return Open(owner, title, message, topmost, false);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The popup closes first and then raises the event, so handlers run after it is gone.
            Close();
            ClickOK?.Invoke(this, EventArgs.Empty);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
            ClickCancel?.Invoke(this, EventArgs.Empty);
        }
    }
}
