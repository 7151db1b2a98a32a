namespace DataConverter.Core.Utils
{
    /// <summary>
    /// 应用程序全局参数
    /// </summary>
    public static class App
    {
        /// <summary>
        /// 管理后台地址
        /// </summary>
        public static string ApiUrl { get; set; }
    }
}
