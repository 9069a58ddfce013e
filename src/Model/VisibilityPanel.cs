using ConfigCreate.Controls;

namespace ConfigCreate.Model;

/// <summary>
/// 可见面板
/// </summary>
internal class VisibilityPanel
{
    /// <summary>
    /// 控制面板列表-且
    /// </summary>
    private List<CreateControlBasePanel> Panels = new List<CreateControlBasePanel>();
    /// <summary>
    /// 控制面板列表对应的值
    /// </summary>
    private List<object> Values = new List<object>();
    /// <summary>
    /// 取反
    /// </summary>
    private List<bool> IsReversal = new List<bool>();

    public VisibilityPanel(CreateControlBasePanel panel, object value, bool is_reversal)
    {
        Panels.Add(panel);
        Values.Add(value);
        IsReversal.Add(is_reversal);
    }

    /// <summary>
    /// 追加面板列表-且
    /// </summary>
    /// <param name="panel"></param>
    public void AddPanelAndValue(CreateControlBasePanel panel, object value, bool is_reversal)
    {
        Panels.Add(panel);
        Values.Add(value);
        IsReversal.Add(is_reversal);
    }

    /// <summary>
    /// 检查此面板的可见性状态
    /// </summary>
    public bool CheckVisibility()
    {
        return IsVisible();
    }

    /// <summary>
    /// True only while every panel's rule holds: it matches its paired value, or does not when
    /// that rule is inverted.
    /// </summary>
    private bool IsVisible()
    {
        for (int i = 0; i < Panels.Count; i++)
        {
            if (Panels[i].CheckValue(Values[i]) == IsReversal[i])
                return false;
        }
        return true;
    }
}
