/*
 * Holds the user settings and the database operator for the session, and forwards the views'
 * requests to that operator. SetUserSetting must succeed first, because it stores the settings and
 * creates the DBOperater every other method uses. TransData runs the transfer steps in a fixed
 * order: check, prepare, clear, build temporary tables and views, then copy. It stops after a
 * failed step and leaves that step's result in TransResponse. The ITransHelper members log
 * progress and forward messages to the transfer page's worker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataConverter.Core.Model;
using EVMETOR.DataConverter.Views;
using DataConverter.Core.Common;
using System.Windows.Threading;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.DirectoryServices;

namespace EVMETOR.DataConverter.Common
{
    public class TransHelper : ITransHelper
    {
        #region 操作公用参数
        /// <summary>
        /// 用户配置信息
        /// </summary>
        public UserSetting UserSettingInfo { get; set; }

        /// <summary>
        /// 数据处理
        /// </summary>
        private DBOperater  _localDBOperater=null;
        public DBOperater localDBOperater 
        {
            get 
            {
                return _localDBOperater; 
            }
            set { _localDBOperater = value; }
        }

        private static DirectoryEntry iisDE = new DirectoryEntry("IIS://localhost/W3SVC");
        
        #endregion

        #region 公共方法

        /// <summary>
        /// 数据类型列表
        /// </summary>
        public  Dictionary<string, DataType> TrasDataTypeList { get; set; }

        /// <summary>
        /// 转换表列表
        /// </summary>
        public  Dictionary<string, TransTableInfo> TrasTableList { get; set; }

        /// <summary>
        /// 数据转换页面
        /// </summary>
        public  TransMain transPage { get; set; }

        /// <summary>
        /// 数据处理响应
        /// </summary>
        public ResponseInfo TransResponse { get; set; }

        /// <summary>
        /// 设置用户配置信息
        /// </summary>
        public ResponseInfo SetUserSetting(UserSetting item)
        {
            // The flags are saved as false first, so a failed connection never leaves a stored
            // success flag; they are set true and saved again only after InitUserSeeting succeeds.
            item.SourceDB.DBInitSuccess = false;
            item.TargetDB.DBInitSuccess = false;

            var response = item.SaveUserSetting();

            if (!response.Success)
                return response;

            // The settings and a new operator replace the previous ones even when the connection
            // check below fails.
            this.UserSettingInfo = item;

            localDBOperater = new DBOperater(item);
            response = this.InitUserSeeting();
            if (response.Success)
            {
                item.SourceDB.DBInitSuccess = true;
                item.TargetDB.DBInitSuccess = true;
                response = item.SaveUserSetting();
            }

            return response;
        }

        /// <summary>
        /// 初始化用户配置信息
        /// </summary>
        public ResponseInfo InitUserSeeting()
        {
            // The connection is checked before InitDB, and a failed check is returned without
            // initialising the database.
            var response = localDBOperater.CheckDBConnect(UserSettingInfo);

            if (!response.Success)
            {
                return response;
            }

            return localDBOperater.InitDB(UserSettingInfo);
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        public void SetDataTypeList()
        {
            // Leaves the list unchanged when there are no target settings.
            if (UserSettingInfo == null || UserSettingInfo.TargetDB == null)
                return;
            
            TrasDataTypeList = DataType.GetTrasList(UserSettingInfo);
        }

        /// <summary>
        /// 开始转化数据
        /// </summary>
        public void TransData()
        {
            // An exception from any step is logged and ends the transfer with a failed
            // TransResponse that carries the exception's message.
            try
            {
                //检查数据
                localDBOperater.CheckSetting(this);

                //提交目标数据库的字段类型
                localDBOperater.PrepareTransfer();

                //清除原有数据
                TransResponse = localDBOperater.ClearDB(this);
                // A failed clear stops the transfer before any temporary tables or views are
                // created.
                if (!TransResponse.Success)
                {
                    return;
                }

                //创建转换临时表和视图
                TransResponse = localDBOperater.InitTransData(this);
                if (!TransResponse.Success)
                {
                    return;
                }

                //转换数据
                TransResponse = localDBOperater.TransData(this);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "");
                TransResponse = new ResponseInfo { Success = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// 获取机构编号列表
        /// </summary>
        public ResponseInfo GetTargetBrachNoList()
        {
            ResponseInfo response = new ResponseInfo
            {
                Success = true,
                Message = string.Empty
            };

            List<string> branchNoList = new List<string>();

            try
            {                
                // Codes are trimmed in SQL, so padded duplicates collapse to one entry; null codes
                // are skipped, and each code is listed once in query order.
                string SQL = "select LTRIM(RTRIM(branch_no)) as branch_no from t_bd_branch_info";
                var dt = localDBOperater.TargetDBHelper.ExecuteQueryAsDataTable(SQL, CommandType.Text);
                foreach (DataRow row in dt.Rows)
                {
                    if (row["branch_no"]!=DBNull.Value && !branchNoList.Contains(row["branch_no"].ToString()))                    
                        branchNoList.Add(row["branch_no"].ToString());
                }

                response.Data = branchNoList;
            }
            catch (Exception ex)
            {
                // On failure Data stays null, so callers must check Success before using Data.
                response.Success = false;
                response.Message = string.Format("加载机构编号失败，原因:{0}", ex.Message);
            }

            return response;
        }

        /// <summary>
        /// 获取修正列表
        /// </summary>
        public ResponseInfo GetRecoveryItemList(string ItemTableName, bool IsShowErrorData, string SelectValue)
        {
            return localDBOperater.GetRecoveryItemList(ItemTableName,IsShowErrorData, SelectValue);
        }

        /// <summary>
        /// 修正项目数据
        /// </summary>
        public ResponseInfo UpateRecoveryItem(DataRecoveryInfo item)
        {
            return localDBOperater.UpateRecoveryItem(item);
        }

        #endregion


        #region ITransHelper 成员

        public void ReportMessage(string message)
        {
            //报告当前状态参数
            Logger.Info(message);
            // Each message gets a "yyyy-MM-dd HH:mm:" prefix and a CRLF ending, and is passed with
            // progress 0 to the transfer page's worker; transPage must therefore be set before any
            // message is reported.
            message = string.Format("{0}:{1}\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm"), message);
            this.transPage.TransWorder.ReportProgress(0, message);
        }

        public void ReportLog(string log)
        {
            Logger.Info(log);
        }

        public void ReportErr(Exception ex)
        {
            Logger.Error(ex, "");
        }

        #endregion
    }
}
