// Stand-in for the platform's database provider (Welririx.Core.Data): PostgreSQL through Npgsql
// stands in for the product's SQL server. The connection string is the "Welririx" setting of
// web.config (or of the test assembly's App.config).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Npgsql;

namespace Welririx.Core.Data
{
    public class DataProvider
    {
        public const string SettingName = "Welririx";

        public static string ConnectionString
        {
            get
            {
                ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[SettingName];
                if (setting == null) throw new ConfigurationErrorsException("The connection string '" + SettingName + "' is not set.");
                return setting.ConnectionString;
            }
        }

        public NpgsqlConnection Open()
        {
            var connection = new NpgsqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        private static NpgsqlCommand Command(NpgsqlConnection connection, string sql, IDictionary<string, object> parameters)
        {
            var command = new NpgsqlCommand(sql, connection);
            if (parameters != null)
            {
                foreach (var pair in parameters)
                {
                    command.Parameters.AddWithValue(pair.Key, pair.Value ?? DBNull.Value);
                }
            }
            return command;
        }

        /// <summary>Runs a query and gives its rows as a table.</summary>
        public DataTable Query(string sql, IDictionary<string, object> parameters)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, parameters))
            using (var adapter = new NpgsqlDataAdapter(command))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        public object Scalar(string sql, IDictionary<string, object> parameters)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, parameters))
            {
                return command.ExecuteScalar();
            }
        }

        public int Execute(string sql, IDictionary<string, object> parameters)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }
    }
}
