/*
 * Property attribute that names the binding data source property and holds two switches,
 * DefaultBinding and ShowSwitchButton, both true unless set otherwise. The name is checked only in
 * the constructor; the public setter can assign any value later.
 */
using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建数据绑定面板用属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateBindingPanelAttribute : Attribute
    {
        /// <summary>
        /// 初始化类型
        /// </summary>
        /// <param name="binding_data_property_name">设置绑定属性必须设置绑定数据源属性名</param>
        public CreateBindingPanelAttribute(string binding_data_property_name)
        {
            // This uses IsNullOrWhiteSpace rather than IsNullOrEmpty, so a name made only of
            // spaces also throws ConfigException.
            if (string.IsNullOrWhiteSpace(binding_data_property_name))
            {
                throw new ConfigException("设置绑定属性必须设置绑定数据源属性名“BindingDataPropertyName”");
            }

            BindingDataPropertyName = binding_data_property_name;
        }

        /// <summary>
        /// 设置默认绑定属性名
        /// </summary>
        public string BindingDataPropertyName { get; set; }

        /// <summary>
        /// 初始化绑定数据
        /// </summary>
        public bool DefaultBinding { get; set; } = true;

        /// <summary>
        /// 是否显示切换绑定按钮
        /// </summary>
        public bool ShowSwitchButton { get; set; } = true;
    }
}
