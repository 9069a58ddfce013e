using System;

namespace ConfigCreate
{
    /// <summary>
    /// 根据前置对象检查值是否匹配逆转控件显示
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class CreateVisibilityGroupAttribute : Attribute
    {
        /// <summary>
        /// 根据前置对象检查值是否匹配控制控件显示
        /// </summary>
        /// <param name="check_value">检查对比值</param>
        /// <exception cref="ConfigException">前置属性对象值检查值</exception>
        public CreateVisibilityGroupAttribute(object check_value)
        {
            // Only null is rejected. Any non-null value, including 0, false or an empty string, is
            // kept as a valid comparison value. CheckHeaderName and CheckGroupName stay null
            // unless set, and several markers may sit on one property.
            if (check_value == null)
            {
                throw new ConfigException("检查对比值不能为空");
            }
            CheckValue = check_value;
        }

        /// <summary>
        /// 前置对象匹配检查值
        /// </summary>
        public object CheckValue { get; set; }

        /// <summary>
        /// 是否逆转关联控件显示,
        /// 若为true 则控制控件显示与前置条件相反
        /// </summary>
        public bool IsReversal { get; set; }

        /// <summary>
        /// 前置检查控件的头名
        /// </summary>
        public string CheckHeaderName { get; set; }

        /// <summary>
        /// 前置检查控件的组名
        /// </summary>
        public string CheckGroupName { get; set; }
    }
}
