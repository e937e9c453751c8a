/*
 * Shows a short warning text in a small window owned by a parent, then closes it after a set
 * number of seconds, three by default. A static slot, guarded by a lock, holds the warning
 * currently shown, so showing a new warning first closes the previous one. Each warning also
 * listens for its parent's Closed event, so closing the parent closes the current warning.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MailChat
{
    /// <summary>
    /// SimpleWarningWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SimpleWarningWindow : WindowMC
    {
        /// <summary>
        /// Its interval is overwritten in ShowWindow, so the 3-second value set in the constructor
        /// only holds until the window is shown.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer mShowTimer;

        /// <summary>
        /// The most recent warning still open, or null; every overload replaces it through
        /// ShowWindow.
        /// </summary>
        private static SimpleWarningWindow mLastSimpleWarningWindow = null;
        private static object mShowLockObject = new object();

        public SimpleWarningWindow()
        {
            InitializeComponent();

            mShowTimer = new System.Windows.Threading.DispatcherTimer();
            mShowTimer.Interval = TimeSpan.FromSeconds(3.0);
            mShowTimer.Tick += new EventHandler(MShowTimer_Tick);
        }

        #region 自动识别父窗口

        public static void ShowSimpleWarning(string strWarning)
        {
            ShowSimpleWarning(strWarning, 3);
        }

        /// <summary>
        /// Overloads without a parent use MainWindow.CurrentMainWindow as the owner.
        /// </summary>
        public static void ShowSimpleWarning(string strWarning, int inSeconds)
        {
            SimpleWarningWindow simpleWarningWindow = new SimpleWarningWindow();
            simpleWarningWindow.ShowWindow(MainWindow.CurrentMainWindow, strWarning, inSeconds);
        }

        public static void ShowSimpleWarning(Window Parent, string strWarning)
        {
            ShowSimpleWarning(Parent, strWarning, 3);
        }

        public static void ShowSimpleWarning(Window Parent, string strWarning, int inSeconds)
        {
            SimpleWarningWindow simpleWarningWindow = new SimpleWarningWindow();
            simpleWarningWindow.ShowWindow(Parent ?? MainWindow.CurrentMainWindow, strWarning, inSeconds);
        }

        #endregion

        public void ShowWindow(Window Parent, string strWarning, int inSeconds)
        {
            lblWarning.Text = strWarning;
            lblWarning.ToolTip = strWarning;
            Owner = Parent;
            // Parent must be non-null, because its Closed event is subscribed before anything else
            // uses it.
            Parent.Closed += WindowMC_Closed;

            lock (mShowLockObject)
            {
                if (mLastSimpleWarningWindow != null)
                {
                    mLastSimpleWarningWindow.CloseWindow();
                    mLastSimpleWarningWindow = null;
                }
                mLastSimpleWarningWindow = this;
            }
            Show();
            // The interval comes from inSeconds after Show; for example, the two-argument
            // overloads pass 3, which gives the same 3 seconds as the constructor.
            this.mShowTimer.Interval = TimeSpan.FromSeconds(inSeconds);
            this.mShowTimer.Start();
        }

        private void WindowMC_Closed(object sender, EventArgs e)
        {
            lock (mShowLockObject)
            {
                // Closes whichever warning is current, which can be a later one than the warning
                // whose parent closed.
                if (mLastSimpleWarningWindow == null)
                {
                    return;
                }
                try
                {
                    mLastSimpleWarningWindow.CloseWindow();
                    mLastSimpleWarningWindow = null;
                }
                catch (Exception)
                {
                    
                }
            }
        }

        public void CloseWindow()
        {
            try
            {
                this.Close();
                Owner.Closed -= WindowMC_Closed;
            }
            catch (Exception)
            {
                
            }
        }

        private void MShowTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before closing, so each timer fires only once.
            this.mShowTimer.Stop();
            CloseWindow();
        }
    }
}
