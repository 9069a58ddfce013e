using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建日期时间选择用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateDateTimePickerAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 创建日期时间选择用属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreateDateTimePickerAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }

        /// <summary>
        /// 时间显示格式
        /// </summary>
        public string DateTimeFormat { get; set; }
    }
}
