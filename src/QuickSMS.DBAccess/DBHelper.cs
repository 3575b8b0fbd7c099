using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace QuickSMS.DBAccess
{
    /// <summary>
    /// Plain ADO.NET access to the database named by a provider and a connection string.
    /// </summary>
    public class DBHelper
    {
        #region Constructor

        /// <summary>
        /// Reads the connection string and its provider from the "QuickSMS" entry of the program's config file.
        /// </summary>
        public DBHelper()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["QuickSMS"];
            if (settings == null)
                throw new ConfigurationErrorsException("The config file has no connectionStrings entry named QuickSMS.");

            ConnectionString = settings.ConnectionString;
            ProviderName = settings.ProviderName;
        }

        public DBHelper(string connectionString, string providerName)
        {
            ConnectionString = connectionString;
            ProviderName = providerName;
        }

        #endregion

        #region Properties

        public string ConnectionString { get; set; }

        public string ProviderName { get; set; }

        #endregion

        #region Queries

        public DataTable FillTable(string sql)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory(ProviderName);
            using (DbCommand command = CreateCommand(factory, sql))
            using (command.Connection)
            {
                DbDataAdapter adapter = factory.CreateDataAdapter();
                adapter.SelectCommand = command;
                DataTable dtResult = new DataTable();
                adapter.Fill(dtResult);
                return dtResult;
            }
        }

        /// <summary>
        /// Returns the first row that the query gives, or null.
        /// </summary>
        public DataRow GetDataRow(string sql)
        {
            DataTable dtResult = FillTable(sql);
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0] : null;
        }

        public object ExecuteScalar(string sql)
        {
            using (DbCommand command = CreateCommand(DbProviderFactories.GetFactory(ProviderName), sql))
            using (command.Connection)
            {
                return command.ExecuteScalar();
            }
        }

        #endregion

        #region Stored procedures

        /// <summary>
        /// Runs a stored procedure with the @-named parameters of htParams. With IsReturnValue it returns the
        /// value that the procedure answers (the first column of its first row, 0 when it answers nothing),
        /// else the number of rows it affected.
        /// </summary>
        public int ExecuteStoredProcedure(string ProcedureName, Hashtable htParams, bool IsReturnValue)
        {
            using (DbCommand command = CreateCommand(DbProviderFactories.GetFactory(ProviderName), ProcedureName))
            using (command.Connection)
            {
                command.CommandType = CommandType.StoredProcedure;
                foreach (DictionaryEntry entry in htParams)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = Convert.ToString(entry.Key);
                    parameter.Value = entry.Value ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }

                if (!IsReturnValue)
                    return command.ExecuteNonQuery();
                object result = command.ExecuteScalar();
                return result == null || result == DBNull.Value ? 0 : Convert.ToInt32(result);
            }
        }

        /// <summary>
        /// As ExecuteStoredProcedure, but a database error's message goes into sError, and 0 is returned.
        /// </summary>
        public int ExecuteStoredProcedure(string ProcedureName, Hashtable htParams, bool IsReturnValue, ref string sError)
        {
            try
            {
                return ExecuteStoredProcedure(ProcedureName, htParams, IsReturnValue);
            }
            catch (DbException ex)
            {
                sError = ex.Message;
                return 0;
            }
        }

        #endregion

        private DbCommand CreateCommand(DbProviderFactory factory, string commandText)
        {
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = ConnectionString;
            connection.Open();
            DbCommand command = connection.CreateCommand();
            command.CommandText = commandText;
            return command;
        }
    }
}
