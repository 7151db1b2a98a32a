/*
 * Gives each test its own pair of SQLite files, EVMETOR_V2 as source and EVMETOR_V3 as target,
 * inside a fresh temporary folder that the settings use as the server address. The static
 * constructor registers the SQLite-backed factory under System.Data.SqlClient, so code that asks
 * for that provider opens these files. Execute and Query work on the files directly, for seeding
 * and checking. Dispose clears the connection pools before deleting the folder, so that no pooled
 * connection still holds a file. CollectingTransHelper records what the operator reports.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using DataConverter.Core.Common;
using DataConverter.Core.Model;
using Microsoft.Data.Sqlite;

namespace DataConverter.Core.Tests
{
    /// <summary>
    /// A source (EVMETOR V2) and a target (EVMETOR V3) database with every table, on the SQL Server
    /// stand-in: a temporary folder is the server, each database a SQLite file in it.
    /// </summary>
    public sealed class TestDatabases : IDisposable
    {
        /// <summary>
        /// Both databases get these same ten tables. Columns declared numeric are read back as
        /// decimal by the registered provider.
        /// </summary>
        private static readonly Dictionary<string, string> Tables = new Dictionary<string, string>
        {
            { "t_bd_branch_info", "branch_no TEXT, branch_name TEXT" },
            { "t_bd_item_brand", "brand_no TEXT, brand_name TEXT" },
            { "t_bd_item_info", "item_no TEXT, item_name TEXT, price numeric" },
            { "t_bd_item_element", "item_no TEXT, branch_no TEXT" },
            { "t_rm_vip_info", "card_id TEXT, vip_name TEXT, branch_no TEXT" },
            { "t_im_branch_stock", "branch_no TEXT, item_no TEXT, stock_qty numeric" },
            { "t_im_branch_cost", "branch_no TEXT, item_no TEXT, cost_price numeric" },
            { "t_rm_tend_luggage_info", "luggage_no TEXT, branch_no TEXT" },
            { "t_rm_vip_storedinfo", "stored_no TEXT, branch_no TEXT" },
            { "t_rm_vip_stored", "card_id TEXT, branch_no TEXT" }
        };

        static TestDatabases()
        {
            // This runs once per process, before the first instance is built. The factory maps
            // Data Source, minus any ',port', to the folder and Initial Catalog to <name>.db in
            // it.
            DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlServer.SqlClientFactory.Instance);
        }

        public string Server { get; } = Path.Combine(Path.GetTempPath(), "dc-" + Guid.NewGuid().ToString("N"));

        public UserSetting Setting { get; }

        public TestDatabases()
        {
            Directory.CreateDirectory(Server);
            // Only the source gets the address and port; the target leaves them unset.
            Setting = new UserSetting
            {
                SourceDB = new DBSetting { VersionName = "EVMETOR V2", DBAddress = Server, DBPort = "1433", DBName = "EVMETOR_V2", DBAccount = "sa", DBPassWord = "pw" },
                TargetDB = new DBSetting { VersionName = "EVMETOR V3", DBName = "EVMETOR_V3", DBAccount = "sa", DBPassWord = "pw" }
            };
            foreach (var table in Tables)
            {
                // A plain SqliteConnection creates a missing file when it opens, so these
                // statements also create both .db files; the registered provider would refuse to
                // create them.
                Execute(Setting.SourceDB.DBName, $"create table {table.Key} ({table.Value})");
                Execute(Setting.TargetDB.DBName, $"create table {table.Key} ({table.Value})");
            }
        }

        /// <summary>Runs SQL straight on one database file, past the code under test.</summary>
        public void Execute(string database, string sql)
        {
            using var connection = new SqliteConnection($"Data Source={Path.Combine(Server, database + ".db")}");
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }

        public List<string> Query(string database, string sql)
        {
            using var connection = new SqliteConnection($"Data Source={Path.Combine(Server, database + ".db")}");
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            using var reader = command.ExecuteReader();
            var rows = new List<string>();
            while (reader.Read())
            {
                var values = new object[reader.FieldCount];
                reader.GetValues(values);
                // Each row becomes its values joined by '|', and a NULL column shows as nothing;
                // for example, a branch with no name gives '0003|'.
                rows.Add(string.Join("|", values));
            }
            return rows;
        }

        public void Dispose()
        {
            // Pooled SQLite connections can keep the files open, which would make the recursive
            // delete fail.
            SqliteConnection.ClearAllPools();
            Directory.Delete(Server, true);
        }
    }

    /// <summary>Collects what the operator reports, in place of the transfer page.</summary>
    public sealed class CollectingTransHelper : ITransHelper
    {
        /// <summary>
        /// Messages and Errors keep what was reported, in order, for the assertions; log lines are
        /// dropped.
        /// </summary>
        public UserSetting UserSettingInfo { get; set; }
        public Dictionary<string, DataType> TrasDataTypeList { get; set; }
        public Dictionary<string, TransTableInfo> TrasTableList { get; set; }
        public List<string> Messages { get; } = new List<string>();
        public List<Exception> Errors { get; } = new List<Exception>();

        public void ReportMessage(string message) => Messages.Add(message);
        public void ReportLog(string log) { }
        public void ReportErr(Exception ex) => Errors.Add(ex);
    }
}
