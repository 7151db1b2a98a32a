/*
 * Runs transfers end to end on the temporary databases. Transfer selects data types by name,
 * builds the table list, and then calls the operator steps in order, stopping at the first failed
 * clear or init. The tests check several results: selected target tables are replaced by the
 * source rows, unselected ones are left alone, head-office stock summing follows the setting, a
 * missing target table fails before any view is left in the source, and only some source versions
 * offer counted memberships.
 */
using System.Linq;
using DataConverter.Core.Common;
using DataConverter.Core.Model;
using Xunit;

namespace DataConverter.Core.Tests
{
    public class TransferTests
    {
        /// <summary>The steps in the order that TransHelper.TransData runs them.</summary>
        private static ResponseInfo Transfer(TestDatabases db, CollectingTransHelper helper, params string[] typeNames)
        {
            var types = DataType.GetTrasList(db.Setting);
            // Every known type is set explicitly, so only the named ones are transferred.
            foreach (var type in types.Values)
                type.IsTrans = typeNames.Contains(type.Name);
            helper.UserSettingInfo = db.Setting;
            helper.TrasDataTypeList = types;
            helper.TrasTableList = TransTableInfo.GetTrasTableList(types, db.Setting);

            var operater = new DBOperater(db.Setting);
            operater.CheckSetting(helper);
            operater.PrepareTransfer();
            // Only the clear and init results are checked; a failure there is returned as is, and
            // TransData never runs.
            var response = operater.ClearDB(helper);
            if (!response.Success)
                return response;
            response = operater.InitTransData(helper);
            if (!response.Success)
                return response;
            return operater.TransData(helper);
        }

        private static void AssertNoView(TestDatabases db)
        {
            // The source is expected to hold no views after a run, whether the run succeeded or
            // failed.
            Assert.Empty(db.Query("EVMETOR_V2", "select name from sqlite_master where type = 'view'"));
        }

        [Fact]
        public void SelectedTypesReplaceTheTargetRows()
        {
            using var db = new TestDatabases();
            db.Execute("EVMETOR_V2", "insert into t_bd_branch_info values ('0001', '总部'), ('0002', '一店'), ('0003', null)");
            db.Execute("EVMETOR_V2", "insert into t_bd_item_brand values ('B1', '甲'), ('B2', '乙')");
            db.Execute("EVMETOR_V2", "insert into t_bd_item_info values ('I1', '面包', 5)");
            db.Execute("EVMETOR_V3", "insert into t_bd_branch_info values ('9999', '旧')");
            db.Execute("EVMETOR_V3", "insert into t_bd_item_brand values ('OLD', '旧')");
            db.Execute("EVMETOR_V3", "insert into t_bd_item_info values ('I-OLD', '旧', 1)");

            var helper = new CollectingTransHelper();
            var response = Transfer(db, helper, "机构", "品牌");

            Assert.True(response.Success, response.Message);
            // Branch 0003 has a null name in the source, so it comes back as '0003|'.
            Assert.Equal(new[] { "0001|总部", "0002|一店", "0003|" }, db.Query("EVMETOR_V3", "select * from t_bd_branch_info"));
            Assert.Equal(new[] { "B1|甲", "B2|乙" }, db.Query("EVMETOR_V3", "select * from t_bd_item_brand"));
            // Item info has rows in both databases but was not selected, so the target keeps its
            // old row.
            Assert.Equal(new[] { "I-OLD|旧|1" }, db.Query("EVMETOR_V3", "select * from t_bd_item_info"));
            // The reported counts match the source rows per table: 3 branches and 2 brands.
            Assert.Contains("机构[t_bd_branch_info]：已转换3条", helper.Messages);
            Assert.Contains("品牌[t_bd_item_brand]：已转换2条", helper.Messages);
            AssertNoView(db);
        }

        /// <summary>
        /// With the flag on, the only expected row is branch 0001 holding 10 + 4 + 1.5 = 15.5 of
        /// item A, which includes 0003 although 0003 is not in the branch table. With the flag off,
        /// the three rows are copied as they are. In both cases the old 0009 row is gone.
        /// </summary>
        [Theory]
        [InlineData(true, new[] { "0001|A|15.5" })]
        [InlineData(false, new[] { "0001|A|10", "0002|A|4", "0003|A|1.5" })]
        public void HeadOfficeStockSumsTheBranches(bool isCreateHQStock, string[] expected)
        {
            using var db = new TestDatabases();
            db.Execute("EVMETOR_V2", "insert into t_bd_branch_info values ('0002', '一店'), ('0001', '总部')");
            db.Execute("EVMETOR_V2", "insert into t_im_branch_stock values ('0001', 'A', 10), ('0002', 'A', 4), ('0003', 'A', 1.5)");
            db.Execute("EVMETOR_V3", "insert into t_im_branch_stock values ('0009', 'OLD', 7)");
            db.Setting.IsCreateHQStock = isCreateHQStock;

            Assert.True(Transfer(db, new CollectingTransHelper(), "库存").Success);

            Assert.Equal(expected, db.Query("EVMETOR_V3", "select * from t_im_branch_stock order by branch_no"));
        }

        [Fact]
        public void AMissingTargetTableFailsTheClearBeforeAnyView()
        {
            using var db = new TestDatabases();
            // Without the brand table in the target, the clear step fails with a message naming
            // that table, and no view is left in the source.
            db.Execute("EVMETOR_V3", "drop table t_bd_item_brand");

            var response = Transfer(db, new CollectingTransHelper(), "机构", "品牌");

            Assert.False(response.Success);
            Assert.Contains("t_bd_item_brand", response.Message);
            AssertNoView(db);
        }

        [Fact]
        public void OnlyTheSecondSourceVersionHasCountedMemberships()
        {
            // The type list depends on the source version name: V2 lists 会员计次, V1 does not, and a
            // null setting is accepted and also omits it.
            var setting = new UserSetting { SourceDB = new DBSetting { VersionName = "EVMETOR V2" } };
            Assert.Contains("会员计次", DataType.GetTrasList(setting).Keys);

            setting.SourceDB.VersionName = "EVMETOR V1";
            Assert.DoesNotContain("会员计次", DataType.GetTrasList(setting).Keys);
            Assert.DoesNotContain("会员计次", DataType.GetTrasList(null).Keys);
        }
    }
}
