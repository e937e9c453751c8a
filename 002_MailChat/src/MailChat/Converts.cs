/*
 * Supplies WPF binding converters that turn null, bool and int values into Visibility, plus an
 * event-args type that carries a filter type and a string value. Each converter converts only when
 * the binding target type is Visibility; for any other target type it passes the value through
 * unchanged. ConvertBack returns null in each converter.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace MailChat
{
    /// <summary>
    /// Holds a FilterEventType and a string set by whoever raises the event; until they are set
    /// they hold default(FilterEventType) and null.
    /// </summary>
    public class FilterEventArgs : EventArgs
    {
        private FilterEventType mType;
        private string mFilterValue;

        public FilterEventType Type
        {
            get { return mType; }
            set { mType = value; }
        }

        public string FilterValue
        {
            get { return mFilterValue; }
            set { mFilterValue = value; }
        }
    }
    /// <summary>
    /// 如果值不为空，则可见
    /// </summary>
    public class NullToVisibility : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(Visibility))
            {
                // Hidden rather than Collapsed, so the element keeps its layout space while the
                // value is null.
                return value == null ? Visibility.Hidden : Visibility.Visible;
            }
            else return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
    /// <summary>
    /// 如果值不为空，则不可见
    /// </summary>
    public class NotNullToVisibility : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(Visibility))
            {
                // The mirror of NullToVisibility: a null value shows the element and any non-null
                // value hides it, still keeping its space.
                return value == null ? Visibility.Visible : Visibility.Hidden;
            }
            else return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
    /// <summary>
    /// 如果值为False不可见 默认将值false true转换为 Collapsed  Visible 
    /// </summary>
    public class BoolToVisibilityCollapsed : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(Visibility))
            {
                // The unboxing cast requires a boxed bool, so a null or non-bool value throws here
                // instead of being passed through.
                return (bool)value == false ? Visibility.Collapsed : Visibility.Visible;
            }
            else
                return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
    /// <summary>
    /// 如果等于0可见 R:Collapsed T:Visible
    /// </summary>
    public class IntEqualZeroToVisibility : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without parameter "R", 0 gives Visible and any other value gives Collapsed; with "R"
            // the result is inverted, so 0 gives Collapsed and 5 gives Visible. The value must be
            // a boxed int, so a long or double fails the cast.
            if (targetType == typeof(Visibility) && (parameter as string) != "R")
            {
                return (int)value == 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (targetType == typeof(Visibility) && (parameter as string) == "R")
            {
                return (int)value == 0 ? Visibility.Collapsed : Visibility.Visible;
            }
            else
                return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
    /// <summary>
    /// 如果大于0可见
    /// </summary>
    public class IntGreaterZeroToVisibility : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(Visibility))
            {
                // Negative values collapse like zero: -1 gives Collapsed and 1 gives Visible.
                return (int)value > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            else
                return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
    /// <summary>
    /// 如果值为False不可见 默认将值false true转换为 Hidden Visible
    /// </summary>
	public class BoolToVisibility : IValueConverter
	{
		#region IValueConverter 成员

        /// <summary>
        /// Static helper for code-behind that gives the same Visible/Hidden result as the converter
        /// without needing a binding.
        /// </summary>
        static public Visibility Convert(Boolean blnBool)
        {
            if (blnBool == true) return Visibility.Visible;
            else return Visibility.Hidden;
        }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (targetType == typeof(Visibility))
			{
				// Uses Hidden, not Collapsed, so false keeps the element's space;
				// BoolToVisibilityCollapsed is the variant that frees it.
				if ((bool)value == true) return Visibility.Visible;
				else
				return Visibility.Hidden;
			}
			else
				return value;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}

		#endregion
	}
}
