/*
 * Base class for the program's controls that turns each DataContext change into overridable steps.
 * RemoveOldDataContext receives the old value, then SetNewDataContext and RefreshDataContext run
 * in that order.
 */
using System.Windows;
using System.Windows.Controls;

namespace MailChat
{
    /// <summary>
    /// 程序控件的基类：DataContext 变化时先移除旧值，再设置新值并刷新
    /// </summary>
    public class UserControlMC : UserControl
    {
        public UserControlMC()
        {
            DataContextChanged += UserControlMC_DataContextChanged;
        }

        private void UserControlMC_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The first context set has no old value, so only the new-value steps run.
            if (e.OldValue != null)
            {
                RemoveOldDataContext(e.OldValue);
            }
            // Clearing the context to null runs only the removal step.
            if (e.NewValue != null)
            {
                SetNewDataContext();
                RefreshDataContext();
            }
        }

        protected virtual void RemoveOldDataContext(object objOld)
        {
        }

        protected virtual void SetNewDataContext()
        {
        }

        protected virtual void RefreshDataContext()
        {
        }

        public static string ToSafeString(object obj)
        {
            // Null becomes an empty string; any other object gives its ToString result.
            return obj == null ? "" : obj.ToString();
        }
    }
}
