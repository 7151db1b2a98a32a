/*
 * Builds a SQL Server connection string with SQL login from the address, optional port, database
 * name, user and password. ToString returns an empty string when any of address, name, user or
 * password is blank, which signals incomplete settings.
 */
using System;

namespace EVMETOR.DataConverter.ViewModels
{
    public class DatabaseConfigModel
    {
        /// <summary>
        /// 数据库地址
        /// </summary>
        public string DbAddress { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public string DbName { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 返回数据库连接字符串
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(this.DbAddress)
                || string.IsNullOrWhiteSpace(this.DbName)
                || string.IsNullOrWhiteSpace(this.UserName)
                || string.IsNullOrWhiteSpace(this.Password))
            {
                return string.Empty;
            }

            // The port is appended after a comma only when it is given and the address has no
            // comma after its first character: "srv" with port "1433" gives "srv,1433", while
            // "srv,1500" is kept as it is.
            return string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};Integrated Security=False;Persist Security Info=False;",
                (!string.IsNullOrWhiteSpace(this.Port) && this.DbAddress.IndexOf(",") <= 0) ? string.Format("{0},{1}", this.DbAddress, this.Port) : this.DbAddress,
                this.DbName,
                this.UserName,
                this.Password);
        }
    }
}
