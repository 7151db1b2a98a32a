/*
 * Runs SQL against SQL Server through the SqlClient provider factory. Each query method opens its
 * own connection and runs one command, or one command per parameter row inside a transaction. It
 * then disposes the command, reader and connection before returning. Commands are built by
 * CreateCommand, which binds the arguments by position as @p0, @p1 and so on, so callers' SQL
 * refers to arguments by index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace DataConverter.Core.Common
{
    /// <summary>
    /// SQL Server 数据库访问，连接由 "System.Data.SqlClient" 提供程序创建。
    /// 参数依次以 @p0、@p1…… 引用。
    /// </summary>
    public class DBHelper
    {
        private readonly DbProviderFactory _factory;
        private readonly string _connectionString;

        public DBHelper(string connectionString)
        {
            // GetFactory throws if no provider is registered under this name, so a missing
            // registration shows up when a helper is constructed.
            _factory = DbProviderFactories.GetFactory("System.Data.SqlClient");
            _connectionString = connectionString;
        }

        /// <summary>
        /// 打开连接
        /// </summary>
        public DbConnection OpenConnection()
        {
            var connection = _factory.CreateConnection();
            connection.ConnectionString = _connectionString;
            // If Open fails, the connection is disposed before the exception is rethrown. On
            // success the caller owns the open connection and must dispose it.
            try
            {
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            return connection;
        }

        /// <summary>
        /// 查询，返回数据表
        /// </summary>
        public DataTable ExecuteQueryAsDataTable(string sql, CommandType commandType, params object[] parameters)
        {
            using (var connection = OpenConnection())
            using (var command = CreateCommand(connection, sql, commandType, parameters))
            using (var reader = command.ExecuteReader())
            {
                var table = new DataTable();
                // Load reads every row into the table before the reader and connection are
                // disposed, so the returned table stays usable afterwards.
                table.Load(reader);
                return table;
            }
        }

        /// <summary>
        /// 执行，返回影响的行数
        /// </summary>
        public int ExecuteNonQuery(string sql, CommandType commandType, params object[] parameters)
        {
            using (var connection = OpenConnection())
            using (var command = CreateCommand(connection, sql, commandType, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 在一个事务中对每组参数执行一次，失败则全部回滚；返回影响的行数
        /// </summary>
        public int ExecuteNonQueryInTransaction(string sql, IEnumerable<object[]> parameterRows)
        {
            using (var connection = OpenConnection())
            using (var transaction = connection.BeginTransaction())
            {
                // Rows affected are summed across commands; e.g. three parameter rows that each
                // insert one row give 3. An empty sequence commits an empty transaction and
                // returns 0.
                int count = 0;
                foreach (var parameters in parameterRows)
                {
                    using (var command = CreateCommand(connection, sql, CommandType.Text, parameters))
                    {
                        command.Transaction = transaction;
                        count += command.ExecuteNonQuery();
                    }
                }
                // Commit is reached only if every command succeeded. An exception skips it, and
                // disposing the uncommitted transaction rolls back the earlier rows.
                transaction.Commit();
                return count;
            }
        }

        private static DbCommand CreateCommand(DbConnection connection, string sql, CommandType commandType, object[] parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            command.CommandType = commandType;
            for (int i = 0; i < parameters.Length; i++)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                // A null argument becomes DBNull.Value because the provider sends SQL NULL only
                // for DBNull; e.g. arguments "A" and null bind @p0 = 'A' and @p1 = NULL.
                parameter.Value = parameters[i] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
