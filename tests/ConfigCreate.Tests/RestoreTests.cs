/*
 * Checks how LoadCreateConfig fills a settings object from a saved file: each test writes a JSON
 * list of GroupHeaderObject entries into the Config folder under the base directory, loads it into
 * a fresh instance and compares the properties. Settings has one property per kind of value the
 * loader converts, plus a get-only one; the other two classes test when an empty title throws.
 * Each test writes its own file name, so they share only the folder.
 */
using ConfigCreate;
using ConfigCreate.Model;
using Newtonsoft.Json;
using Xunit;

namespace ConfigCreate.Tests;

public enum Mode
{
    Slow,
    Fast,
    Auto
}

/// <summary>
/// The first test writes this file name and loads with no path, so the file is found through this
/// attribute.
/// </summary>
[CreateConfigPath("restore_test.json")]
public class Settings
{
    [CreateTextBox("常规", "基本", "名称")]
    public string Name { get; set; } = "默认";

    [CreateTextBox("常规", "基本", "备注")]
    public string Note { get; set; } = string.Empty;

    [CreateNumeric("常规", "基本", "端口")]
    public int Port { get; set; } = 80;

    [CreateNumeric("常规", "基本", "比例")]
    public double? Ratio { get; set; }

    [CreateToggleButton("常规", "基本", "启用")]
    public bool Enabled { get; set; }

    [CreateComboBox("常规", "模式", "模式")]
    public Mode Mode { get; set; }

    [CreateMultipleComboBox("常规", "模式", "可选模式")]
    public List<Mode> Modes { get; set; } = new List<Mode>();

    [CreateDatePicker("常规", "时间", "开始日期")]
    public DateTime Start { get; set; }

    [CreateOpenFile("文件", "输入", "输入文件", IsMultiselect = true)]
    public List<string> Files { get; set; } = new List<string>();

    /// <summary>
    /// Get-only: the mismatch test writes 2.0 for it and expects 1.0 to stay.
    /// </summary>
    [CreateTextBox("常规", "基本", "版本")]
    public string Version { get; } = "1.0";
}

public class EmptyTitleSettings
{
    [CreateTextBox("常规", "基本", "")]
    public string Name { get; set; } = string.Empty;
}

public class CustomControlSettings
{
    [CreateCustomControl("常规", "基本")]
    public Target Device { get; set; } = new Target();
}

public class RestoreTests
{
    /// <summary>
    /// The folder a relative path given to LoadCreateConfig is resolved against, as the third test
    /// shows.
    /// </summary>
    private static readonly string ConfigFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");

    // Writes the file the way ControlContentPanel.SaveConfigFile does: one entry per field, keyed
    // by header, group and property name.
    private static string WriteConfig(string file_name, params (string header, string group, string name, object? value)[] entries)
    {
        Directory.CreateDirectory(ConfigFolder);
        var path = Path.Combine(ConfigFolder, file_name);
        var list = entries.Select(it => new GroupHeaderObject { GroupHeader = new GroupHeader(it.header, it.group, it.name), Value = it.value! }).ToList();
        // Newtonsoft writes enums as numbers by default, so Mode.Auto is stored as 2 and the
        // loader must turn that number back into Mode; Start is stored as date text.
        File.WriteAllText(path, JsonConvert.SerializeObject(list));
        return path;
    }

    [Fact]
    public void LoadCreateConfig_restores_every_field_with_its_type()
    {
        var start = new DateTime(2026, 3, 14, 0, 0, 0);
        // The Note value looks like a date but must come back as the same string, since Note is a
        // string property.
        WriteConfig("restore_test.json",
            ("常规", "基本", "Name", "服务器"),
            ("常规", "基本", "Note", "2024-01-02T03:04:05"),
            ("常规", "基本", "Port", 8080),
            ("常规", "基本", "Ratio", 0.75),
            ("常规", "基本", "Enabled", true),
            ("常规", "模式", "Mode", Mode.Auto),
            ("常规", "模式", "Modes", new List<Mode> { Mode.Fast, Mode.Auto }),
            ("常规", "时间", "Start", start),
            ("文件", "输入", "Files", new List<string> { @"C:\a.txt", @"C:\b.txt" }));

        var settings = new Settings();
        settings.LoadCreateConfig();

        Assert.Equal("服务器", settings.Name);
        Assert.Equal("2024-01-02T03:04:05", settings.Note);
        Assert.Equal(8080, settings.Port);
        Assert.Equal(0.75, settings.Ratio);
        Assert.True(settings.Enabled);
        Assert.Equal(Mode.Auto, settings.Mode);
        Assert.Equal(new List<Mode> { Mode.Fast, Mode.Auto }, settings.Modes);
        Assert.Equal(start, settings.Start);
        Assert.Equal(new List<string> { @"C:\a.txt", @"C:\b.txt" }, settings.Files);
    }

    [Fact]
    public void LoadCreateConfig_writes_only_matching_writable_fields()
    {
        // Each entry misses in one way: wrong header, wrong group, unknown name, a get-only
        // property, and a null value for a nullable one.
        var path = WriteConfig("restore_mismatch.json",
            ("其他", "基本", "Name", "错误的标头"),
            ("常规", "其他", "Port", 1),
            ("常规", "基本", "Port2", 2),
            ("常规", "基本", "Version", "2.0"),
            ("常规", "基本", "Ratio", null));

        // Ratio starts at 0.5 so the null check proves the null entry was written, not just left
        // alone.
        var settings = new Settings { Ratio = 0.5 };
        settings.LoadCreateConfig(path);

        Assert.Equal("默认", settings.Name);
        Assert.Equal(80, settings.Port);
        Assert.Equal("1.0", settings.Version);
        Assert.Null(settings.Ratio);
    }

    [Fact]
    public void LoadCreateConfig_resolves_a_relative_path_under_Config_and_ignores_a_missing_file()
    {
        WriteConfig("restore_relative.json", ("常规", "基本", "Port", 9000));

        var settings = new Settings();
        settings.LoadCreateConfig("restore_relative.json");
        Assert.Equal(9000, settings.Port);

        var untouched = new Settings();
        // A missing file throws nothing and leaves every default.
        untouched.LoadCreateConfig("restore_missing.json");
        Assert.Equal(80, untouched.Port);
        Assert.Equal("默认", untouched.Name);
    }

    [Fact]
    public void LoadCreateConfig_requires_a_title_only_where_CheckTitle_is_true()
    {
        var path = WriteConfig("restore_empty_title.json",
            ("常规", "基本", "Name", "x"),
            ("常规", "基本", "Device", new Target { Address = "10.0.0.8" }));

        // The throw comes from the empty title; the same file then loads into
        // CustomControlSettings, whose attribute takes no title.
        var err = Assert.Throws<ConfigException>(() => new EmptyTitleSettings().LoadCreateConfig(path));
        Assert.Equal("标题不能为空", err.Message);

        var custom = new CustomControlSettings();
        custom.LoadCreateConfig(path);
        Assert.Equal("10.0.0.8", custom.Device.Address);
    }
}
