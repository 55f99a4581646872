using System;
using System.Globalization;
using System.Windows.Data;

namespace nordeTia.DynamikLight.Converters
{
    /// <summary>
    /// true becomes false and back, both ways (e.g. the English radio button bound to IsChinese).
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : Binding.DoNothing;
        }
    }
}
