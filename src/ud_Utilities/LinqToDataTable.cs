/*
 * Builds a DataTable named after T, with a column for each public property of T and then a row for
 * each item, all read by reflection; an empty sequence gives the columns and no rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace ud_Utilities
{
    /// <summary>Turns a list into a DataTable with a column per public property (for data binding).</summary>
    public class LinqToDataTable
    {
        public DataTable ToDataTable<T>(IEnumerable<T> items)
        {
            var table = new DataTable(typeof(T).Name);
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (PropertyInfo property in properties)
            {
                // DataTable columns cannot have a Nullable<T> type, so an int? property becomes an
                // int column, which still accepts DBNull.
                table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            }
            foreach (T item in items)
            {
                DataRow row = table.NewRow();
                foreach (PropertyInfo property in properties)
                {
                    // A null property value is stored as DBNull.Value.
                    row[property.Name] = property.GetValue(item) ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
