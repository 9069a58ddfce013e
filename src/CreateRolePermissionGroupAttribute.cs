using System;

namespace ConfigCreate
{
    /// <summary>
    /// 创建权限控件用属性
    /// Navigation
    /// Property
    /// PropertyCollection
    /// 只需在一个页面声名该属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class CreateRolePermissionGroupAttribute : Attribute
    {
        /// <summary>
        /// 指定角色权限
        /// </summary>
        public CreateRolePermissionGroupAttribute(string role_name)
        {
            // Null and empty role names raise ConfigException, but whitespace-only names pass this
            // check. AllowMultiple permits one marker per role on the same property, each with its
            // own permission type.
            if (string.IsNullOrEmpty(role_name))
            {
                throw new ConfigException("角色名不能为空");
            }

            RoleName = role_name;
        }

        /// <summary>
        /// 指定角色权限
        /// </summary>
        public string RoleName { get; set; }

        /// <summary>
        /// 权限控制类型
        /// </summary>
        public RolePermissionType PermissionType { get; set; }
    }
}
