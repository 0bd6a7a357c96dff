/*
 * Wraps SQLite access for the database classes: each Query, Scalar or Execute call opens its own
 * connection from the stored connection string, binds its arguments by position to @p0, @p1, ...,
 * runs the command and closes the connection. QueryRow narrows Query to its first row.
 */
using System;
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

namespace ClsDatabase
{
    /// <summary>
    /// Base of the database classes: one SQLite connection string, with queries whose values
    /// travel as the parameters @p0, @p1, ... in the order given.
    /// </summary>
    public class CDBServer
    {
        /// <summary>
        /// Set once in a constructor; the parameterless one reads the connection string named SSC
        /// from the configuration file.
        /// </summary>
        protected readonly string connectionString;

        public CDBServer() : this(ConfigurationManager.ConnectionStrings["SSC"].ConnectionString)
        {
        }

        public CDBServer(string connectionString)
        {
            this.connectionString = connectionString;
        }

        private static SqliteCommand CreateCommand(SqliteConnection conn, string sql, object[] args)
        {
            SqliteCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
            {
                // For args {"a", 5} this binds @p0 = "a" and @p1 = 5; a null becomes DBNull so it
                // is sent as SQL NULL.
                cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            }
            return cmd;
        }

        private SqliteConnection Open()
        {
            SqliteConnection conn = new SqliteConnection(connectionString);
            conn.Open();
            return conn;
        }

        public DataTable Query(string sql, params object[] args)
        {
            using (SqliteConnection conn = Open())
            using (SqliteDataReader reader = CreateCommand(conn, sql, args).ExecuteReader())
            {
                DataTable dt = new DataTable();
                // Load reads the whole result before the using blocks close the reader and
                // connection, so the table stays usable afterwards.
                dt.Load(reader);
                return dt;
            }
        }

        /// <summary>
        /// The first row of the query, or null when there is none.
        /// </summary>
        public DataRow QueryRow(string sql, params object[] args)
        {
            DataTable dt = Query(sql, args);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        public object Scalar(string sql, params object[] args)
        {
            using (SqliteConnection conn = Open())
            {
                // ExecuteScalar gives the first column of the first row, or null when there is no
                // row.
                return CreateCommand(conn, sql, args).ExecuteScalar();
            }
        }

        public int Execute(string sql, params object[] args)
        {
            using (SqliteConnection conn = Open())
            {
                return CreateCommand(conn, sql, args).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 数据库服务器的当前时间（本地时间）
        /// </summary>
        public static DateTime GetServerCurrentTime()
        {
            // A new default-connection instance is used, so a subclass on another connection
            // string still reads the clock of the SSC database.
            return Convert.ToDateTime(new CDBServer().Scalar("SELECT datetime('now','localtime')"));
        }
    }
}
