/*
 * Startup task that builds the application's menu tree: one top-level 转换工具 entry with a single
 * 数据转换 child. It stores the tree in SystemMenus of the configuration returned by
 * Config.LoadConfig. StartupTask later builds the main window from SystemMenus of the Config
 * singleton.
 */
using System.Collections.Generic;
using EVMETOR.Core;
using DataConverter.Core;
using EVMETOR.Toolkit;

namespace EVMETOR.DataConverter.Startup
{
    public class LoadSystemMenuTask : IStartupTask
    {
        /// <summary>
        /// 启动优先级
        /// </summary>
        public int Order
        {
            // Lower than StartupTask's 100, which reads the menus set here.
            get { return 0; }
        }

        /// <summary>
        /// 获取描述
        /// </summary>
        public string Description
        {
            get { return "系统功能加载"; }
        }

        /// <summary>
        /// 执行操作
        /// </summary>
        public void Execute()
        {
            var appMenus = new List<MenuItem>()
            {
                new MenuItem()
                {
                   Id="1",
                   Text="转换工具",
                   TransitionType = EVMETOR.Toolkit.PageTransitions.PageTransitionType.SlideUpDown,
                   Children = new List<MenuItem>(){
                       new MenuItem(){ Id="20_1", Text="数据转换" }
                   }
                }
            };

            var globalConfig = Config.LoadConfig();

            // Replaces any menus the configuration held before.
            globalConfig.SystemMenus = appMenus;
        }
    }
}
