/*
 * Names each kind of control a settings panel can place, from text and number editors to a label
 * and a custom control.
 */
namespace ConfigCreate
{
    /// <summary>
    /// 面板内的控件类型
    /// </summary>
    public enum ControlType
    {
        TextBox,
        NumericUpDown,
        ToggleButton,
        PasswordBox,
        ComboBox,
        DatePicker,
        DateTimePicker,
        CheckComboBox,
        IpAddressTextBox,
        OpenFile,
        MultiOpenFile,
        SaveFile,
        OpenFolder,
        Label,
        CustomControl
    }
}
