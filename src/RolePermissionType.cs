namespace ConfigCreate
{
    /// <summary>
    /// 权限控制类型
    /// </summary>
    public enum RolePermissionType
    {
        /// <summary>
        /// 无权限的角色不可见
        /// </summary>
        Invisible,

        /// <summary>
        /// 无权限的角色不可用
        /// </summary>
        UnEnabled
    }
}
