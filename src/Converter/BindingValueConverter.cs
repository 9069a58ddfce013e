/*
 * Shows a fixed placeholder text when a bound value is null or prints as empty, passes other
 * values through unchanged, and converts back to null.
 */
using System.Globalization;
using System.Windows.Data;

namespace ConfigCreate.Converter;

public class BindingValueConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null || string.IsNullOrEmpty(value.ToString()))
            return "[未绑定]";
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return null;
    }
}
