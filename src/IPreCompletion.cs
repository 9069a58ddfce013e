namespace ConfigCreate
{
    /// <summary>
    /// 保存前的完成处理,检查通过后、写回原始数据前调用
    /// </summary>
    public interface IPreCompletion
    {
        /// <summary>
        /// 完成处理
        /// </summary>
        void Completion();
    }
}
