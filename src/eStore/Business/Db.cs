/*
 * Runs SQL against PostgreSQL through Npgsql, using the "eStore" connection string. Each call
 * opens its own connection, builds a command whose parameters come from name/value pairs, and
 * disposes both before returning. Query, One and Load map rows onto objects through Fill. Insert
 * and Update build their SQL from a row type's property names and read the values from the source
 * object's properties of the same names. DataSet fills one table per query on a single shared
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Npgsql;

namespace eStore.Business
{
    /// <summary>
    /// Plain ADO.NET on the connection string "eStore". Arguments are name/value pairs
    /// ("store", storeGuid, ...) sent as parameters. Rows map onto objects by column name, which
    /// matches a property name whatever its case; a table takes the name of its row class and a
    /// column per property of it.
    /// </summary>
    internal static class Db
    {
        /// <summary>
        /// Read once, when the class is first used, so a missing "eStore" entry makes that first
        /// use fail.
        /// </summary>
        private static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["eStore"].ConnectionString;

        private static NpgsqlConnection Open()
        {
            var connection = new NpgsqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        private static NpgsqlCommand Command(NpgsqlConnection connection, string sql, object[] args)
        {
            var command = new NpgsqlCommand(sql, connection);
            // Arguments are read two at a time, so args must hold an even count, with a name at
            // each even index and its value after it. For example, ("order", g) adds one parameter
            // @order with value g.
            for (int i = 0; i < args.Length; i += 2)
            {
                // A null value is sent as DBNull, so the parameter still exists and compares as
                // SQL null.
                command.Parameters.AddWithValue((string)args[i], args[i + 1] ?? DBNull.Value);
            }
            return command;
        }

        public static int Execute(string sql, params object[] args)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            {
                return command.ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            {
                // ExecuteScalar gives the first column of the first row, or null when the
                // statement returns no rows.
                return command.ExecuteScalar();
            }
        }

        public static List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            var rows = new List<T>();
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new T();
                    Fill(row, reader);
                    rows.Add(row);
                }
            }
            return rows;
        }

        public static T One<T>(string sql, params object[] args) where T : class, new()
        {
            // Every row is still read and mapped, but only the first is kept; null is returned
            // when there are none.
            return Query<T>(sql, args).FirstOrDefault();
        }

        /// <summary>Fills target from the first row; false when there is none.</summary>
        public static bool Load(object target, string sql, params object[] args)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            using (var reader = command.ExecuteReader())
            {
                if (!reader.Read()) return false;
                Fill(target, reader);
                return true;
            }
        }

        private static void Fill(object target, IDataRecord record)
        {
            for (int i = 0; i < record.FieldCount; i++)
            {
                // Matching ignores case, so a column named orderguid fills OrderGuid. Columns with
                // no matching property are skipped.
                PropertyInfo property = target.GetType().GetProperty(record.GetName(i),
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                // A null column leaves the property at its default; for example, a Product's
                // CategoryName stays empty when no category is joined.
                if (property == null || !property.CanWrite || record.IsDBNull(i)) continue;
                // For a nullable property the value is converted to the underlying type, for
                // example int for int?.
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(target, Convert.ChangeType(record.GetValue(i), type, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>A table per named query, for data binding (column names as written in the SQL).</summary>
        public static DataSet DataSet(string[] names, string[] queries, params object[] args)
        {
            var data = new DataSet();
            using (var connection = Open())
            {
                // names and queries are paired by index, and every query gets the same args.
                for (int i = 0; i < names.Length; i++)
                {
                    using (var adapter = new NpgsqlDataAdapter(Command(connection, queries[i], args)))
                    {
                        adapter.Fill(data, names[i]);
                    }
                }
            }
            return data;
        }

        private static string[] Columns(Type rowType, string skip)
        {
            // The skipped name is the key or generated column passed by the caller, so it is left
            // out of the column list.
            return rowType.GetProperties().Select(p => p.Name).Where(n => n != skip).ToArray();
        }

        private static object[] Values(object source, string[] columns)
        {
            return columns.SelectMany(c => new[] { c, source.GetType().GetProperty(c).GetValue(source) }).ToArray();
        }

        /// <summary>
        /// Inserts source into the table of rowType, one column per property of rowType; a
        /// generated column is left to the database and its value returned.
        /// </summary>
        public static object Insert(Type rowType, object source, string generated = null)
        {
            string[] columns = Columns(rowType, generated);
            // For a row type X with properties Id and Name and generated "Id", this runs "insert
            // into X (Name) values (@Name) returning Id" and returns the new Id. Without
            // generated, it returns null.
            return Scalar("insert into " + rowType.Name + " (" + string.Join(", ", columns) + ") values (@"
                + string.Join(", @", columns) + ")" + (generated == null ? "" : " returning " + generated),
                Values(source, columns));
        }

        public static int Update(Type rowType, object source, string key)
        {
            string[] columns = Columns(rowType, key);
            // With key "Id" this runs "update X set Name = @Name where Id = @Id". The key is
            // appended to the values so @Id is bound too, and the result is the number of rows
            // changed.
            return Execute("update " + rowType.Name + " set " + string.Join(", ", columns.Select(c => c + " = @" + c))
                + " where " + key + " = @" + key, Values(source, columns.Concat(new[] { key }).ToArray()));
        }
    }
}
