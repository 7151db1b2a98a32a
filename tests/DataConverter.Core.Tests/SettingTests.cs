/*
 * Tests the user settings: saving and reloading them, the blank-field check, the connection-string
 * format, and the database and table checks, each on fresh temporary databases. The save test
 * writes UserSetting.xml next to the test binaries and deletes it in finally, so that later loads
 * find no file.
 */
using System.IO;
using DataConverter.Core.Common;
using DataConverter.Core.Model;
using EVMETOR.DataConverter.ViewModels;
using Xunit;

namespace DataConverter.Core.Tests
{
    public class SettingTests
    {
        [Fact]
        public void SavedSettingsLoadBackWhole()
        {
            using var db = new TestDatabases();
            var setting = db.Setting;
            setting.SourceDB.DBInitSuccess = true;
            setting.TargetDB.DBInitSuccess = true;
            setting.IsCreateHQStock = true;
            setting.Init();

            try
            {
                // Equivalent compares the source and target settings field by field; the HQ stock
                // flag must survive the round trip, HQ cost stays false, and the version list is
                // expected to come back null.
                Assert.True(setting.SaveUserSetting().Success);
                var response = UserSetting.LoadUserSetting();

                Assert.True(response.Success);
                var loaded = Assert.IsType<UserSetting>(response.Data);
                Assert.Equivalent(setting.SourceDB, loaded.SourceDB);
                Assert.Equivalent(setting.TargetDB, loaded.TargetDB);
                Assert.True(loaded.IsCreateHQStock);
                Assert.False(loaded.IsCreateHQCost);
                Assert.Null(loaded.SourceVersionList);
            }
            finally
            {
                File.Delete(Path.Combine(System.AppContext.BaseDirectory, "UserSetting.xml"));
            }
            // With the file deleted, loading is expected to report failure.
            Assert.False(UserSetting.LoadUserSetting().Success);
        }

        [Fact]
        public void CheckUserSettingNamesTheFirstBlankField()
        {
            using var db = new TestDatabases();
            Assert.True(db.Setting.CheckUserSetting().Success);

            // Both fields are now blank, one as whitespace and one as empty; the message is
            // expected to contain the address label 服务器地址.
            db.Setting.SourceDB.DBAccount = " ";
            db.Setting.SourceDB.DBAddress = "";
            var response = db.Setting.CheckUserSetting();

            Assert.False(response.Success);
            Assert.Contains("服务器地址", response.Message);
        }

        [Fact]
        public void ConnectionStringAppendsThePortOnlyToAnAddressWithoutOne()
        {
            // Address and port are joined with a comma, srv plus 1433 giving 'srv,1433'. An
            // address that already holds ',1500' keeps it and ignores Port, and an empty Port
            // leaves the bare address.
            var config = new DatabaseConfigModel { DbAddress = "srv", Port = "1433", DbName = "db", UserName = "sa", Password = "pw" };
            Assert.StartsWith("Data Source=srv,1433;Initial Catalog=db;User ID=sa;Password=pw;", config.ToString());

            config.DbAddress = "srv,1500";
            Assert.StartsWith("Data Source=srv,1500;", config.ToString());

            config.DbAddress = "srv";
            config.Port = "";
            Assert.StartsWith("Data Source=srv;", config.ToString());

            // A whitespace-only password turns the whole result into an empty string.
            config.Password = " ";
            Assert.Equal("", config.ToString());
        }

        [Fact]
        public void CheckDBConnectFailsOnAMissingTargetDatabase()
        {
            using var db = new TestDatabases();
            // Both database files exist, so the check passes. Renaming the target to a database
            // with no file makes the check fail with a message naming it, and the registered
            // provider opens files read-write only, so no file is created.
            Assert.True(new DBOperater(db.Setting).CheckDBConnect(db.Setting).Success);

            db.Setting.TargetDB.DBName = "EVMETOR_NONE";
            var response = new DBOperater(db.Setting).CheckDBConnect(db.Setting);

            Assert.False(response.Success);
            Assert.Contains("目标数据库EVMETOR_NONE", response.Message);
            Assert.False(File.Exists(Path.Combine(db.Server, "EVMETOR_NONE.db")));
        }

        [Fact]
        public void InitDBNamesAMissingTable()
        {
            using var db = new TestDatabases();
            var operater = new DBOperater(db.Setting);
            Assert.True(operater.InitDB(db.Setting).Success);

            // A table is dropped directly in the file, behind the operator, so InitDB must fail
            // with a message naming both the target database and the table.
            db.Execute("EVMETOR_V3", "drop table t_rm_vip_stored");
            var response = operater.InitDB(db.Setting);

            Assert.False(response.Success);
            Assert.Contains("目标数据库EVMETOR_V3中缺少数据表t_rm_vip_stored", response.Message);
        }
    }
}
