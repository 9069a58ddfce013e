using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建数字选择器用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateNumericAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 初始化一个新实例
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreateNumericAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }

        /// <summary>
        /// 最大值
        /// </summary>
        public double MaxValue { get; set; } = double.MaxValue;

        /// <summary>
        /// 增量值
        /// </summary>
        public double Increment { get; set; } = 1;

        /// <summary>
        /// 最小值
        /// </summary>
        public double MinValue { get; set; }

        /// <summary>
        /// 水印文字
        /// </summary>
        public string Placeholder { get; set; } = string.Empty;

        /// <summary>
        /// 小数位数
        /// </summary>
        public int Places { get; set; }

        /// <summary>
        /// 是否为只读
        /// </summary>
        public bool IsReadonly { get; set; }

        /// <summary>
        /// 数值显示格式
        /// </summary>
        public string ValueFormat { get; set; }

        /// <summary>
        /// 验证表达式
        /// </summary>
        public string ValidationRule { get; set; }

        /// <summary>
        /// 是否显示清空按钮
        /// </summary>
        public bool ShowClearButton { get; set; } = true;
    }
}
