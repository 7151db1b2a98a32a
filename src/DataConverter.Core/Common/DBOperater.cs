/*
 * Carries out the conversion between a source and a target SQL Server database, each reached
 * through its own DBHelper built from the user settings. CheckDBConnect and InitDB test the
 * connections and table existence. CheckSetting stores the ITransHelper and reports source row
 * counts, and PrepareTransfer reads that helper to load each target table's column types. ClearDB,
 * InitTransData and TransData run one step per table through ForEachTable and stop at the first
 * failing table: they empty the target tables, create a view per table in the source, then copy
 * view rows into the target and drop the views. The remaining methods list and update branch
 * numbers in a target table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using DataConverter.Core.Model;
using EVMETOR.DataConverter.ViewModels;

namespace DataConverter.Core.Common
{
    /// <summary>
    /// 数据库操作：检查连接和数据表，按转换表列表清除、建视图、转换数据，以及修正机构编号。
    /// 目标数据库与源数据库在同一服务器上。
    /// </summary>
    public class DBOperater
    {
        /// <summary>
        /// CheckSetting 传入的转换处理，供后续步骤使用
        /// </summary>
        private ITransHelper _transHelper;

        public DBHelper SourceDBHelper { get; private set; }

        public DBHelper TargetDBHelper { get; private set; }

        /// <summary>
        /// The target helper takes its server address and port from SourceDB, and only its database
        /// name, account and password from TargetDB.
        /// </summary>
        public DBOperater(UserSetting setting)
        {
            SourceDBHelper = CreateDBHelper(setting.SourceDB, setting.SourceDB);
            TargetDBHelper = CreateDBHelper(setting.SourceDB, setting.TargetDB);
        }

        private static DBHelper CreateDBHelper(DBSetting server, DBSetting database)
        {
            var config = new DatabaseConfigModel
            {
                DbAddress = server.DBAddress,
                Port = server.DBPort,
                DbName = database.DBName,
                UserName = database.DBAccount,
                Password = database.DBPassWord
            };
            return new DBHelper(config.ToString());
        }

        private static ResponseInfo Succeed(string message)
        {
            return new ResponseInfo { Success = true, Message = message };
        }

        private static ResponseInfo Fail(string format, params object[] args)
        {
            return new ResponseInfo { Success = false, Message = string.Format(format, args) };
        }

        /// <summary>
        /// 检查源数据库、目标数据库能否连接
        /// </summary>
        public ResponseInfo CheckDBConnect(UserSetting setting)
        {
            try
            {
                // Each connection is opened and disposed at once, only to prove it works. If the
                // source fails, the target is not tried.
                SourceDBHelper.OpenConnection().Dispose();
            }
            catch (Exception ex)
            {
                return Fail("连接源数据库{0}失败，原因:{1}", setting.SourceDB.DBName, ex.Message);
            }

            try
            {
                TargetDBHelper.OpenConnection().Dispose();
            }
            catch (Exception ex)
            {
                return Fail("连接目标数据库{0}失败，原因:{1}", setting.TargetDB.DBName, ex.Message);
            }

            return Succeed(string.Empty);
        }

        /// <summary>
        /// 检查源版本各数据类型的数据表在源数据库和目标数据库中都存在
        /// </summary>
        public ResponseInfo InitDB(UserSetting setting)
        {
            // The list covers every data type available for the source version, whether or not it
            // is selected for conversion, so a table such as t_im_branch_stock must exist in both
            // databases. The first missing table ends the check.
            foreach (var table in DataType.GetTrasList(setting).Values.SelectMany(t => t.Tables))
            {
                try
                {
                    GetColumns(SourceDBHelper, table);
                }
                catch (Exception ex)
                {
                    return Fail("源数据库{0}中缺少数据表{1}，原因:{2}", setting.SourceDB.DBName, table, ex.Message);
                }

                try
                {
                    GetColumns(TargetDBHelper, table);
                }
                catch (Exception ex)
                {
                    return Fail("目标数据库{0}中缺少数据表{1}，原因:{2}", setting.TargetDB.DBName, table, ex.Message);
                }
            }

            return Succeed(string.Empty);
        }

        /// <summary>
        /// 数据表的字段及类型
        /// </summary>
        private static Dictionary<string, Type> GetColumns(DBHelper dbHelper, string table)
        {
            // Case-insensitive keys let TransData match view columns to target columns whose names
            // differ only in case, e.g. Item_No against item_no.
            var columns = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            // The always-false condition returns no rows but still yields the column names and
            // types. The query throws when the table does not exist, which InitDB relies on.
            foreach (DataColumn column in dbHelper.ExecuteQueryAsDataTable("select * from " + table + " where 1=0", CommandType.Text).Columns)
            {
                columns.Add(column.ColumnName, column.DataType);
            }
            return columns;
        }

        /// <summary>
        /// 检查数据：报告各转换表的源数据条数
        /// </summary>
        public void CheckSetting(ITransHelper helper)
        {
            // PrepareTransfer reads the stored helper, so CheckSetting has to run before it. A
            // failing count query below is not caught and reaches the caller.
            _transHelper = helper;

            foreach (var table in helper.TrasTableList.Values)
            {
                var count = SourceDBHelper.ExecuteQueryAsDataTable("select count(*) from " + table.TableName, CommandType.Text).Rows[0][0];
                helper.ReportMessage(string.Format("{0}[{1}]：源数据{2}条", table.DataTypeName, table.TableName, count));
            }
        }

        /// <summary>
        /// 读取目标数据表的字段类型
        /// </summary>
        public void PrepareTransfer()
        {
            foreach (var table in _transHelper.TrasTableList.Values)
            {
                try
                {
                    // TransData looks up these column types by name, so this step has to run
                    // before it.
                    table.Columns = GetColumns(TargetDBHelper, table.TableName);
                }
                catch (Exception ex)
                {
                    // A missing target table is reported by ClearDB, which stops the transfer.
                    _transHelper.ReportErr(ex);
                }
            }
        }

        /// <summary>
        /// 对每个转换表执行一步，第一个失败的表结束该步并返回原因
        /// </summary>
        private static ResponseInfo ForEachTable(ITransHelper helper, IEnumerable<TransTableInfo> tables, string failFormat, Action<TransTableInfo> step)
        {
            // failFormat receives the table name as {0} and the exception message as {1}. The
            // exception also goes to ReportErr, and the tables after the failing one are not
            // processed.
            foreach (var table in tables)
            {
                try
                {
                    step(table);
                }
                catch (Exception ex)
                {
                    helper.ReportErr(ex);
                    return Fail(failFormat, table.TableName, ex.Message);
                }
            }

            return Succeed(string.Empty);
        }

        /// <summary>
        /// 清除目标数据表的原有数据，从最后一个表开始
        /// </summary>
        public ResponseInfo ClearDB(ITransHelper helper)
        {
            // Tables are emptied in the reverse of the order TrasTableList enumerates them; e.g.
            // t_bd_item_element is emptied before t_bd_item_info.
            return ForEachTable(helper, helper.TrasTableList.Values.Reverse(), "清除目标数据表{0}失败，原因:{1}", table =>
            {
                TargetDBHelper.ExecuteNonQuery("delete from " + table.TableName, CommandType.Text);
                helper.ReportMessage(string.Format("已清除目标数据表{0}", table.TableName));
            });
        }

        /// <summary>
        /// 在源数据库中创建转换视图
        /// </summary>
        public ResponseInfo InitTransData(ITransHelper helper)
        {
            return ForEachTable(helper, helper.TrasTableList.Values, "创建数据表{0}的转换视图失败，原因:{1}", table =>
            {
                string sql = string.Format("create view {0} as {1}", table.ViewName, table.SourceSQL);
                // The statement is logged before it runs, so a failing one still appears in the
                // log.
                helper.ReportLog(sql);
                // Dropping a view left by an earlier or failed run lets this step be repeated.
                SourceDBHelper.ExecuteNonQuery("drop view if exists " + table.ViewName, CommandType.Text);
                SourceDBHelper.ExecuteNonQuery(sql, CommandType.Text);
                helper.ReportMessage(string.Format("已创建视图{0}", table.ViewName));
            });
        }

        /// <summary>
        /// 转换数据：每个表的视图数据在一个事务中写入目标表，完成后删除视图
        /// </summary>
        public ResponseInfo TransData(ITransHelper helper)
        {
            var response = ForEachTable(helper, helper.TrasTableList.Values, "转换数据表{0}失败，原因:{1}", table =>
            {
                var data = SourceDBHelper.ExecuteQueryAsDataTable("select * from " + table.ViewName, CommandType.Text);
                // Only columns that also exist in the target table are copied. View columns
                // missing from the target are left out.
                var columns = data.Columns.Cast<DataColumn>().Where(c => table.Columns.ContainsKey(c.ColumnName)).ToList();

                // E.g. view columns branch_no, item_no and stock_qty, all present in
                // t_im_branch_stock, give insert into t_im_branch_stock
                // (branch_no,item_no,stock_qty) values (@p0,@p1,@p2). Each placeholder index
                // matches its column position.
                string sql = string.Format("insert into {0} ({1}) values ({2})",
                    table.TableName,
                    string.Join(",", columns.Select(c => c.ColumnName)),
                    string.Join(",", columns.Select((c, i) => "@p" + i)));

                // The projection is lazy, so each value is converted while the transaction runs. A
                // failed conversion throws there and rolls back that whole table.
                var rows = data.Rows.Cast<DataRow>()
                    .Select(row => columns.Select(c => ConvertValue(row[c], table.Columns[c.ColumnName])).ToArray());

                int count = TargetDBHelper.ExecuteNonQueryInTransaction(sql, rows);
                helper.ReportMessage(string.Format("{0}[{1}]：已转换{2}条", table.DataTypeName, table.TableName, count));
            });

            // After a failure the views stay in the source database; InitTransData drops them
            // before re-creating them on the next run.
            if (!response.Success)
                return response;

            foreach (var table in helper.TrasTableList.Values)
            {
                SourceDBHelper.ExecuteNonQuery("drop view if exists " + table.ViewName, CommandType.Text);
            }

            return Succeed("数据转换完成");
        }

        private static object ConvertValue(object value, Type type)
        {
            // DBNull passes through unchanged. Other values are converted with the invariant
            // culture, e.g. the string "1.5" becomes 1.5 for a decimal column on any locale; a
            // conversion that cannot be made throws.
            if (value == DBNull.Value)
                return value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 修正列表：目标数据表的记录，Data 为 DataTable。
        /// isShowErrorData 时只列机构编号不在机构表中的记录；selectValue 不为空时只列机构编号包含它的记录。
        /// </summary>
        public ResponseInfo GetRecoveryItemList(string tableName, bool isShowErrorData, string selectValue)
        {
            // Starting with 1=1 lets each optional filter be appended with "and".
            string sql = "select t.* from " + tableName + " t where 1=1";
            var parameters = new List<object>();

            if (isShowErrorData)
            {
                // Branch numbers are compared with surrounding spaces removed on both sides, so '
                // 001' in the table matches '001' in t_bd_branch_info.
                sql += " and not exists (select 1 from t_bd_branch_info b where LTRIM(RTRIM(b.branch_no)) = LTRIM(RTRIM(t.branch_no)))";
            }

            if (!string.IsNullOrWhiteSpace(selectValue))
            {
                sql += " and t.branch_no like @p0";
                // The wildcards go into the argument, not the SQL: selectValue 01 binds @p0 to
                // %01%, which matches any branch number containing 01.
                parameters.Add("%" + selectValue + "%");
            }

            try
            {
                var data = TargetDBHelper.ExecuteQueryAsDataTable(sql, CommandType.Text, parameters.ToArray());
                return new ResponseInfo { Success = true, Message = string.Empty, Data = data };
            }
            catch (Exception ex)
            {
                return Fail("加载数据表{0}失败，原因:{1}", tableName, ex.Message);
            }
        }

        /// <summary>
        /// 修正记录：把字段值（去空格后）为 OldValue 的记录改为 NewValue，Data 为修改的记录数
        /// </summary>
        public ResponseInfo UpateRecoveryItem(DataRecoveryInfo item)
        {
            try
            {
                // Only the stored value is trimmed before comparison, so OldValue must be given
                // without surrounding spaces; e.g. OldValue 001 matches a stored ' 001 ', which is
                // replaced by NewValue.
                string sql = string.Format("update {0} set {1} = @p0 where LTRIM(RTRIM({1})) = @p1", item.TableName, item.ColumnName);
                int count = TargetDBHelper.ExecuteNonQuery(sql, CommandType.Text, item.NewValue, item.OldValue);
                // Data holds the affected row count, which is 0 when no record matched.
                return new ResponseInfo { Success = true, Message = string.Empty, Data = count };
            }
            catch (Exception ex)
            {
                return Fail("修正数据表{0}失败，原因:{1}", item.TableName, ex.Message);
            }
        }
    }
}
