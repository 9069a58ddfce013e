// Stand-in for the HandyControl package, which is not served here: a plain WPF text box whose
// template in Themes/Theme.xaml shows the placeholder and the clear button.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace HandyControl.Controls;

public class TextBox : System.Windows.Controls.TextBox
{
    public TextBox()
    {
        // The only button in the template is the clear button; the binding passes the empty text on.
        AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => Clear()));
    }
}
