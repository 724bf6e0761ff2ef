// The tests' own access to the test database: they make their accounts and read the results.
using System;
using System.Collections.Generic;
using Npgsql;

namespace Welririx.Billing.Tests
{
    public static class Db
    {
        public static object Scalar(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(WebServer.TestDatabase))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                {
                    for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                    return command.ExecuteScalar();
                }
            }
        }

        public static int Int(string sql, params object[] values)
        {
            return Convert.ToInt32(Scalar(sql, values));
        }

        /// <summary>A text no other test uses, for account numbers and names.</summary>
        public static string Unique(string prefix)
        {
            return prefix + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Inserts an account and gives its key.</summary>
        public static int Account(string number, string status, int moveInStatus, int? exception, DateTime moveInDate, int? key = null)
        {
            return Int("INSERT INTO Billing.ACCOUNT (" + (key.HasValue ? "ACCOUNTKEY, " : "") + "ACCOUNTNUMBER, ACCOUNTSTATUS, OCCUPANT, MOVEINDATE, MOVEINSTATUS, MOVEINEXCEPTION, " +
                "MOVEINADMINISTRATIVEHOLDDATETIME, MOVEINADMINISTRATIVEHOLDBY, MOVEINADMINISTRATIVEHOLDREASON) VALUES (" + (key.HasValue ? "@p7, " : "") +
                "@p0, @p1, 'TENANT', @p2, @p3, @p4, @p5, 2, @p6) RETURNING ACCOUNTKEY",
                number, status, moveInDate, moveInStatus, exception, moveInDate.AddDays(1), 2, key ?? 0);
        }
    }
}
