using System;
using System.Configuration;
using System.Linq;
using System.Threading;
using Npgsql;

namespace eStore.Tests
{
    /// <summary>
    /// Puts test rows straight into the database of the connection string "eStore" (App.config,
    /// which ./test points at ESTORE_DB). Values go as parameters: (column or parameter name, value)
    /// pairs. Fresh stores get module ids of their own, so tests never share rows.
    /// </summary>
    public static class Db
    {
        /// <summary>The seeded site and its store (module 1 on page 9).</summary>
        public static readonly Guid SiteGuid = new Guid("5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e0a01");
        public static readonly Guid StoreGuid = new Guid("5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e6001");

        private static int lastModuleId = new Random().Next(1000, 200000) * 10000;

        /// <summary>A name no other test uses: the prefix and eight random characters.</summary>
        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["eStore"].ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < args.Length; i += 2)
                {
                    command.Parameters.AddWithValue((string)args[i], args[i + 1] ?? DBNull.Value);
                }
                return command.ExecuteScalar();
            }
        }

        /// <summary>Inserts a row of the given columns and returns the column named by returning.</summary>
        public static object Insert(string table, string returning, params object[] columnValues)
        {
            string[] columns = columnValues.Where((c, i) => i % 2 == 0).Cast<string>().ToArray();
            return Scalar("insert into " + table + " (" + string.Join(", ", columns) + ") values (@" + string.Join(", @", columns)
                + ") returning " + returning, columnValues);
        }

        /// <summary>A new open store with a module id of its own.</summary>
        public static (Guid store, int module) Store()
        {
            int moduleId = Interlocked.Increment(ref lastModuleId);
            var store = (Guid)Insert("ud_eStoreStore", "guid", "guid", Guid.NewGuid(), "siteguid", SiteGuid, "moduleid", moduleId,
                "moduleguid", Guid.NewGuid(), "name", Unique("store"));
            return (store, moduleId);
        }

        public static int Category(int moduleId, string name, int parentId = 0, params object[] columnValues)
        {
            return (int)Insert("ud_eStoreCategory", "categoryid",
                new object[] { "moduleid", moduleId, "name", name, "parentid", parentId }.Concat(columnValues).ToArray());
        }

        public static Guid Product(Guid storeGuid, int categoryId, string name, decimal price, params object[] columnValues)
        {
            return (Guid)Insert("ud_eStoreProduct", "guid", new object[] { "guid", Guid.NewGuid(), "storeguid", storeGuid,
                "categoryid", categoryId, "name", name, "price", price, "url", "/" + name + ".aspx" }.Concat(columnValues).ToArray());
        }

        public static Guid Property(int moduleId, int categoryId, string name, params object[] columnValues)
        {
            return (Guid)Insert("ud_eStoreProperty", "guid", new object[] { "guid", Guid.NewGuid(), "moduleid", moduleId,
                "categoryid", categoryId, "property", name }.Concat(columnValues).ToArray());
        }

        public static void Value(int moduleId, Guid productGuid, Guid propertyGuid, string value)
        {
            Insert("ud_eStorePropertyValue", "productguid", "productguid", productGuid, "propertyguid", propertyGuid,
                "moduleid", moduleId, "propertyvalue", value);
        }
    }
}
