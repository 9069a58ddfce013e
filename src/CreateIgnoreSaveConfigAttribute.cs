using System;

namespace ConfigCreate
{
    /// <summary>
    /// 忽略不保存到文件
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CreateIgnoreSaveConfigAttribute : Attribute
    {
    }
}
