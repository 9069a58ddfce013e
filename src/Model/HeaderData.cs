/*
 * Holds one tab's content in concurrent dictionaries keyed by name: control groups, dock-panel
 * layout entries and per-type role visibility sets. Groups and dock entries are created on first
 * request and keep their first settings. AddDockPanelDatas later builds the visual tree from those
 * entries, so every key it follows must have been registered first.
 */
using ConfigCreate.Controls;
using System.Collections.Concurrent;
using System.Text;
using System.Windows.Controls;

namespace ConfigCreate.Model;

/// <summary>
/// tab页数据
/// </summary>
public class HeaderData
{
    private ConcurrentDictionary<string, CreateControlGroup> list = new ConcurrentDictionary<string, CreateControlGroup>();

    /// <summary>
    /// 用于排序，仅初始化时使用
    /// </summary>
    public int HeaderIndex { get; set; } = int.MaxValue;


    /// <summary>
    /// Per permission type, the role names allowed to see this tab; a type with no entry means no
    /// restriction.
    /// </summary>
    internal ConcurrentDictionary<RolePermissionType, HashSet<string>> RolePermission { get; } = new ConcurrentDictionary<RolePermissionType, HashSet<string>>();

    public HeaderData(string header_name)
    {
        this.HeaderName = header_name;
        // Ids come from one static counter shared by all instances; after a reset the next header
        // gets 1.
        HeaderId = Interlocked.Increment(ref header_id);

    }

    /// <summary>
    /// 头部名称，同一个HeaderData中的头部名称即是key也是显示名称。
    /// </summary>
    public string HeaderName { get; set; }
    /// <summary>
    /// id
    /// </summary>
    public long HeaderId { get; }

    internal static long header_id = 0;
    public static void ResetHeaderId() => header_id = 0;

    internal bool CheckRolePermission(RolePermissionType type, string? role_name)
    {
        if (string.IsNullOrEmpty(role_name))
        {
            return true;    //当前角色为空，说明可见。
        }
        if (!RolePermission.TryGetValue(type, out var collection))
        {
            return true;    //没有设置角色权限，说明可见。
        }
        // Example: if one type holds {"Admin"}, "Admin" passes and "Guest" fails for that type,
        // while any type without an entry passes everyone.
        return collection.Contains(role_name);
    }

    /// <summary>
    /// 获取组，没有则创建。
    /// </summary>
    /// <param name="group_name">组名</param>
    /// <returns>组(不为null)</returns>
    public CreateControlGroup AddOrGetGroup(string group_name, int? group_index)
    {
        // group_index is only applied when the group is created; a later call with another index
        // returns the existing group unchanged.
        return list.GetOrAdd(group_name, k =>
        {
            var group = new CreateControlGroup();
            group.Header = k;
            if (group_index.HasValue)
                group.GroupIndex = group_index.Value;
            return group;
        });
    }

    /// <summary>
    /// 尝试获取指定名称的组
    /// </summary>
    /// <param name="group_name">组名</param>
    /// <param name="group">组</param>
    /// <returns>成功或失败</returns>
    public bool TryGetGroup(string group_name, out CreateControlGroup group)
    {
        return list.TryGetValue(group_name, out group);
    }

    /// <summary>
    /// 枚举头下的组(已排序)
    /// </summary>
    /// <returns>排序后的组</returns>
    public IEnumerable<CreateControlGroup> GetGroups()
    {
        // GroupId breaks ties between groups sharing a GroupIndex.
        return list.Values.OrderBy(it => it.GroupIndex).ThenBy(it => it.GroupId);
    }

    #region DockPanel操作

    private ConcurrentDictionary<string, DockPanelData> dock_panel_list = new ConcurrentDictionary<string, DockPanelData>();

    internal DockPanelData AddOrGetDockPanelData(string dock_panel_key, Dock dock, string parent_key, double width, double height)
    {
        // Settings apply only on first creation; an empty parent_key leaves ParentKey unset, so
        // the panel attaches directly to the root panel.
        return dock_panel_list.GetOrAdd(dock_panel_key, k =>
        {
            DockPanelData data = new DockPanelData(k);
            data.Dock = dock;
            data.Width = width;
            data.Height = height;
            if (!string.IsNullOrEmpty(parent_key))
                data.ParentKey = parent_key;
            return data;
        });
    }


    internal DockPanelData AddDockPanelDatas(string parent_key, System.Windows.Controls.DockPanel root_panel)
    {
        // Recursively walks the ParentKey chain: a panel not yet created is added to its parent's
        // panel, or to root_panel at the top, and the entry for parent_key is returned.
        if (dock_panel_list.TryGetValue(parent_key, out var parent))
        {
            if (!parent.IsCreateDockPanel)
            {
                var parent_panel = parent.DockPanel;
                if (string.IsNullOrEmpty(parent.ParentKey))
                {
                    root_panel.Children.Add(parent_panel);
                }
                else
                {
                    var parent_data = AddDockPanelDatas(parent.ParentKey, root_panel);
                    parent_data.DockPanel.Children.Add(parent_panel);
                }
            }
            return parent;
        }
        else
        {
            // Thrown for a missing key at any depth of the chain, naming the tab when it has a
            // name.
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(this.HeaderName))
                sb.Append($"在 {this.HeaderName} 中");
            sb.Append($"DockPanelKey为【{parent_key}】的容器不存在");
            throw new ConfigException(sb.ToString());
        }


    }
    #endregion
}
