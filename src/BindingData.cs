namespace ConfigCreate;

/// <summary>
/// Tree node handed to a binding panel; RoutePath identifies the bind target and NodeName is its
/// display text.
/// </summary>
public class BindingData
{
    /// <summary>
    /// 子节点
    /// </summary>
    public List<BindingData>? ChildNodes { get; set; }

    /// <summary>
    /// 节点名
    /// </summary>
    public string NodeName { get; set; } = string.Empty;

    /// <summary>
    /// 绑定的路由路径
    /// </summary>
    public string RoutePath { get; set; } = string.Empty;
}
