using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建告示文本编辑器用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateEditNotificationPanelAttribute : Attribute
    {
        /// <summary>
        /// 颜色定义
        /// </summary>
        public string Definition { get; set; }
    }
}
