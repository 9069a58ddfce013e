using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建文件选择组件属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateOpenFileAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 创建文件选择组件属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreateOpenFileAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }

        /// <summary>
        /// 文件查找框标头
        /// </summary>
        public string DialogTitle { get; set; }

        /// <summary>
        /// 筛选文件类型条件
        /// eg：Excel电子表格(*.xls)|*.xls |所有文件(*.*)|*.*
        /// </summary>
        public string DialogFilter { get; set; }

        /// <summary>
        /// 是否允许多选
        /// 多选后选择项以分号;号分割, 如文件1;文件2;文件3;
        /// </summary>
        public bool IsMultiselect { get; set; }

        /// <summary>
        /// 是否只读
        /// 选中本属性则只允许选择文件
        /// 否则允许修改ComboBox输入框
        /// </summary>
        public bool IsReadonly { get; set; }
    }
}
