/*
 * Holds one database's connection settings for UI binding. Setting DBAddress, DBPort, DBName or
 * DBAccount raises PropertyChanged through NotifyObject, while VersionName, DBPassWord and
 * DBInitSuccess are plain properties that raise nothing. UserSetting keeps one instance for the
 * source and one for the target, and DBOperater takes the address and port only from the source.
 */
namespace DataConverter.Core.Model
{
    /// <summary>
    /// 数据库配置
    /// </summary>
    public class DBSetting : NotifyObject
    {
        private string _dbAddress;
        private string _dbPort;
        private string _dbName;
        private string _dbAccount;

        /// <summary>
        /// 数据库版本
        /// </summary>
        public string VersionName { get; set; }

        /// <summary>
        /// 服务器地址
        /// </summary>
        public string DBAddress
        {
            get { return _dbAddress; }
            // CallerMemberName supplies "DBAddress" as the changed property name.
            set { _dbAddress = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 端口
        /// </summary>
        public string DBPort
        {
            get { return _dbPort; }
            set { _dbPort = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 数据库名
        /// </summary>
        public string DBName
        {
            get { return _dbName; }
            set { _dbName = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string DBAccount
        {
            get { return _dbAccount; }
            set { _dbAccount = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string DBPassWord { get; set; }

        /// <summary>
        /// 连接并检查成功
        /// </summary>
        public bool DBInitSuccess { get; set; }
    }
}
