using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建自定义控件用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateCustomControlAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 创建自定义控件用属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreateCustomControlAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }

        /// <summary>
        /// 创建自定义控件用属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        public CreateCustomControlAttribute(string header_name, string group_name) : base(header_name, group_name, string.Empty)
        {
        }

        /// <summary>
        /// 是否检查TitleAttribute
        /// </summary>
        protected override bool CheckTitle { get; set; }
    }
}
