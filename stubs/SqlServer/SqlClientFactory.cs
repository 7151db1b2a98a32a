/*
 * Stand-in for SQL Server, which does not run on this machine: a DbProviderFactory that the tests
 * register as "System.Data.SqlClient". A connection string as DatabaseConfigModel writes it names
 * a folder (Data Source, a ",port" dropped) and a SQLite file <Initial Catalog>.db in it, opened
 * read-write and never created; the login is not checked. All SQL goes unchanged to SQLite.
 * As on SQL Server, a column declared numeric, decimal, money or smallmoney is read as decimal.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public sealed class SqlClientFactory : DbProviderFactory
    {
        public static readonly SqlClientFactory Instance = new SqlClientFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlConnection();
        }
    }

    public sealed class SqlConnection : SqliteConnection
    {
        private string _connectionString = string.Empty;

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                _connectionString = value ?? string.Empty;
                var builder = new DbConnectionStringBuilder { ConnectionString = _connectionString };
                if (!builder.ContainsKey("Data Source") || !builder.ContainsKey("Initial Catalog"))
                {
                    base.ConnectionString = string.Empty;
                    return;
                }

                string folder = builder["Data Source"].ToString().Split(',')[0];
                base.ConnectionString = new SqliteConnectionStringBuilder
                {
                    DataSource = Path.Combine(folder, builder["Initial Catalog"] + ".db"),
                    Mode = SqliteOpenMode.ReadWrite
                }.ToString();
            }
        }

        public override void Open()
        {
            if (string.IsNullOrEmpty(base.ConnectionString))
                throw new InvalidOperationException("The ConnectionString property has not been initialized.");
            base.Open();
        }

        public override SqliteCommand CreateCommand()
        {
            return new SqlCommand { Connection = this, CommandTimeout = DefaultTimeout, Transaction = Transaction };
        }
    }

    public sealed class SqlCommand : SqliteCommand
    {
        private static readonly Regex DecimalType = new Regex(@"^\s*(numeric|decimal|money|smallmoney)\b", RegexOptions.IgnoreCase);

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            using (var reader = ExecuteReader(behavior))
            {
                var table = new DataTable();
                foreach (DataRow column in reader.GetSchemaTable().Rows)
                {
                    bool isDecimal = DecimalType.IsMatch(column["DataTypeName"].ToString());
                    table.Columns.Add(column["ColumnName"].ToString(), isDecimal ? typeof(decimal) : (Type)column["DataType"]);
                }
                table.Load(reader);
                return table.CreateDataReader();
            }
        }
    }
}
