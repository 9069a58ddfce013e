using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建日期选择用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateDatePickerAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 创建日期选择用属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreateDatePickerAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }
    }
}
