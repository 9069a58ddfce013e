using System;

namespace ConfigCreate
{
    /// <summary>
    /// 配置异常
    /// </summary>
    public class ConfigException : Exception
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="message">错误内容</param>
        public ConfigException(string message):base (message)
        {
        }
    }
}
