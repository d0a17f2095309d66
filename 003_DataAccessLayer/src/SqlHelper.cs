/*
 * Runs MySQL stored procedures through one connection held by each instance and returns the
 * results as typed lists, a DataSet, a DataTable or an affected-row count. Each public method
 * opens the connection if it is closed, builds a stored-procedure command from a name-to-value
 * dictionary, runs it and closes the connection in finally, so no connection stays open between
 * calls. Names listed in outParams are marked InputOutput and, after execution, their values are
 * copied back into the caller's dictionary through the ref parameter. Reader-based methods map
 * rows onto objects by matching property names to column names through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MySqlConnector;
using FensaTro.ExtensionMethods;


namespace DataAccessLayer
{
    public class SqlHelper
    {
        /// <summary>
        /// Must be assigned before any instance is created, because the constructor builds the
        /// connection only when this is non-null.
        /// </summary>
        public static string strConnectionString;
        MySqlConnection conn;
        public SqlHelper()
        {
            if (strConnectionString != null)
            {
                conn = new MySqlConnection(strConnectionString);
            }

        }

        /// <summary>
        /// Returns one object per row of the first result set; a second result set, if present,
        /// supplies a total count attached to the list by ReaderToList.
        /// </summary>
        public List<T> GetSingleDataList<T>(string strSPName, ref Dictionary<string, object> @params, List<string> outParams = null)
        {
            try
            {
                if (conn.State == System.Data.ConnectionState.Closed)
                    conn.Open();

                MySqlCommand cmd = conn.CreateCommand();
                cmd.CommandTimeout = 300000;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = strSPName;



                if (@params != null)
                {
                    foreach (string key in @params.Keys)
                    {
                        cmd.Parameters.AddWithValue(key, @params[key]);
                    }
                    // Only parameters already added from @params can be switched to InputOutput,
                    // so every output name must also be a key in the dictionary.
                    if (outParams != null)
                    {
                        foreach (MySqlParameter prm in cmd.Parameters)
                        {
                            if (outParams.Contains(prm.ParameterName))
                            {
                                prm.Direction = ParameterDirection.InputOutput;
                            }
                        }
                    }
                }
                MySqlDataReader dr = cmd.ExecuteReader();
                List<T> list = ReaderToList<T>(dr);
                // The reader is closed before output values are read, because ADO.NET providers
                // fill output parameters only once the reader is closed.
                dr.Close();
                if (outParams != null)
                {
                    foreach (string key in outParams)
                    {
                        @params[key] = cmd.Parameters[key].Value;
                    }
                }
                return list;
            }
            finally
            {
                conn.Close();
            }
        }



        /// <summary>
        /// Each inner list of objList must start with one sample instance whose type sets the row
        /// type; result set n is read into inner list n. For example, [[new A()], [new B()]] fills
        /// the first list with A objects from the first result set and the second with B objects
        /// from the next.
        /// </summary>
        public void GetMultipleDataList(ref List<List<object>> objList, string strSPName, ref Dictionary<string, object> @params, List<string> outParams = null)
        {
            try
            {
                if (conn.State == System.Data.ConnectionState.Closed)
                    conn.Open();

                MySqlCommand cmd = conn.CreateCommand();
                cmd.CommandTimeout = 120;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = strSPName;


                if (@params != null)
                {
                    foreach (string key in @params.Keys)
                    {
                        cmd.Parameters.AddWithValue(key, @params[key]);
                    }
                    if (outParams != null)
                    {
                        foreach (MySqlParameter prm in cmd.Parameters)
                        {
                            if (outParams.Contains(prm.ParameterName))
                            {
                                prm.Direction = ParameterDirection.InputOutput;
                            }
                        }
                    }
                }
                MySqlDataReader dr = cmd.ExecuteReader();
                foreach (List<object> obj in objList)
                {
                    ReaderToMultipleList(dr, obj);
                    // Advances to the next result set so the following inner list reads its own
                    // rows.
                    dr.NextResult();
                }
                dr.Close();

                if (outParams != null)
                {
                    foreach (string key in outParams)
                    {
                        @params[key] = cmd.Parameters[key].Value;
                    }
                }
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Builds a T through its parameterless constructor for each row and copies every column
        /// whose name matches a property. A property with no matching column throws
        /// IndexOutOfRangeException, which is swallowed, and a DBNull value is skipped, so both
        /// leave the property at its default.
        /// </summary>
        private List<T> ReaderToList<T>(IDataReader dr)
        {
            List<T> list = new List<T>();
            while (dr.Read())
            {
                T obj = (T)(Activator.CreateInstance(typeof(T)));
                foreach (System.Reflection.PropertyInfo info in obj.GetType().GetProperties())
                {
                    try
                    {
                        if (!object.Equals(dr[info.Name], DBNull.Value))
                        {
                            info.SetValue(obj, dr[info.Name], null);
                        }
                    }
                    catch (IndexOutOfRangeException exc)
                    {
                        //ignore
                    }
                }

                list.Add(obj);
            }
            // A second result set is treated as a paging total: its first row's first column is
            // converted to int and passed to setTotalRecordCount on the list.
            if (dr.NextResult())
            {
                dr.Read();
                list.setTotalRecordCount(Convert.ToInt32(dr[0]));
            }
            return list;
        }

        /// <summary>
        /// Fills a DataSet with every result set the procedure returns; returns null instead of an
        /// empty DataSet when it returns none.
        /// </summary>
        public DataSet GetMultipleResultSets(string strSqlSPName, Dictionary<string, object> @params)
        {
            MySqlCommand cmd = new MySqlCommand();
            DataSet dsr = null;

            try
            {
                //Setup connection
                if (conn.State == System.Data.ConnectionState.Closed)
                    conn.Open();

                cmd = conn.CreateCommand();

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = strSqlSPName;
                cmd.CommandTimeout = 300000;

                if (@params != null)
                {
                    foreach (string key in @params.Keys)
                    {
                        cmd.Parameters.AddWithValue(key, @params[key]);
                    }
                }

                dsr = new DataSet();
                MySqlDataAdapter clsDataAdapater = new MySqlDataAdapter(cmd);
                clsDataAdapater.Fill(dsr);
                // Callers must check for null, since a procedure with no result sets yields null
                // here, not an empty DataSet.
                if (dsr != null && dsr.Tables.Count > 0)
                    return dsr;
                return null;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {

                conn.Close();
            }
        }

        /// <summary>
        /// Fills a single DataTable from the procedure's first result set.
        /// </summary>
        public DataTable GetSingleResultSet(string strSqlSPName, Dictionary<string, object> @params)
        {
            MySqlCommand cmd = new MySqlCommand();
            DataTable dsr = null;

            try
            {
                //Setup connection
                if (conn.State == System.Data.ConnectionState.Closed)
                    conn.Open();

                cmd = conn.CreateCommand();

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = strSqlSPName;
                cmd.CommandTimeout = 300000;

                if (@params != null)
                {
                    foreach (string key in @params.Keys)
                    {
                        cmd.Parameters.AddWithValue(key, @params[key]);
                    }
                }

                dsr = new DataTable();
                MySqlDataAdapter clsDataAdapater = new MySqlDataAdapter(cmd);
                clsDataAdapater.Fill(dsr);
                // A result set with columns but zero rows returns null, not an empty table.
                if (dsr != null && dsr.Rows.Count > 0)
                    return dsr;
                return null;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {

                conn.Close();
            }
        }

        public int ExecuteStoredProcedure(string strSPName, ref Dictionary<string, object> @params, List<string> outParams = null)
        {
            MySqlCommand cmd = null;
            int retVal = 0;
            try
            {
                if (conn.State == System.Data.ConnectionState.Closed)
                    conn.Open();

                cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = strSPName;
                if (@params != null)
                {
                    foreach (string key in @params.Keys)
                    {
                        // The DataTable check runs for each key, so one call can mix table and
                        // scalar parameters.
                        cmd.Parameters.AddWithValue(key, @params[key] is DataTable ? DataTableToXml((DataTable)@params[key]) : @params[key]);
                    }
                    if (outParams != null)
                    {
                        foreach (MySqlParameter prm in cmd.Parameters)
                        {
                            if (outParams.Contains(prm.ParameterName))
                            {
                                prm.Direction = ParameterDirection.InputOutput;
                            }
                        }
                    }
                }
                retVal = cmd.ExecuteNonQuery();
                if (outParams != null)
                {
                    foreach (string key in outParams)
                    {
                        // After execution the dictionary entry for each output name is replaced by
                        // the value the procedure wrote.
                        @params[key] = cmd.Parameters[key].Value;
                    }
                }
                return retVal;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {

                conn.Close();
            }
        }


        /// <summary>
        /// MariaDB has no table-valued parameters, so a DataTable goes as its XML
        /// (&lt;DocumentElement&gt;&lt;TableName&gt;&lt;Column&gt;…), which the procedure reads with ExtractValue.
        /// </summary>
        private static string DataTableToXml(DataTable table)
        {
            using (System.IO.StringWriter writer = new System.IO.StringWriter())
            {
                table.WriteXml(writer);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Same flow as the other ExecuteStoredProcedure overload, but with no DataTable
        /// conversion; outParamsSize runs parallel to outParams and sets the Size of string-typed
        /// output parameters.
        /// </summary>
        public int ExecuteStoredProcedure(string strSPName, ref Dictionary<string, object> @params, List<string> outParams, List<int> outParamsSize)
        {
            try
            {
                if (conn.State == System.Data.ConnectionState.Closed)
                    conn.Open();

                MySqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = strSPName;
                cmd.CommandTimeout = 300000;
                int retVal;
                if (@params != null)
                {
                    foreach (string key in @params.Keys)
                    {
                        cmd.Parameters.AddWithValue(key, @params[key]);
                    }
                    if (outParams != null)
                    {
                        foreach (MySqlParameter prm in cmd.Parameters)
                        {
                            if (outParams.Contains(prm.ParameterName))
                            {
                                prm.Direction = ParameterDirection.InputOutput;
                                // Size is set only for parameters whose DbType is String; others
                                // keep their inferred size.
                                if (prm.DbType == DbType.String)
                                {
                                    // The size is found by the parameter's position in outParams:
                                    // with outParams ["msg","id"] and sizes [200,0], "msg" gets
                                    // Size 200 if it is a string.
                                    int index = outParams.IndexOf(prm.ParameterName);
                                    prm.Size = outParamsSize[index];
                                }
                            }
                        }
                    }
                }
                retVal = cmd.ExecuteNonQuery();
                if (outParams != null)
                {
                    foreach (string key in outParams)
                    {
                        @params[key] = cmd.Parameters[key].Value;
                    }
                }
                return retVal;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Takes the first element of lstObj as a type sample, removes it, then appends one
        /// instance of that type per row, with the same name matching and null handling as
        /// ReaderToList. The list passed in is changed in place and also returned.
        /// </summary>
        private List<object> ReaderToMultipleList(IDataReader dr, List<object> lstObj)
        {
            // lstObj must hold at least one element, since its first element supplies the type.
            Type obj1 = lstObj[0].GetType();
            // The sample is removed before rows are added, so the list ends up holding only rows
            // read from the database.
            lstObj.RemoveAt(0);
            while (dr.Read())
            {
                object obj = Activator.CreateInstance(obj1);
                foreach (System.Reflection.PropertyInfo info in obj.GetType().GetProperties())
                {
                    try
                    {
                        if (!object.Equals(dr[info.Name], DBNull.Value))
                        {
                            info.SetValue(obj, dr[info.Name], null);
                        }
                    }
                    catch (IndexOutOfRangeException exc)
                    {
                        //ignore
                    }
                }

                lstObj.Add(obj);
            }
            return lstObj;
        }

    }
}
