/*
 * Attribute that carries the display name for a selectable item; the constructor throws
 * ConfigException for a null or empty name, so ItemName is never empty after construction.
 */
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 选择项枚举名属性
    /// </summary>
    public class ComboBoxItemNameAttribute : Attribute
    {
        /// <summary>
        /// 选择项枚举名属性
        /// </summary>
        /// <param name="item_name">显示的名称</param>
        public ComboBoxItemNameAttribute(string item_name)
        {
            // Whitespace-only names still pass this check.
            if (string.IsNullOrEmpty(item_name))
            {
                throw new ConfigException("选择项内容不能为空");
            }
            ItemName = item_name;
        }
        /// <summary>
        /// 显示的名称
        /// </summary>
        public string ItemName { get; private set; }
    }
}
