/*
 * Sets the thread culture to zh-CN, hooks logging of unhandled exceptions, then finds, creates and
 * runs the startup tasks in ascending Order on the calling thread. Tasks are found by scanning
 * types, so adding one needs no registration here. Logger wraps two log4net loggers configured
 * from one file beside the executable: warnings, errors and fatal entries go to the error logger,
 * and debug and info entries go to the debug logger.
 */
using EVMETOR.Core;
using EVMETOR.Toolkit.Helpers;
using EVMETOR.Toolkit.Windows;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVMETOR.DataConverter.Views;
using EVMETOR.DataConverter.ViewModels;
using EVMETOR.DataConverter.Common;
using System.Windows.Media;
using System.Threading;
using System.Globalization;

namespace EVMETOR.DataConverter
{
    /// <summary>
    /// 应用程序初始化设置
    /// </summary>
    public class ApplicationInitialization : IInitialization
    {
        private ITypeFinder _typeFinder = null;

        public ApplicationInitialization()
        {
            _typeFinder = new AppDomainTypeFinder();
        }

        #region IInitialization 成员

        public void Initialize()
        {
            RunStartupTask();
        }


        #endregion

        #region Private Methods

        private void RunStartupTask()
        {
            // Types are created with Activator.CreateInstance, so each one needs a public
            // parameterless constructor. Creation happens for all types before any task runs, so
            // one failure means no task executes.
            var startUpTaskTypeList = _typeFinder.FindClassesOfType<IStartupTask>(true);

            IList<IStartupTask> tasks = new List<IStartupTask>();

            startUpTaskTypeList.ToList().ForEach(t =>
            {
                var startUpTask = Activator.CreateInstance(t) as IStartupTask;
                if (startUpTask != null)
                {
                    tasks.Add(startUpTask);
                }
            });

            // OrderBy is stable, so tasks with equal Order keep their discovery order; for
            // example, Orders 2, 0, 2 run as 0 and then the two 2s as found.
            tasks = tasks.OrderBy(t => t.Order).ToList();

            // Tasks run one after another with no catch, so an exception stops the remaining tasks
            // and propagates out of Main.
            foreach (IStartupTask task in tasks)
            {
                task.Execute();
            }
        }

        #endregion
    }


    public static class Logger
    {
        /// <summary>
        /// 错误日志记录
        /// </summary>
        public static readonly log4net.ILog _errorlogger;

        /// <summary>
        /// 调试日志记录
        /// </summary>
        public static readonly log4net.ILog _debugLogger;

        static Logger()
        {
            _errorlogger = log4net.LogManager.GetLogger("ErrorAppender");
            _debugLogger = log4net.LogManager.GetLogger("DebugAppender");

            // Configuration is read from l4n.config in the application base directory and is
            // reloaded whenever that file changes.
            FileInfo finfo = new FileInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "l4n.config"));
            log4net.Config.XmlConfigurator.ConfigureAndWatch(finfo);
        }

        public static void Warn(string msg, Exception ex = null)
        {
            _errorlogger.Warn(msg, ex);
        }

        public static void Error(string msg, Exception ex = null)
        {
            _errorlogger.Error(msg, ex);
        }

        /// <summary>
        /// Does the same as Error(string, Exception) with the arguments in the other order; the
        /// message defaults to empty.
        /// </summary>
        public static void Error(Exception ex, string msg = "")
        {
            _errorlogger.Error(msg, ex);
        }

        public static void Fatal(Exception ex, string msg = "")
        {
           _errorlogger.Fatal(msg, ex);
        }


        public static void Debug(string msg, Exception ex = null)
        {
            _debugLogger.Debug(msg, ex);
        }

        public static void Info(string msg)
        {
            _debugLogger.Info(msg);
        }
    }

    public class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");

            var s = Fonts.SystemFontFamilies;

            // Subscribed before initialization, so failures thrown while the startup tasks run are
            // logged.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            ApplicationInitialization init = new ApplicationInitialization();
            init.Initialize();
           
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception objExp = e.ExceptionObject as Exception;

            // Only Exception objects are logged; other thrown objects are ignored, and logging
            // does not prevent the process from terminating.
            if (objExp != null)
            {
                Logger.Error(objExp, "发生未处理异常:");
            }

        }
    }
}
