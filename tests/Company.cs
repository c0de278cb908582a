/*
 * Gives each test its own in-memory SQLite database seeded from company.sql, with a helper that
 * runs SQL on it and a way to start the add-on against it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

namespace CALLAZA.BANKA.Tests
{
    /// <summary>A company database of its own, seeded from example/company.sql.</summary>
    public class Company
    {
        /// <summary>
        /// Static and locked because tests may build companies in parallel.
        /// </summary>
        private static readonly List<SqliteConnection> open = new List<SqliteConnection>();

        public Company()
        {
            // A new Guid names the database, and shared cache lets every connection with this
            // string reach the same data, which lasts only while one of them is open.
            ConnectionString = "Data Source=" + Guid.NewGuid() + ";Mode=Memory;Cache=Shared";
            SqliteConnection connection = new SqliteConnection(ConnectionString);
            connection.Open();
            lock (open) open.Add(connection);   // keeps the database for the run
            // company.sql is read from the test output directory.
            Sql(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "company.sql")));
        }

        public string ConnectionString { get; }

        public object Sql(string sql, params object[] values)
        {
            using SqliteConnection connection = new SqliteConnection(ConnectionString);
            connection.Open();
            using SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            // Values bind to $0, $1 and so on in order; the result is the first column of the
            // first row, or null when there is no row.
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("$" + i, values[i]);
            return command.ExecuteScalar();
        }

        public CALLAZA_AddOn Start() => new CALLAZA_AddOn(ConnectionString);
    }
}
