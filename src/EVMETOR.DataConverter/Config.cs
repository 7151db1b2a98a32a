using System.Collections.Generic;
using EVMETOR.Core;
using EVMETOR.Toolkit;

namespace DataConverter.Core
{
    /// <summary>
    /// 全局配置
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 系统菜单
        /// </summary>
        public List<MenuItem> SystemMenus { get; set; }

        /// <summary>
        /// 加载全局配置
        /// </summary>
        public static Config LoadConfig()
        {
            return Singleton<Config>.Instance;
        }
    }
}
