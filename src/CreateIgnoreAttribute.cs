using System;

namespace ConfigCreate
{
    /// <summary>
    /// 忽略不显示属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateIgnoreAttribute : Attribute
    {
    }
}
