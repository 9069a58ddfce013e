using System;

namespace ConfigCreate.Attributes
{
    /// <summary>
    /// 创建控件用属性的基类
    /// </summary>
    public abstract class CreateBaseAttribute : Attribute
    {
        private int? group_index;
        private int? header_index;

        /// <summary>
        /// 创建控件用属性的基类
        /// </summary>
        /// <param name="header_name">标头名</param>
        /// <param name="group_name">分组名</param>
        /// <param name="title">标题</param>
        protected CreateBaseAttribute(string header_name, string group_name, string title)
        {
            // CheckTitle is read here, in the base constructor; an override's initializer has
            // already run by then, so the text block and custom control markers skip the check.
            if (CheckTitle && string.IsNullOrEmpty(title))
            {
                throw new ConfigException("标题不能为空");
            }
            HeaderName = header_name;
            GroupName = group_name;
            Title = title;
        }

        /// <summary>
        /// 标头名
        /// </summary>
        public string HeaderName { get; }

        /// <summary>
        /// 分组名
        /// </summary>
        public string GroupName { get; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// 分组排序,未设置时为int.MaxValue,与未设置排序的组相同
        /// </summary>
        public int GroupIndex
        {
            get => group_index ?? int.MaxValue;
            set => group_index = value;
        }

        /// <summary>
        /// 标头排序,未设置时为int.MaxValue,与未设置排序的标头相同
        /// </summary>
        public int HeaderIndex
        {
            get => header_index ?? int.MaxValue;
            set => header_index = value;
        }

        /// <summary>
        /// 分组排序,未设置时为null
        /// </summary>
        public int? GetGroupIndex => group_index;

        /// <summary>
        /// 标头排序,未设置时为null
        /// </summary>
        public int? GetHeaderIndex => header_index;

        /// <summary>
        /// 是否为必填项
        /// </summary>
        public bool Necessary { get; set; }

        /// <summary>
        /// 控件说明
        /// </summary>
        public string Remark { get; set; } = string.Empty;

        /// <summary>
        /// 是否检查TitleAttribute
        /// </summary>
        protected virtual bool CheckTitle { get; set; } = true;
    }
}
