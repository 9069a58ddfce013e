// Stand-in for the HandyControl package, which is not served here: a plain WPF password box
// with an eye button that shows the text, a clear button, and InfoElement.Placeholder shown while
// it is empty.
using HandyControl.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace HandyControl.Controls;

/// <summary>
/// Input is masked; every change calls VerifyFunc and, while IsSafeEnabled is false, is written
/// to UnsafePassword, which in turn fills the box when it is set from outside.
/// </summary>
public class PasswordBox : UserControl
{
    public static readonly DependencyProperty UnsafePasswordProperty = DependencyProperty.Register(
        nameof(UnsafePassword), typeof(string), typeof(PasswordBox),
        new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            (d, e) => ((PasswordBox)d).ShowPassword((string?)e.NewValue ?? string.Empty)));

    private readonly System.Windows.Controls.PasswordBox box = new() { VerticalContentAlignment = VerticalAlignment.Center };
    private readonly TextBox plain = new() { VerticalContentAlignment = VerticalAlignment.Center, Visibility = Visibility.Collapsed };
    private readonly ToggleButton eye = new() { Content = "👁" };
    private readonly Button clear = new() { Content = "×" };
    private readonly TextBlock placeholder = new() { Margin = new Thickness(3, 0, 0, 0), Foreground = Brushes.Gray, IsHitTestVisible = false, VerticalAlignment = VerticalAlignment.Center };
    private bool updating;

    public PasswordBox()
    {
        box.PasswordChanged += (s, e) => OnInput(box.Password);
        plain.TextChanged += (s, e) => OnInput(plain.Text);
        eye.Checked += (s, e) => ShowPlain(true);
        eye.Unchecked += (s, e) => ShowPlain(false);
        clear.Click += (s, e) => OnInput(string.Empty);
        var buttons = new StackPanel { Orientation = Orientation.Horizontal, Children = { eye, clear } };
        DockPanel.SetDock(buttons, Dock.Right);
        placeholder.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath(InfoElement.PlaceholderProperty), Source = this });
        Content = new DockPanel { Children = { buttons, new Grid { Children = { box, plain, placeholder } } } };
    }

    public string UnsafePassword
    {
        get => (string)GetValue(UnsafePasswordProperty);
        set => SetValue(UnsafePasswordProperty, value);
    }

    public bool IsSafeEnabled { get; set; } = true;

    public Func<string, OperationResult>? VerifyFunc { get; set; }

    public int MaxLength
    {
        get => box.MaxLength;
        set => box.MaxLength = plain.MaxLength = value;
    }

    public char PasswordChar
    {
        get => box.PasswordChar;
        set => box.PasswordChar = value;
    }

    public bool ShowEyeButton
    {
        get => eye.Visibility == Visibility.Visible;
        set => eye.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
    }

    public bool ShowClearButton
    {
        get => clear.Visibility == Visibility.Visible;
        set => clear.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
    }

    private void OnInput(string password)
    {
        if (updating)
            return;
        ShowPassword(password);
        if (!IsSafeEnabled)
            UnsafePassword = password;
        // The returned OperationResult is discarded in this stub, so no error state or message is
        // shown, unlike HandyControl, whose PasswordBox marks itself as in error from a failed
        // result.
        VerifyFunc?.Invoke(password);
    }

    private void ShowPassword(string password)
    {
        updating = true;
        if (box.Password != password)
            box.Password = password;
        if (plain.Text != password)
            plain.Text = password;
        placeholder.Visibility = password.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
        updating = false;
    }

    private void ShowPlain(bool show)
    {
        plain.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        box.Visibility = show ? Visibility.Collapsed : Visibility.Visible;
    }
}
