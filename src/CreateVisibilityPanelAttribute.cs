/*
 * Property attribute, allowed several times on one property, that pairs a related property name
 * with a value to compare against. IsReversal inverts the outcome, and header and group names are
 * optional. Both constructor arguments are required, and nothing is assigned until both checks
 * pass.
 */
using System;

namespace ConfigCreate
{
    /// <summary>
    ///根据关联属性对象检查值是否匹配来逆转控件显示
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class CreateVisibilityPanelAttribute : Attribute
    {
        /// <summary>
        /// 根据关联属性对象检查值是否匹配来控制控件显示
        /// </summary>
        /// <param name="relevance_propertie_name">关联属性名</param>
        /// <param name="check_value">检查对比值</param>
        /// <exception cref="ConfigException">关联属性对象值检查值</exception>
        public CreateVisibilityPanelAttribute(string relevance_propertie_name, object check_value)
        {
            // The name is checked first, so when both arguments are missing, the name error is the
            // one thrown.
            if (string.IsNullOrEmpty(relevance_propertie_name))
            {
                throw new ConfigException("检查属性名不能为空");
            }
            // Only null is refused; any other object, including 0 or false, is accepted as a check
            // value.
            if (check_value == null)
            {
                throw new ConfigException("检查对比值不能为空");
            }

            RelevancePropertieName = relevance_propertie_name;
            CheckValue = check_value;
        }

        /// <summary>
        /// 关联属性名
        /// </summary>
        public string RelevancePropertieName { get; set; }

        /// <summary>
        /// 关联属性匹配检查值
        /// </summary>
        public object CheckValue { get; set; }

        /// <summary>
        /// 是否逆转关联控件显示,
        /// 若为true 则控制控件显示与前置条件相反
        /// </summary>
        public bool IsReversal { get; set; }

        /// <summary>
        /// 同类关联检查头名
        /// </summary>
        public string RelevanceHeaderName { get; set; }

        /// <summary>
        /// 同类关联检查组名
        /// </summary>
        public string RelevanceGroupName { get; set; }
    }
}
