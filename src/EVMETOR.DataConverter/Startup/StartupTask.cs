/*
 * Startup task that creates the WPF Application and the main window from the configured system
 * menus, then runs the message loop until the window closes.
 */
using System.Windows;
using EVMETOR.Core;
using EVMETOR.Toolkit.Helpers;
using EVMETOR.Toolkit.Windows;
using DataConverter.Core;

namespace EVMETOR.DataConverter.Startup
{
    public class StartupTask : IStartupTask
    {
        /// <summary>
        /// 启动优先级
        /// </summary>
        public int Order
        {
            get { return 100; }
        }

        /// <summary>
        /// 获取描述
        /// </summary>
        public string Description
        {
            get { return "启动程序"; }
        }

        /// <summary>
        /// 执行操作
        /// </summary>
        public void Execute()
        {
            Application application = new Application();
            // SystemMenus here is the menu list that LoadSystemMenuTask assigns.
            var config = Singleton<Config>.Instance;

            WinMain localMainWindow = new WinMain(config.SystemMenus, null);

            // The page is created only to borrow its icon for the main window, then closed so that
            // closing the main window ends the application.
            var localMainPage = new Views.TransMain();
            localMainWindow.Icon = localMainPage.Icon;
            localMainPage.Close();
            
            // Run blocks until the application shuts down.
            application.Run(localMainWindow);
        }
    }
}
