// Stand-in for the HandyControl package, which is not served here: a plain WPF multi-select list.
using System.Windows;
using System.Windows.Controls;

namespace HandyControl.Controls;

/// <summary>
/// A list box whose CheckComboBoxPlus style adds a select-all and a clear button
/// (PART_SelectAll, PART_Clear), shown by ShowSelectAllButton and ShowClearButton.
/// </summary>
public class CheckComboBox : ListBox
{
    public static readonly DependencyProperty ShowSelectAllButtonProperty = DependencyProperty.Register(
        nameof(ShowSelectAllButton), typeof(bool), typeof(CheckComboBox), new PropertyMetadata(false));

    public static readonly DependencyProperty ShowClearButtonProperty = DependencyProperty.Register(
        nameof(ShowClearButton), typeof(bool), typeof(CheckComboBox), new PropertyMetadata(false));

    public bool ShowSelectAllButton
    {
        get => (bool)GetValue(ShowSelectAllButtonProperty);
        set => SetValue(ShowSelectAllButtonProperty, value);
    }

    public bool ShowClearButton
    {
        get => (bool)GetValue(ShowClearButtonProperty);
        set => SetValue(ShowClearButtonProperty, value);
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        if (GetTemplateChild("PART_SelectAll") is Button select_all)
            select_all.Click += (s, e) => SelectAll();
        if (GetTemplateChild("PART_Clear") is Button clear)
            clear.Click += (s, e) => UnselectAll();
    }
}
