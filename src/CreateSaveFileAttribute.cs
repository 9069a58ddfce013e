using ConfigCreate.Attributes;
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建文件保存组件属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateSaveFileAttribute : CreateBaseAttribute
    {
        /// <summary>
        /// 创建文件保存组件属性
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        public CreateSaveFileAttribute(string header_name, string group_name, string title) : base(header_name, group_name, title)
        {
        }

        /// <summary>
        /// 文件保存框标头
        /// </summary>
        public string DialogTitle { get; set; }

        /// <summary>
        /// 筛选文件类型条件
        /// eg：Excel电子表格(*.xls)|*.xls |所有文件(*.*)|*.*
        /// </summary>
        public string DialogFilter { get; set; }

        /// <summary>
        /// 是否只读
        /// 选中本属性则只允许选择文件
        /// 否则允许修改ComboBox输入框
        /// </summary>
        public bool IsReadonly { get; set; }

        /// <summary>
        /// 文件保存时创建的扩展名：
        /// <para>如果用户未包含扩展名，对话框会将该扩展名追加到文件名中。</para>
        /// <para>如果设置FileName为MyFile，而设置DefaultExt为.txt，则保存时可获得一个可命名的文件</para>
        /// <para>使用此属性会让这个优先于对话框Filter属性；</para>
        /// <para>特别注意的是：没有前置点号，默认去读取第一个设置项，点号开头了才会根据设置项Filter判断类型</para>
        /// </summary>
        public string DefaultExt { get; set; }

        /// <summary>
        /// 获取或设置包含文件对话框的初始目录。
        /// </summary>
        public string InitialDirectory { get; set; }
    }
}
