using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建配置文件存放路径类
    /// 特注意:如果使用父子继承的方式创建ui布局可以不设置，若不继承设置该类
    /// 点击保存时父子方式会返回一个包含所有配置的类，
    /// 过不设置本属性，点击保存时就会不知道保存到哪，会保存失败
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CreateConfigPathAttribute : Attribute
    {
        /// <summary>
        /// 创建配置文件存放路径类
        /// </summary>
        /// <param name="config_path">绝对或相对路径</param>
        public CreateConfigPathAttribute(string config_path)
        {
            // No check is made here, so a null or empty path is stored as given; per the class
            // summary, saving fails when no path is known.
            ConfigPath = config_path;
        }

        /// <summary>
        /// 保存路径
        /// </summary>
        public string ConfigPath { get; set; }
    }
}
