// Stand-in for the HandyControl package, which is not served here. These attached values are
// kept on the element; the TextBox style and the PasswordBox show InfoElement's, and the
// ToggleButtonFlip style shows StatusSwitchElement.CheckedElement.
using System.Windows;

namespace HandyControl.Controls;

public static class InfoElement
{
    public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.RegisterAttached(
        "Placeholder", typeof(string), typeof(InfoElement));

    public static readonly DependencyProperty ShowClearButtonProperty = DependencyProperty.RegisterAttached(
        "ShowClearButton", typeof(bool), typeof(InfoElement));

    public static void SetPlaceholder(DependencyObject element, string value) => element.SetValue(PlaceholderProperty, value);

    public static void SetShowClearButton(DependencyObject element, bool value) => element.SetValue(ShowClearButtonProperty, value);
}

public static class DropDownElement
{
    public static readonly DependencyProperty ConsistentWidthProperty = DependencyProperty.RegisterAttached(
        "ConsistentWidth", typeof(bool), typeof(DropDownElement));

    public static void SetConsistentWidth(DependencyObject element, bool value) => element.SetValue(ConsistentWidthProperty, value);
}

public static class StatusSwitchElement
{
    /// <summary>
    /// What a toggle button in the ToggleButtonFlip style shows while checked.
    /// </summary>
    public static readonly DependencyProperty CheckedElementProperty = DependencyProperty.RegisterAttached(
        "CheckedElement", typeof(object), typeof(StatusSwitchElement));

    public static void SetCheckedElement(DependencyObject element, object value) => element.SetValue(CheckedElementProperty, value);

    public static object GetCheckedElement(DependencyObject element) => element.GetValue(CheckedElementProperty);
}
