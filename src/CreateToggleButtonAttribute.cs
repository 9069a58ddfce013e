using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建开关按钮用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateToggleButtonAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 创建开关按钮用属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreateToggleButtonAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }

        /// <summary>
        /// CheckedText按钮处于开的时候显示内容
        /// </summary>
        public string CheckedText { get; set; }

        /// <summary>
        /// UnCheckedText按钮处于关的时候显示内容
        /// </summary>
        public string UnCheckedText { get; set; }
    }
}
