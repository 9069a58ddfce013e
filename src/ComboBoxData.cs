/*
 * Pairs a display name with the value it stands for in a combo box item list.
 */
using ConfigCreate.Attributes;

namespace ConfigCreate;

public class ComboBoxData
{
    public string Name { get; set; }

    public object Value { get; set; }

    public ComboBoxData(string name, object value)
    {
        Name = name;
        Value = value;
    }
}
