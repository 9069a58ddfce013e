// Stand-in for the HandyControl package, which is not served here: a plain WPF number box.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace HandyControl.Controls;

/// <summary>
/// The user types a number, or steps it by Increment with the two buttons; Value stays within
/// Minimum and Maximum and is rounded to DecimalPlaces when that is set.
/// </summary>
public class NumericUpDown : UserControl
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value), typeof(double), typeof(NumericUpDown),
        new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            (d, e) => ((NumericUpDown)d).OnValueChanged(),
            (d, v) => ((NumericUpDown)d).Coerce((double)v)));

    private readonly TextBox box = new() { VerticalContentAlignment = VerticalAlignment.Center };
    private readonly RepeatButton up = new() { Content = "▲", FontSize = 8 };
    private readonly RepeatButton down = new() { Content = "▼", FontSize = 8 };
    private double minimum = double.MinValue;
    private double maximum = double.MaxValue;
    private int? decimal_places;
    private string? value_format;

    public NumericUpDown()
    {
        up.Click += (s, e) => Value += Increment;
        down.Click += (s, e) => Value -= Increment;
        box.LostFocus += (s, e) => Commit();
        box.KeyDown += (s, e) =>
        {
            if (e.Key == Key.Enter)
                Commit();
        };
        var buttons = new UniformGrid { Rows = 2, Children = { up, down } };
        DockPanel.SetDock(buttons, Dock.Right);
        Content = new DockPanel { Children = { buttons, box } };
        ShowValue();
    }

    public event EventHandler? ValueChanged;

    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>
    /// Minimum, Maximum, Increment, DecimalPlaces, ValueFormat and IsReadOnly are plain fields
    /// here, so a binding or a style cannot set them. In HandyControl they are dependency
    /// properties.
    /// </summary>
    public double Minimum
    {
        get => minimum;
        set { minimum = value; CoerceValue(ValueProperty); }
    }

    public double Maximum
    {
        get => maximum;
        set { maximum = value; CoerceValue(ValueProperty); }
    }

    public double Increment { get; set; } = 1;

    public int? DecimalPlaces
    {
        get => decimal_places;
        set { decimal_places = value; CoerceValue(ValueProperty); ShowValue(); }
    }

    public string? ValueFormat
    {
        get => value_format;
        set { value_format = value; ShowValue(); }
    }

    public bool IsReadOnly
    {
        get => box.IsReadOnly;
        set { box.IsReadOnly = value; up.IsEnabled = down.IsEnabled = !value; }
    }

    private double Coerce(double value)
    {
        value = Math.Max(minimum, Math.Min(maximum, value));
        return decimal_places.HasValue ? Math.Round(value, decimal_places.Value) : value;
    }

    private void OnValueChanged()
    {
        ShowValue();
        ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    private void ShowValue()
    {
        box.Text = Value.ToString(value_format ?? (decimal_places.HasValue ? "F" + decimal_places : "G"));
    }

    // Text that is not a number is dropped and the box shows the value again.
    private void Commit()
    {
        if (double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var value))
            Value = value;
        ShowValue();
    }
}
