/*
 * Provides the title-bar buttons (minimize, maximize, restore and close) for the window that hosts
 * this control. On Loaded it looks up that window and, if it implements IRealityWindowState,
 * subscribes to its state change event so that the visible one of the maximize and restore buttons
 * follows the window's state. If the host does not implement the interface, clicking the maximize
 * or restore button still swaps the two buttons, but none of the buttons changes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MailChat
{
    /// <summary>
    /// WindowStateControl.xaml 的交互逻辑
    /// </summary>
    public partial class WindowStateControl : UserControlMC
    {
        private IRealityWindowState mParentWindow;
        private Window mOtherWindow;
        public WindowStateControl()
        {
            InitializeComponent();
            this.Loaded += UserControl_Loaded;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // GetWindow returns a Window, so the later casts back to Window hold whenever this
            // value is non-null.
            mParentWindow = System.Windows.Window.GetWindow(this) as IRealityWindowState;
            if (mParentWindow != null)
            {
                mParentWindow.RealityWindowStateChanged += MParentWindow_RealityWindowStateChanged;
            }
        }

        private void MParentWindow_RealityWindowStateChanged(object sender, EventArgs e)
        {
            // The state is read from the sender rather than from mParentWindow.
            IRealityWindowState parentWindow = sender as IRealityWindowState;
            WindowState windowState = parentWindow.RealityWindowState;
            // Minimized and any other states fall through and leave the buttons as they were, so
            // after minimizing from maximized the restore button stays shown.
            switch (windowState)
            {
                case WindowState.Maximized:
                    {
                        // The swap is skipped when the button is already hidden, as happens after
                        // btnMax_Click has swapped the buttons itself before the state change
                        // event arrives.
                        if (btnMax.Visibility != Visibility.Hidden)
                        {
                            btnMax.Visibility = Visibility.Hidden;
                            btnNormal.Visibility = Visibility.Visible;
                        }
                        break;
                    }
                case WindowState.Normal:
                    {
                        if (btnNormal.Visibility != Visibility.Hidden)
                        {
                            btnMax.Visibility = Visibility.Visible;
                            btnNormal.Visibility = Visibility.Hidden;
                        }
                        break;
                    }
            }
        }

        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            // Each click proceeds only when SafeDoInThisFuncDelay returns true.
            if (btnMin.Acc().SafeDoInThisFuncDelay())
            {
                if (mParentWindow != null)
                {
                    ((Window)mParentWindow).WindowState = WindowState.Minimized;
                }
            }
        }

        private void btnMax_Click(object sender, RoutedEventArgs e)
        {
            if (btnMax.Acc().SafeDoInThisFuncDelay())
            {
                // The buttons are swapped here directly, so they change even when no parent window
                // was found.
                btnMax.Visibility = Visibility.Hidden;
                btnNormal.Visibility = Visibility.Visible;
                if (mParentWindow != null)
                {
                    ((Window)mParentWindow).WindowState = WindowState.Maximized;
                }
            }
        }

        private void btnNormal_Click(object sender, RoutedEventArgs e)
        {
            if (btnNormal.Acc().SafeDoInThisFuncDelay())
            {
                btnMax.Visibility = Visibility.Visible;
                btnNormal.Visibility = Visibility.Hidden;
                if (mParentWindow != null)
                {
                    ((Window)mParentWindow).WindowState = WindowState.Normal;
                }
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (btnClose.Acc().SafeDoInThisFuncDelay())
            {
                if (mParentWindow != null)
                {
                    ((Window)mParentWindow).Close();
                }
            }
        }
    }
}
