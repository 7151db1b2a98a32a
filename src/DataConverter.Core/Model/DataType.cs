/*
 * Defines the data types a conversion can include and, for each one, the tables it copies in
 * order. GetTrasList builds the list for the configured source version. Each type records the
 * first source version that has it, and only types whose index is at most the configured one are
 * returned, keyed by Name in definition order.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataConverter.Core.Model
{
    /// <summary>
    /// 转换数据类型
    /// </summary>
    public class DataType
    {
        /// <summary>
        /// 类型名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow { get; set; }

        /// <summary>
        /// 是否转换
        /// </summary>
        public bool IsTrans { get; set; }

        /// <summary>
        /// 数据表，按转换顺序
        /// </summary>
        public string[] Tables { get; private set; }

        /// <summary>
        /// 最早含有该类型的源数据库版本（源版本列表中的序号）
        /// </summary>
        private int FirstVersionIndex;

        /// <summary>
        /// Every type built here has IsShow set to true.
        /// </summary>
        private static DataType Create(string name, bool isTrans, int firstVersionIndex, params string[] tables)
        {
            return new DataType { Name = name, IsShow = true, IsTrans = isTrans, FirstVersionIndex = firstVersionIndex, Tables = tables };
        }

        /// <summary>
        /// 源数据库版本的数据类型列表，按转换顺序；没有配置或版本不在列表中时取第一个源版本
        /// </summary>
        public static Dictionary<string, DataType> GetTrasList(UserSetting setting)
        {
            var versionNames = UserSetting.CreateSourceVersionList().Select(v => v.VersionName).ToList();
            // This is the position in the source version list: 0 for the first version, 1 for the
            // second. A null setting, a missing SourceDB or an unknown name gives -1, which falls
            // back to 0.
            int versionIndex = setting == null || setting.SourceDB == null ? -1 : versionNames.IndexOf(setting.SourceDB.VersionName);
            if (versionIndex < 0)
                versionIndex = 0;

            var types = new List<DataType>
            {
                Create("机构", true, 0, "t_bd_branch_info"),
                Create("品牌", true, 0, "t_bd_item_brand"),
                Create("商品", true, 0, "t_bd_item_info", "t_bd_item_element"),
                Create("会员", true, 0, "t_rm_vip_info"),
                Create("库存", false, 0, "t_im_branch_stock"),
                Create("成本价", false, 0, "t_im_branch_cost"),
                Create("寄存", false, 1, "t_rm_tend_luggage_info"),
                Create("会员计次", false, 1, "t_rm_vip_storedinfo", "t_rm_vip_stored")
            };

            var list = new Dictionary<string, DataType>();
            // With index 0 the two types that first appear at index 1 are left out, so six remain;
            // with index 1 all eight are returned. A repeated Name would make Add throw.
            foreach (var type in types.Where(t => t.FirstVersionIndex <= versionIndex))
            {
                list.Add(type.Name, type);
            }
            return list;
        }
    }
}
