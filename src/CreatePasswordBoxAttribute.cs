using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建密码框用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreatePasswordBoxAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 创建密码框用属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreatePasswordBoxAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }

        /// <summary>
        /// 水印文字
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// 密码长度
        /// </summary>
        public int? PasswordLength { get; set; } = null;

        /// <summary>
        /// 密码显示替代符号
        /// </summary>
        public char? PasswordChar { get; set; } = null;

        /// <summary>
        /// 是否显示“眼睛”按钮
        /// 显示明文或密文的
        /// </summary>
        public bool ShowEyeButton { get; set; } = true;

        /// <summary>
        /// 是否显示清空按钮
        /// </summary>
        public bool ShowClearButton { get; set; } = true;
    }
}
