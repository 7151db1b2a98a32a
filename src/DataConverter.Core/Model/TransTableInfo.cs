/*
 * Describes one table to convert and builds the list of them. For each type selected for
 * conversion, each of its tables gets a view name and the source query the view is created from.
 * Columns stays null here and is filled later by DBOperater.PrepareTransfer from the target table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataConverter.Core.Model
{
    /// <summary>
    /// 转换表：源数据库经视图 ViewName 读出，写入目标数据库的同名表
    /// </summary>
    public class TransTableInfo
    {
        public string DataTypeName { get; set; }

        public string TableName { get; set; }

        public string ViewName { get; set; }

        public string SourceSQL { get; set; }

        /// <summary>
        /// 目标表的字段及类型
        /// </summary>
        public Dictionary<string, Type> Columns { get; set; }

        /// <summary>
        /// 选中转换的类型的数据表，以表名为键，按转换顺序
        /// </summary>
        public static Dictionary<string, TransTableInfo> GetTrasTableList(Dictionary<string, DataType> types, UserSetting setting)
        {
            var list = new Dictionary<string, TransTableInfo>();

            foreach (var type in types.Values.Where(t => t.IsTrans))
            {
                foreach (var table in type.Tables)
                {
                    // Keys are table names, so a table listed under two selected types would make
                    // Add throw. As an example of the naming, t_bd_item_info gets the view
                    // v_trans_t_bd_item_info.
                    list.Add(table, new TransTableInfo
                    {
                        DataTypeName = type.Name,
                        TableName = table,
                        ViewName = "v_trans_" + table,
                        SourceSQL = GetSourceSQL(type.Name, table, setting)
                    });
                }
            }

            return list;
        }

        private static string GetSourceSQL(string dataTypeName, string table, UserSetting setting)
        {
            // 总部库存、总部成本价：各分店的数据按商品汇总到编号最小的机构（总部）
            if (dataTypeName == "库存" && setting.IsCreateHQStock)
                return "select (select min(branch_no) from t_bd_branch_info) as branch_no, item_no, sum(stock_qty) as stock_qty from t_im_branch_stock group by item_no";

            // Cost is a plain average over branches, not weighted by stock; e.g. costs 10 and 12
            // give 11.
            if (dataTypeName == "成本价" && setting.IsCreateHQCost)
                return "select (select min(branch_no) from t_bd_branch_info) as branch_no, item_no, avg(cost_price) as cost_price from t_im_branch_cost group by item_no";

            // Any other table, or these two when their option is off, is read unchanged.
            return "select * from " + table;
        }
    }
}
