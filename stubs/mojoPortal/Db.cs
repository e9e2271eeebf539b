// Host stand-in: the CMS's data access to its own tables (connection string "eStore" in web.config).
using System.Configuration;
using System.Data;
using Npgsql;

namespace mojoPortal.Data
{
    /// <summary>Runs SQL on the host's tables; parameters come as name/value pairs ("@name", value, ...).</summary>
    internal static class Db
    {
        private static NpgsqlCommand Command(NpgsqlConnection conn, string sql, object[] args)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                cmd.Parameters.AddWithValue((string)args[i], args[i + 1] ?? System.DBNull.Value);
            }
            return cmd;
        }

        private static NpgsqlConnection Open()
        {
            NpgsqlConnection conn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["eStore"].ConnectionString);
            conn.Open();
            return conn;
        }

        public static DataTable Table(string sql, params object[] args)
        {
            using (NpgsqlConnection conn = Open())
            using (NpgsqlCommand cmd = Command(conn, sql, args))
            using (NpgsqlDataReader reader = cmd.ExecuteReader())
            {
                DataTable table = new DataTable();
                table.Load(reader);
                return table;
            }
        }

        public static DataRow Row(string sql, params object[] args)
        {
            DataTable table = Table(sql, args);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>A reader that closes its connection when it is closed.</summary>
        public static IDataReader Reader(string sql, params object[] args)
        {
            NpgsqlConnection conn = Open();
            return Command(conn, sql, args).ExecuteReader(CommandBehavior.CloseConnection);
        }

        public static int Execute(string sql, params object[] args)
        {
            using (NpgsqlConnection conn = Open())
            using (NpgsqlCommand cmd = Command(conn, sql, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (NpgsqlConnection conn = Open())
            using (NpgsqlCommand cmd = Command(conn, sql, args))
            {
                return cmd.ExecuteScalar();
            }
        }
    }
}
