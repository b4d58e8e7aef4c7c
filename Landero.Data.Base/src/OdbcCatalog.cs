using System;
using System.Data;
using System.Data.Odbc;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Landero.Data
{
    /// <summary>
    /// Reads the ODBC catalog through the driver (SQLTables, SQLColumns, SQLStatistics), the calls
    /// OdbcConnection.GetSchema makes for its Tables, Views, Columns and Indexes collections. Mono's
    /// GetSchema throws before it gets there (its metadata resource is missing), so
    /// ODBCデータベース asks here; the rows carry the driver's catalog columns (TABLE_NAME,
    /// TABLE_TYPE, COLUMN_NAME ...) as GetSchema's do.
    /// </summary>
    internal static class OdbcCatalog
    {
        // ODBC's function numbers (sql.h): SQL_API_SQLCOLUMNS, SQL_API_SQLSTATISTICS, SQL_API_SQLTABLES.
        private const int SQLColumns = 40;
        private const int SQLStatistics = 53;
        private const int SQLTables = 54;

        /// <summary>
        /// restrictions are catalog, schema, table (and column for Columns), as for GetSchema.
        /// The command carries the connection and the open transaction.
        /// </summary>
        internal static DataTable GetSchema(IDbCommand command, string collectionName, params string[] restrictions)
        {
            var arguments = new object[5];
            Array.Copy(restrictions, arguments, restrictions.Length);
            int function = SQLColumns;
            if (collectionName == OdbcMetaDataCollectionNames.Indexes)
            {
                function = SQLStatistics;
                // The last two arguments of SQLStatistics: unique indexes only (SQL_INDEX_UNIQUE), counts need not be exact (SQL_QUICK).
                arguments[3] = (short)0;
                arguments[4] = (short)0;
            }
            else if (collectionName != OdbcMetaDataCollectionNames.Columns)
            {
                function = SQLTables;
                // The fourth argument of SQLTables is the table type; Tables lists every type.
                arguments[3] = collectionName == OdbcMetaDataCollectionNames.Views ? "VIEW" : null;
            }

            var call = typeof(OdbcCommand).GetMethod("ExecuteReaderFromSQLMethod", BindingFlags.Instance | BindingFlags.NonPublic);
            var api = typeof(OdbcCommand).Assembly.GetType("System.Data.Odbc.ODBC32+SQL_API");
            IDataReader reader;
            try
            {
                reader = (IDataReader)call.Invoke(command, new object[] { arguments, Enum.ToObject(api, function) });
            }
            catch (TargetInvocationException e)
            {
                // The driver's own error (OdbcException), as GetSchema would throw it.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }

            var table = new DataTable(collectionName);
            using (reader)
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
            }
            return table;
        }
    }
}
