/*
 * Records where a bound property sits: its property path, a binding route path, and the header and
 * group of its control. The live BindingObject is left out of JSON, so the serialized form holds
 * only the four strings under the short keys PP, BP, HN and GN, and CheckPanel matches a panel
 * whose header, group and property path all equal them.
 */
using ConfigCreate.Controls;
using Newtonsoft.Json;
using System.Reflection;

namespace ConfigCreate;

public struct DynamicBindingRoutePath
{
    [JsonIgnore]
    public object BindingObject;

    /// <summary>
    /// 绑定对象的属性路径
    /// </summary>
    [JsonProperty("PP")]
    public string PropertyPath = string.Empty;

    /// <summary>
    /// 目标绑定控件所在的对象及该对象的属性路径
    /// </summary>
    [JsonProperty("BP")]
    public string BindingRoutePath = string.Empty;

    /// <summary>
    /// 控件所在的标题
    /// </summary>
    [JsonProperty("HN")]
    public string HeaderName = string.Empty;

    /// <summary>
    /// 控件所在的组名
    /// </summary>
    [JsonProperty("GN")]
    public string GroupName = string.Empty;

    public DynamicBindingRoutePath(object binding_object, string property_path, string binding_route_path,
        string header_name, string group_name)
    {
        BindingObject = binding_object;
        PropertyPath = property_path;
        BindingRoutePath = binding_route_path;
        HeaderName = header_name;
        GroupName = group_name;
    }

    /// <summary>
    /// 设置值
    /// </summary>
    /// <param name="binding_object">绑定对象实例</param>
    /// <param name="value">值</param>
    public void SetValue(object? binding_object, object? value)
    {
        // PropertyPath is looked up on the passed object's runtime type, not on BindingObject; a
        // null object or missing property changes nothing, while a wrongly typed value makes
        // PropertyInfo.SetValue throw.
        if (binding_object != null)
        {
            var pi = binding_object.GetType().GetProperty(PropertyPath);
            if (pi != null)
            {
                pi.SetValue(binding_object, value);
            }
        }
    }

    public bool CheckPanel(CreateControlBasePanel panel)
    {
        return panel.GroupHeader.HeaderName == HeaderName &&
               panel.GroupHeader.GroupName == GroupName &&
               panel.PropertyPath == PropertyPath;
    }
}
