using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建TextBox用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateTextBoxAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 创建TextBox用属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreateTextBoxAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }

        /// <summary>
        /// 水印文字
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// 文本长度
        /// </summary>
        public int? TextLenght { get; set; } = null;

        /// <summary>
        /// 是否为只读
        /// </summary>
        public bool IsReadonly { get; set; }

        /// <summary>
        /// 是否显示清空按钮
        /// </summary>
        public bool ShowClearButton { get; set; } = true;

        /// <summary>
        /// 是否允许换行
        /// </summary>
        public bool IsMultiline { get; set; }

        /// <summary>
        /// 文本编辑器框高度
        /// 只有IsMultiline为true的时候才有效
        /// </summary>
        public double Height { get; set; } = 60;
    }
}
