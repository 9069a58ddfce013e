using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建文件夹选择组件属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateOpenFolderAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 创建文件夹选择组件属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreateOpenFolderAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }

        /// <summary>
        /// 文件夹查找框内说明
        /// </summary>
        public string DialogDescription { get; set; }

        /// <summary>
        /// 是否在文件夹查找框中显示新建目录按钮
        /// </summary>
        public bool ShowNewFolderButton { get; set; }

        /// <summary>
        /// 设置根目录
        /// </summary>
        public Environment.SpecialFolder RootFolder { get; set; } = Environment.SpecialFolder.Desktop;

        /// <summary>
        /// 是否只读
        /// 选中本属性则只允许选择文件夹
        /// 否则允许修改ComboBox输入框
        /// </summary>
        public bool IsReadonly { get; set; }
    }
}
