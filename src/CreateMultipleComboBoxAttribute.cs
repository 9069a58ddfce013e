using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建多选ComboBox用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateMultipleComboBoxAttribute : CreateComboBoxAttribute
    {
        /// <summary>
        /// 创建多选ComboBox用属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreateMultipleComboBoxAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }

        /// <summary>
        /// 是否显示全选按钮
        /// </summary>
        public bool ShowSelectAllButton { get; set; } = true;

        /// <summary>
        /// 是否显示清空按钮
        /// </summary>
        public bool ShowClearButton { get; set; } = true;
    }
}
