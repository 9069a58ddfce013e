/*
 * Runs the library on a sample class: each property's attribute gives a header, a group and a
 * title, and Main fills a ConfigWin from a new ExampleSettings and shows the window only if that
 * succeeds.
 */
using System.Windows;

namespace ConfigCreate.Example
{
    public enum Level
    {
        [ComboBoxItemName("低")]
        Low,
        [ComboBoxItemName("中")]
        Middle,
        [ComboBoxItemName("高")]
        High
    }

    /// <summary>
    /// 示例配置,保存在程序目录下的Config\example.json
    /// </summary>
    [CreateConfigPath("example.json")]
    public class ExampleSettings
    {
        [CreateTextBox("常规", "连接", "名称", Necessary = true)]
        public string Name { get; set; } = "示例";

        /// <summary>
        /// 65535 is the highest TCP or UDP port number.
        /// </summary>
        [CreateNumeric("常规", "连接", "端口", MaxValue = 65535)]
        public int Port { get; set; } = 8080;

        [CreateToggleButton("常规", "连接", "启用")]
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// With no initializer, Level starts at Low, the member with value 0.
        /// </summary>
        [CreateComboBox("常规", "选项", "级别")]
        public Level Level { get; set; }

        [CreateOpenFolder("常规", "选项", "输出目录")]
        public string OutputFolder { get; set; } = string.Empty;
    }

    public static class Program
    {
        /// <summary>
        /// WPF objects need a single-threaded apartment thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            _ = new Application();
            var win = new ConfigWin();
            // On failure AddControlSource has shown the error and closed the window.
            if (win.AddControlSource(new ExampleSettings()))
            {
                win.ShowDialogWin();
            }
        }
    }
}
