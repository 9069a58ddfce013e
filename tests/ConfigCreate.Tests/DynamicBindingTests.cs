using ConfigCreate;
using Xunit;

namespace ConfigCreate.Tests;

public class Target
{
    public string Address { get; set; } = string.Empty;
}

// The file of DynamicBindingRoutePath[] is not tested here: Newtonsoft reads the parameters of
// every method of the type, and CheckPanel takes a WPF control, which cannot load on this runtime.
public class DynamicBindingTests
{
    // SetValue is what UpdateDynamicBindingData calls for each route it receives.
    [Fact]
    public void SetValue_writes_the_named_property_and_leaves_objects_without_it_alone()
    {
        var binding = new DynamicBindingRoutePath(null!, "Address", "设备/地址", "常规", "连接");
        var target = new Target();
        var other = new Settings();

        binding.SetValue(target, "10.0.0.8");
        binding.SetValue(other, "10.0.0.8");

        Assert.Equal("10.0.0.8", target.Address);
        Assert.Equal("默认", other.Name);
        Assert.Equal(80, other.Port);
    }
}
