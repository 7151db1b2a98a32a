namespace EVMETOR.Core
{
    /// <summary>
    /// 应用程序初始化
    /// </summary>
    public interface IInitialization
    {
        void Initialize();
    }
}
