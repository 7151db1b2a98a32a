/*
 * A selectable database version together with its default database name, account and password.
 */
namespace DataConverter.Core.Model
{
    /// <summary>
    /// 数据库版本及其默认数据库名、账号、密码
    /// </summary>
    public class VersionInfo
    {
        public string VersionName { get; set; }

        public string DBName { get; set; }

        public string DBAccount { get; set; }

        public string DBPassWord { get; set; }
    }
}
