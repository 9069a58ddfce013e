using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建IpAddressBox用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateIpAddressTextBoxAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 创建IpAddressBox用属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreateIpAddressTextBoxAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }

        /// <summary>
        /// 设置只读属性
        /// </summary>
        public bool IsReadOnly { get; set; }
    }
}
