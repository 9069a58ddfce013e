namespace ConfigCreate
{
    /// <summary>
    /// 面板类型
    /// </summary>
    public enum ContentPanelType
    {
        /// <summary>
        /// 组按行依次排列
        /// </summary>
        SingleRow,

        /// <summary>
        /// 组按Dock停靠排列
        /// </summary>
        DockPanel
    }
}
