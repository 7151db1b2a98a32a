/*
 * Tests listing and correcting members whose branch code matches no branch, on a target database
 * seeded with two branches and four members.
 */
using System.Data;
using System.Linq;
using DataConverter.Core.Common;
using DataConverter.Core.Model;
using Xunit;

namespace DataConverter.Core.Tests
{
    public class RecoveryTests
    {
        private static TestDatabases CreateMembers()
        {
            var db = new TestDatabases();
            // The stray spaces in '0002  ' and ' 0002' are deliberate: the assertions expect V2 to
            // match branch 0002, so codes compare without surrounding spaces.
            db.Execute("EVMETOR_V3", "insert into t_bd_branch_info values ('0001', '总部'), ('0002  ', '一店')");
            db.Execute("EVMETOR_V3", "insert into t_rm_vip_info values ('V1', '甲', '0001'), ('V2', '乙', ' 0002'), ('V3', '丙', '0003'), ('V4', '丁', '0009')");
            return db;
        }

        private static string[] CardIds(ResponseInfo response)
        {
            Assert.True(response.Success, response.Message);
            return ((DataTable)response.Data).Rows.Cast<DataRow>().Select(r => r["card_id"].ToString()).ToArray();
        }

        [Fact]
        public void ListsAllRowsErrorRowsOrASearch()
        {
            using var db = CreateMembers();
            var operater = new DBOperater(db.Setting);

            // false lists every row; true lists only the rows with no matching branch (V3 and V4);
            // the search text '09' then narrows that to V4. An empty search and a null search both
            // apply no filter.
            Assert.Equal(new[] { "V1", "V2", "V3", "V4" }, CardIds(operater.GetRecoveryItemList("t_rm_vip_info", false, "")));
            Assert.Equal(new[] { "V3", "V4" }, CardIds(operater.GetRecoveryItemList("t_rm_vip_info", true, null)));
            Assert.Equal(new[] { "V4" }, CardIds(operater.GetRecoveryItemList("t_rm_vip_info", true, "09")));
        }

        [Fact]
        public void CorrectingACodeChangesTheRowsThatHadIt()
        {
            using var db = CreateMembers();
            var operater = new DBOperater(db.Setting);
            var item = new DataRecoveryInfo { TableName = "t_rm_vip_info", ColumnName = "branch_no", OldValue = "0002", NewValue = "0001" };

            // Data holds the number of rows changed: one, V2, despite its leading space.
            Assert.Equal(1, operater.UpateRecoveryItem(item).Data);
            Assert.Equal(new[] { "V1", "V2" }, db.Query("EVMETOR_V3", "select card_id from t_rm_vip_info where branch_no = '0001'"));

            // An old value that no row holds still succeeds, with zero rows changed.
            item.OldValue = "7777";
            var response = operater.UpateRecoveryItem(item);
            Assert.True(response.Success);
            Assert.Equal(0, response.Data);
        }
    }
}
