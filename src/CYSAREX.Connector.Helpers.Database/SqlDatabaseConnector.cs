/*
 * Runs raw SQL text against SQL Server using a connection string held in the connector, and wraps
 * any failure in a DatabaseQueryException whose message embeds the query text. Every public call
 * builds its own SqlConnection from the stored string, runs one command and disposes the
 * connection, so no connection is shared between calls. SetConnectionString must be called first;
 * the other methods all read that field. The write methods reject an empty query before opening
 * the connection and return the affected-row count from ExecuteNonQuery.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace CYSAREX.Connector.Helpers.Database
{

    public class DatabaseConnectException : ApplicationException
    {
        /// <summary>
        /// The argument replaces '{0}', so "srv01" gives "Ha ocurrido un error al conectar con
        /// 'srv01'.".
        /// </summary>
        private static string _template = "Ha ocurrido un error al conectar con '{0}'.";
        public DatabaseConnectException(string msg) : base(String.Format(_template, msg))
        {
        }

        public DatabaseConnectException(string msg, Exception inner) : base(String.Format(_template, msg), inner)
        { }
    }

    /// <summary>
    /// Holds only the connection string, so one instance can be reused; changing the string affects
    /// every later call.
    /// </summary>
    public class SqlDatabaseConnector
    {
        /// <summary>
        /// Null until SetConnectionString runs; with null, Open throws, and that error is wrapped
        /// or turned into false by the callers.
        /// </summary>
        private string _connectionString;

        private static SqlDataAdapter GetAdapter(SqlCommand command)
        {
            return new SqlDataAdapter(command);
        }

        private static SqlConnection GetConnection(string connectionString)
        {
            return new SqlConnection(connectionString);
        }

        private static SqlCommand GetCommand(string query, SqlConnection connection)
        {
            return new SqlCommand(query, connection);
        }

        #region Métodos públicos

        public void SetConnectionString(string cadenaConexion)
        {
            _connectionString = cadenaConexion;
        }

        /// <summary>
        /// No empty-query check here, unlike the write methods; an empty or null query fails inside
        /// Fill and is wrapped like any other error.
        /// </summary>
        public DataSet Select(string query)
        {
            using (SqlConnection connection = GetConnection(_connectionString))
            {
                try
                {
                    DataSet dataSet = new DataSet();
                    SqlDataAdapter dataAdapter = GetAdapter(GetCommand(query, connection));
                    // Fill opens the closed connection itself and closes it again, which is why
                    // Open is never called here.
                    dataAdapter.Fill(dataSet);
                    
                    return dataSet;
                }
                catch (Exception e)
                {
                    // The finally guarantees the wrapped exception is thrown even if Close itself
                    // throws; the original error stays as the inner exception.
                    try
                    {
                        connection.Close();
                    }
                    finally
                    {
                        throw new DatabaseQueryException(query, e);
                    }
                }
                
            }
        }

        public int Insert(string query)
        {
            using (SqlConnection connection = GetConnection(_connectionString))
            {
                try
                {
                    SqlCommand command = GetCommand(query, connection);
                    
                    // Runs after the command is built but before Open, so an empty query never
                    // reaches the server; a null query throws here too and is wrapped by the
                    // catch.
                    if (query.Equals(string.Empty))
                    {
                        throw new Exception();
                    }
                    connection.Open();
                    // Rows affected, for example 3 for an insert of three rows, or -1 when the
                    // server reports no count.
                    int returned = command.ExecuteNonQuery();
                    connection.Close();

                    return returned;

                }
                catch(Exception e)
                {
                    try
                    {
                        connection.Close();
                    }
                    finally
                    {
                        throw new DatabaseQueryException(query, e);
                    }
                }
            }
        }

        /// <summary>
        /// generatedId is only set on success; on any failure the caller gets the exception
        /// instead.
        /// </summary>
        public int Insert(string query, out int generatedId)
        {
            using(SqlConnection connection = GetConnection(_connectionString))
            {
                try
                {
                    // SCOPE_IDENTITY runs in the insert's own batch, so it gives the identity of
                    // this insert and not one that a trigger of the table generated.
                    SqlCommand command = GetCommand(query + ";SELECT @generatedId = SCOPE_IDENTITY();", connection);
                    SqlParameter identity = command.Parameters.Add("@generatedId", SqlDbType.Int);
                    identity.Direction = ParameterDirection.Output;

                    if (query.Equals(string.Empty))
                    {
                        throw new Exception();
                    }
                    connection.Open();
                    int returned = command.ExecuteNonQuery();
                    // If no identity was generated, the value is DBNull, Convert.ToInt32 throws,
                    // and the catch turns that into a DatabaseQueryException.
                    generatedId = Convert.ToInt32(identity.Value);
                    connection.Close();

                    return returned;
                }
                catch(Exception e)
                {
                    try
                    {
                        connection.Close();
                    }
                    finally
                    {
                        throw new DatabaseQueryException(query, e);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as Insert: empty check, open, execute, close, return the affected-row count.
        /// </summary>
        public int Update(string query)
        {
            using (SqlConnection connection = GetConnection(_connectionString))
            {
                try
                {
                    SqlCommand command = GetCommand(query, connection);

                    if (query.Equals(string.Empty))
                    {
                        throw new Exception();
                    }

                    connection.Open();
                    int returned = command.ExecuteNonQuery();
                    connection.Close();

                    return returned;
                }
                catch (Exception e)
                {
                    try
                    {
                        connection.Close();
                    }
                    finally
                    {
                        throw new DatabaseQueryException(query, e);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as Update; a delete matching no rows returns 0 rather than throwing.
        /// </summary>
        public int Delete(string query)
        {
            using (SqlConnection connection = GetConnection(_connectionString))
            {
                try
                {
                    SqlCommand command = GetCommand(query, connection);

                    if (query.Equals(string.Empty))
                    {
                        throw new Exception();
                    }

                    connection.Open();
                    int returned = command.ExecuteNonQuery();
                    connection.Close();

                    return returned;
                }
                catch (Exception e)
                {
                    try
                    {
                        connection.Close();
                    }
                    finally
                    {
                        throw new DatabaseQueryException(query, e);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the other write methods, but the affected-row count is discarded.
        /// </summary>
        public void Exec(string query)
        {
            using (SqlConnection connection = GetConnection(_connectionString))
            {
                try
                {
                    SqlCommand command = GetCommand(query, connection);

                    if (query.Equals(string.Empty))
                    {
                        throw new Exception();
                    }

                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
                catch (Exception e)
                {
                    try
                    {
                        connection.Close();
                    }
                    finally
                    {
                        throw new DatabaseQueryException(query, e);
                    }
                }
            }
        }

        public bool Test()
        {
            // The SqlConnection constructor sits outside the try, so a badly formatted connection
            // string throws instead of returning false.
            using (SqlConnection connection = GetConnection(_connectionString))
            {
                try
                {
                    connection.Open();
                    connection.Close();

                    return true;
                }
                catch
                {
                    // Every failure to open, such as a wrong server or bad credentials, becomes
                    // false and the cause is dropped.
                    return false;
                }
            }
        }

        #endregion
    }

    public class DatabaseQueryException : ApplicationException
    {
        private const string Template = "Ha ocurrido un error al realizar la consulta '{0}'.";

        /// <summary>
        /// The argument is the query text, so the message quotes the SQL that failed.
        /// </summary>
        public DatabaseQueryException(string msg) : base(String.Format(Template, msg))
        {
        }

        public DatabaseQueryException(string msg, Exception inner) : base(String.Format(Template, msg), inner)
        { }
    }
}
