// Stand-in for the HandyControl package, which is not served here: a plain WPF text box.
namespace HandyControl.Controls;

public class TextBox : System.Windows.Controls.TextBox
{
}
