// Stand-in for the HandyControl package, which is not served here: a plain WPF box in which the
// date and the time are typed together.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace HandyControl.Controls;

/// <summary>
/// The text is read in DateTimeFormat, or failing that in any form the culture knows; an empty
/// box clears SelectedDateTime, other text that is not a date is dropped.
/// </summary>
public class DateTimePicker : UserControl
{
    public static readonly DependencyProperty SelectedDateTimeProperty = DependencyProperty.Register(
        nameof(SelectedDateTime), typeof(DateTime?), typeof(DateTimePicker),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            (d, e) => ((DateTimePicker)d).OnSelectedDateTimeChanged()));

    private readonly TextBox box = new() { VerticalContentAlignment = VerticalAlignment.Center };
    private string date_time_format = "yyyy-MM-dd HH:mm:ss";

    public DateTimePicker()
    {
        box.LostFocus += (s, e) => Commit();
        box.KeyDown += (s, e) =>
        {
            if (e.Key == Key.Enter)
                Commit();
        };
        Content = box;
    }

    public event EventHandler? SelectedDateTimeChanged;

    public DateTime? SelectedDateTime
    {
        get => (DateTime?)GetValue(SelectedDateTimeProperty);
        set => SetValue(SelectedDateTimeProperty, value);
    }

    public string DateTimeFormat
    {
        get => date_time_format;
        set { date_time_format = value; ShowValue(); }
    }

    private void OnSelectedDateTimeChanged()
    {
        ShowValue();
        SelectedDateTimeChanged?.Invoke(this, EventArgs.Empty);
    }

    private void ShowValue()
    {
        box.Text = SelectedDateTime?.ToString(date_time_format) ?? string.Empty;
    }

    private void Commit()
    {
        if (string.IsNullOrWhiteSpace(box.Text))
            SelectedDateTime = null;
        else if (DateTime.TryParseExact(box.Text, date_time_format, CultureInfo.CurrentCulture, DateTimeStyles.None, out var value)
            || DateTime.TryParse(box.Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value))
            SelectedDateTime = value;
        ShowValue();
    }
}
