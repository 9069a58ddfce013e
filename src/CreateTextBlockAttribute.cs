using ConfigCreate.Attributes;
using System;
using System.Windows;
using System.Windows.Media;

namespace ConfigCreate
{
    /// <summary>
    /// 创建文本块用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateTextBlockAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 创建文本块用属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        public CreateTextBlockAttribute(string header_name, string group_name) : base(header_name, group_name, string.Empty)
        {
        }

        /// <summary>
        /// 样式Key
        /// </summary>
        public string StyleKey { get; set; }

        /// <summary>
        /// 水平对齐方式
        /// </summary>
        public HorizontalAlignment HorizontalAlignment { get; set; }

        /// <summary>
        /// 字体大小
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// 字体颜色
        /// </summary>
        public string ForegroundColor { get; set; }

        /// <summary>
        /// 字体颜色
        /// </summary>
        internal Brush Foreground => string.IsNullOrWhiteSpace(ForegroundColor) ?
             null :
             new BrushConverter().ConvertFromString(ForegroundColor) as SolidColorBrush;

        /// <summary>
        /// 背景颜色
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// 背景颜色
        /// </summary>
        internal Brush Background => string.IsNullOrWhiteSpace(BackgroundColor) ?
             null :
             new BrushConverter().ConvertFromString(BackgroundColor) as SolidColorBrush;

        /// <summary>
        /// 字体粗细
        /// Thin 最细 
        /// ExtraLight 超细
        /// Light 细
        /// Normal 正常
        /// Bold 粗体
        /// UltraBold 超粗
        /// Black 黑体
        /// </summary>
        public string FontWeight { get; set; }

        /// <summary>
        /// 字体名称
        /// </summary>
        public string FontFamily { get; set; }

        /// <summary>
        /// 是否检查TitleAttribute
        /// </summary>
        protected override bool CheckTitle { get; set; } = false;
    }
}
