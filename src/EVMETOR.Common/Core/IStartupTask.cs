namespace EVMETOR.Core
{
    /// <summary>
    /// 启动任务，按 Order 从小到大执行
    /// </summary>
    public interface IStartupTask
    {
        /// <summary>
        /// 启动优先级
        /// </summary>
        int Order { get; }

        /// <summary>
        /// 获取描述
        /// </summary>
        string Description { get; }

        /// <summary>
        /// 执行操作
        /// </summary>
        void Execute();
    }
}
