using System.Collections.Generic;
using System.Windows;

namespace ConfigCreate
{
    /// <summary>
    /// 自定义控件的数据模板,按Key登记;未设置IsRegistered时,每个ControlContentPanel把它们复制到自身资源中
    /// </summary>
    public static class DataTemplateManager
    {
        /// <summary>
        /// 模板已由调用方自行注册(如放入Application资源)
        /// </summary>
        public static bool IsRegistered { get; set; }

        /// <summary>
        /// 登记的模板,Key为资源键(如DataTemplateKey)
        /// </summary>
        public static Dictionary<object, DataTemplate> RegList { get; } = new Dictionary<object, DataTemplate>();
    }
}
