namespace ConfigCreate
{
    /// <summary>
    /// 参数自检,点击确定时调用
    /// </summary>
    public interface ICheckParameters
    {
        /// <summary>
        /// 检查参数
        /// </summary>
        /// <returns>错误内容,有效时为空</returns>
        string CheckParametersValid();
    }
}
