/*
 * Gives the conversion steps the user's settings and the tables to convert, and receives their
 * progress text, the SQL they run and the exceptions they catch.
 */
using System;
using System.Collections.Generic;
using DataConverter.Core.Model;

namespace DataConverter.Core.Common
{
    /// <summary>
    /// 转换过程所需的配置、转换列表及进度报告
    /// </summary>
    public interface ITransHelper
    {
        UserSetting UserSettingInfo { get; }

        Dictionary<string, DataType> TrasDataTypeList { get; }

        Dictionary<string, TransTableInfo> TrasTableList { get; }

        /// <summary>
        /// 报告进度（显示给用户）
        /// </summary>
        void ReportMessage(string message);

        /// <summary>
        /// 记录日志
        /// </summary>
        void ReportLog(string log);

        /// <summary>
        /// 记录异常
        /// </summary>
        void ReportErr(Exception ex);
    }
}
