/*
 * Turns a list of objects into a DataTable named after the element type, with one column for each
 * public instance property and one row for each item, filled in property order.
 */
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace DataAccessLayer
{
    public class ListToDataTable
    {

        public DataTable ToDataTable<T>(List<T> items)
        {
            DataTable tb = new DataTable(typeof(T).Name);

            PropertyInfo[] props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in props)
            {
                // Columns are added by name only, so each takes the DataTable default string type,
                // not the property's type.
                tb.Columns.Add(prop.Name);
            }

            foreach (T item in items)
            {
                var values = new object[props.Length];
                for (var i = 0; i < props.Length; i++)
                {
                    values[i] = props[i].GetValue(item, null);
                }

                tb.Rows.Add(values);
            }
            return tb;
        }
    }
}
