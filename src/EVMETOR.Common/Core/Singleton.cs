/*
 * Keeps one T per closed generic type, created with its parameterless constructor on the first
 * read of Instance. Every read takes the lock, so concurrent first reads get the same object.
 */
namespace EVMETOR.Core
{
    /// <summary>
    /// 全局唯一实例，首次访问时创建
    /// </summary>
    public static class Singleton<T> where T : class, new()
    {
        private static readonly object _lock = new object();
        private static T _instance;

        public static T Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                        _instance = new T();
                    return _instance;
                }
            }
        }
    }
}
