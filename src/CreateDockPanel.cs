using System;
using System.Windows.Controls;

namespace ConfigCreate
{
    /// <summary>
    /// 创建布局类属
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class CreateDockPanel : Attribute
    {
        /// <summary>
        /// 初始化一个新实例
        /// </summary>
        /// <param name="dock_panel_key">父级dockpanel方便查找的key</param>
        public CreateDockPanel(string dock_panel_key)
        {
            // The key is stored unchecked; null is allowed and would replace the empty-string
            // default. Width and Height stay NaN unless set, which WPF layout treats as automatic
            // size.
            DockPanelKey = dock_panel_key;
        }

        /// <summary>
        /// dockpanel方便查找的key
        /// </summary>
        public string DockPanelKey { get; set; } = string.Empty;

        /// <summary>
        /// 设置该列的方向
        /// </summary>
        public Dock Dock { get; set; }

        /// <summary>
        /// 设置Dock方位Width
        /// </summary>
        public double Width { get; set; } = double.NaN;

        /// <summary>
        /// 设置Dock方位Height
        /// </summary>
        public double Height { get; set; } = double.NaN;

        /// <summary>
        /// 设置父级边界DockPanelKey
        /// </summary>
        public string ParentKey { get; set; }
    }
}
