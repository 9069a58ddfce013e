using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建ComboBox用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateComboBoxAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 创建ComboBox用属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreateComboBoxAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }

        /// <summary>
        /// 指定显示项集合属性名
        /// 若为空时则以枚举类型项显示为项
        /// 若指定则以集合属性值显示为选择项
        /// </summary>
        public string ItemListPropertyName { get; set; }
    }
}
