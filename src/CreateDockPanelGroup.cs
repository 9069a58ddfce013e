using System;
using System.Windows.Controls;

namespace ConfigCreate
{
    /// <summary>
    /// Ui布局dock分组
    /// dock说明
    /// 若该分组包含4个put并设置为Left时
    /// 在Left的g1包裹put1,则put1为从左至右
    /// 在Left的g1中包含g2,g2包含put2则put2为从上至下
    /// 在Left的g2中包含g3,g3包含put3则put2为从上至下
    /// 在Left的g3中如果还有其他普通父级dockpanel则为普通父子关系
    /// 若没有则放置到最后一个put右侧
    /// 总结为只放明确的Left,都是从左至右,放明确的Top,都是从上至下
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class CreateDockPanelGroup : Attribute
    {
        /// <summary>
        /// Ui布局类型构造
        /// </summary>
        /// <param name="dock">dock属性</param>
        public CreateDockPanelGroup(Dock dock)
        {
            // The constructor argument always overwrites the Top initializer, so Top only matters
            // if that initializer is read elsewhere. GroupWidth and GroupHeight stay NaN unless
            // set, meaning automatic size in WPF. AllowMultiple lets one property carry several
            // groups.
            Dock = dock;
        }

        /// <summary>
        /// 设置该分组方向
        /// </summary>
        public Dock Dock { get; set; } = Dock.Top;

        /// <summary>
        /// 设置dock方位Width
        /// </summary>
        public double GroupWidth { get; set; } = double.NaN;

        /// <summary>
        /// 设置dock方位Height
        /// </summary>
        public double GroupHeight { get; set; } = double.NaN;

        /// <summary>
        /// 设置父级边界DockPanelKey
        /// </summary>
        public string ParentKey { get; set; }
    }
}
