/*
 * Stores and reads RFID read records in an Access database file through one Jet OLE DB connection,
 * and also lists its tables, their session IDs and rows, and can create a new empty database file.
 * Each method that talks to the connection opens it if needed, runs one command and closes it in a
 * finally block, so the next call always starts from a closed connection. Table names are wrapped
 * in brackets with any ']' removed, and values are passed as positional '?' parameters. Most
 * errors are shown in a message box and give an empty result, but RFIDDataExisted lets them
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Data;

namespace Data_Acquisition
{
    class DBOperation
    {
        // Dataset to save database tabledata in real time
        private DataSet m_dataSet;
        // Store the connect string
        private string m_conntionString;
        // Database connection
        private OleDbConnection m_connection;

        #region public functions

        //Consturct the object
        public DBOperation()
        {
            m_dataSet = new DataSet();
            // The database path is fixed here: RFIDData.mdb in the folder returned by
            // ApplicationDataFolders.AllUsersApplicationData(), and every later call on this
            // instance uses it.
            m_conntionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + ApplicationDataFolders.AllUsersApplicationData() + @"\RFIDData.mdb";
            m_connection = new OleDbConnection(m_conntionString);
        }
        ~DBOperation()
        {
        }

        //static shared instance of DBOperation
        private static DBOperation SaveDataOpr = new DBOperation();

        /// <summary>
        /// Add new data to database
        /// RFIDData: read data (EPC)
        /// Antenna : antenna number
        /// RRSI    : read RRSI
        /// TimeStamp: time stamp of write command
        /// </summary>
        public void addNewData(string RFIDData, string Antenna, string RRSI, string TimeStamp, string SessionID, string TableName, string DataType)
        {
            try
            {
                //Add new data into database
                if (m_connection.State != ConnectionState.Open)
                {
                    m_connection.Open();
                }
                // OLE DB binds '?' markers by position, not by parameter name, so the six
                // parameters below fill the table's columns in the order they are added: RFIDData,
                // DataType, Antenna, RRSI, then the timestamp literal, then SessionID and
                // TableName. The timestamp is put inline between '#' delimiters after its own '#'
                // characters are removed, so 'a#b' becomes '#ab#' and a null gives '##'.
                string sql = @"INSERT INTO " + QuoteTableName(TableName) + " VALUES (?,?,?,?,#" +
                    (TimeStamp ?? string.Empty).Replace("#", string.Empty) + "#,?,?)";
                OleDbCommand oCmd = new OleDbCommand(sql, m_connection);
                oCmd.Parameters.AddWithValue("@RFIDData", RFIDData ?? string.Empty);
                oCmd.Parameters.AddWithValue("@DataType", DataType ?? string.Empty);
                oCmd.Parameters.AddWithValue("@Antenna", Antenna ?? string.Empty);
                oCmd.Parameters.AddWithValue("@RRSI", RRSI ?? string.Empty);
                oCmd.Parameters.AddWithValue("@SessionID", SessionID ?? string.Empty);
                oCmd.Parameters.AddWithValue("@TableName", TableName ?? string.Empty);
                // Fill runs the INSERT on the already open connection; an INSERT returns no rows,
                // so m_dataSet gains none.
                OleDbDataAdapter oda = new OleDbDataAdapter(oCmd);
                oda.Fill(m_dataSet);
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Function addNewData " + ex.Message);
            }
            finally
            {
                // Closing in finally keeps the one-open-call-at-a-time pattern even when the
                // insert fails.
                if (m_connection.State == ConnectionState.Open)
                {
                    m_connection.Close();
                }
            }
        }

        //check whether RFID data existed in database
        public bool RFIDDataExisted(string RFIDData, string TableName)
        {
            bool blExist = false;
            // Only whether a first matching row exists is read. Unlike the other methods, errors
            // from opening or querying are not caught here; the connection is closed all the same.
            string sql = @"SELECT * FROM " + QuoteTableName(TableName) + " WHERE RFID_Data = ?";
            OleDbCommand oCmd = new OleDbCommand(sql, m_connection);
            // A null RFIDData is compared as an empty string, so it matches only rows whose
            // RFID_Data is empty.
            oCmd.Parameters.AddWithValue("@RFIDData", RFIDData ?? string.Empty);
            try
            {
                if (m_connection.State != ConnectionState.Open)
                {
                    m_connection.Open();
                }
                OleDbDataReader search_reader = oCmd.ExecuteReader();
                // Only the first row is needed; one match or many give the same true.
                if (search_reader.Read())
                {
                    blExist = true;
                }
                if (m_connection.State == ConnectionState.Open)
                {
                    m_connection.Close();
                }
                search_reader.Close();
                if (m_connection.State != ConnectionState.Open)
                {
                    m_connection.Close();
                }
            }
            finally
            {
                // Closing the connection also closes a reader left open by an error.
                m_connection.Close();
            }

            return blExist;
        }
        //check whether table existed
        public bool TableExisted(string TableName)
        {
            // A null name returns false without touching the connection.
            if (TableName == null)
            {
                return false;
            }

            // Any error while opening or reading the schema is swallowed and reported as false,
            // the same as a missing table.
            try
            {
                if (m_connection.State != ConnectionState.Open)
                {
                    m_connection.Open();
                }
                // Without restrictions the schema lists every table type, so a system table or
                // view with the given name also counts; the name match below is exact and
                // case-sensitive.
                DataTable dt = m_connection.GetSchema("Tables");
                foreach (DataRow row in dt.Rows)
                {
                    foreach (DataColumn col in dt.Columns)
                    {
                        if (col.ColumnName == "TABLE_NAME" && row[col].ToString() == TableName)
                        {
                            // Returning from inside try still runs the finally block, so the
                            // connection is closed on a match too.
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }            
            finally
            {
                m_connection.Close();
            }            

            return false;
        }
        //get table list available in database
        public List<string> getTableList()
        {
            List<string> strTableList = new List<string>();
            try
            {
                if (m_connection.State != ConnectionState.Open)
                {
                    m_connection.Open();
                }
                // The four Tables restrictions are catalog, schema, table name and table type;
                // only the type is narrowed.
                string[] restrictions = new string[4];
                restrictions[0] = null;
                restrictions[1] = null;
                restrictions[2] = null;
                restrictions[3] = "Table";     //To avoid getting system tables use "Table" and not "User"

                DataTable dt = m_connection.GetSchema("Tables", restrictions);
                foreach (DataRow row in dt.Rows)
                {
                    foreach (DataColumn col in dt.Columns)
                    {
                        // Of all the schema columns, only TABLE_NAME is copied, one entry per
                        // table row.
                        if (col.ColumnName == "TABLE_NAME")
                        {
                            strTableList.Add(row[col].ToString());
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                m_connection.Close();
            }            

            return strTableList;
        }
        //get session id available in tables
        public List<string> getSessionIDFromTables(List<string> TableList)
        {
            List<string> SessionIDList = new List<string>();
            //generate sql string
            OleDbCommand oCmd;
            OleDbDataAdapter oda;
            DataTable dt = new DataTable();
            string sql = "Select DISTINCT SessionID FROM ";
            bool bSuccess = true;
            int index = 0;
            // An empty list returns at once, because the SQL built below would otherwise end at
            // 'FROM ' with no table.
            if (TableList.Count == 0)
            {
                return SessionIDList;
            }
            // For ["A","B"] this builds "Select DISTINCT SessionID FROM [A] UNION Select DISTINCT
            // SessionID FROM [B]"; UNION also removes IDs repeated across tables.
            foreach (string TableName in TableList)
            {
                if (index == 0)
                {
                    sql += QuoteTableName(TableName);
                }
                else
                {
                    sql += " UNION Select DISTINCT SessionID FROM " + QuoteTableName(TableName);
                }
                index++;
            }
            try
            {
                // The connection is not opened here; Fill opens a closed connection itself and
                // closes it again when done.
                oCmd = new OleDbCommand(sql, m_connection);
                oda = new OleDbDataAdapter(oCmd);
                oda.Fill(dt);
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Function getSessionIDFromTables: " + ex.Message);
                bSuccess = false;
            }
            finally
            {
                if (m_connection.State == ConnectionState.Open)
                {
                    m_connection.Close();
                }
            }

            // After a failure the list stays empty even if some rows reached dt.
            if (bSuccess)
            {
                foreach (DataRow row in dt.Rows)
                {
                    SessionIDList.Add(row["SessionID"].ToString());
                }
            }
            return SessionIDList;
        }
        //get data by session id
        public DataTable GetDataBySessionID(string SessionID, string TableName, bool TableNameInReport)
		{
            string sql;
			// True returns every column; false returns only RFID_Data, Timestamp and Reader. Both
			// return rows newest first by Timestamp.
			if (TableNameInReport)
			{
                sql = @"SELECT * FROM " + QuoteTableName(TableName) + " WHERE SessionID = ? ORDER BY Timestamp DESC";
            }
            else
            {
                sql = @"SELECT RFID_Data,Timestamp,Reader FROM " + QuoteTableName(TableName) + " WHERE SessionID = ? ORDER BY Timestamp DESC";
            }
            
            OleDbCommand oCmd;
            OleDbDataAdapter oda;
            DataTable dt = new DataTable();
            try
            {
                if (m_connection.State != ConnectionState.Open)
                {
                    m_connection.Open();
                }
                oCmd = new OleDbCommand(sql, m_connection);
                // The single '?' takes SessionID; null is sent as an empty string.
                oCmd.Parameters.AddWithValue("@SessionID", SessionID ?? string.Empty);
                oda = new OleDbDataAdapter(oCmd);
                oda.Fill(dt);
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Function GetDataBySessionID " + ex.Message);
            }
            finally
            {
                if (m_connection.State == ConnectionState.Open)
                {
                    m_connection.Close();
                }
            }
            // After an error the caller gets an empty table, with no columns unless Fill had
            // already added some.
            return dt;
        }
        //get data by query command
        public DataTable GetDataByQuery(string SelectQuery)
        {
            OleDbCommand oCmd;
            OleDbDataAdapter oda;
            DataTable dt = new DataTable();
            try
            {
                if (m_connection.State != ConnectionState.Open)
                {
                    m_connection.Open();
                }
                // The query text runs exactly as given, with no quoting or parameters added.
                oCmd = new OleDbCommand(SelectQuery, m_connection);
                oda = new OleDbDataAdapter(oCmd);
                oda.Fill(dt);
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Function GetDataByQuery " + ex.Message);
            }
            finally
            {
                if (m_connection.State == ConnectionState.Open)
                {
                    m_connection.Close();
                }
            }
            return dt;
        }
        //help functions
        private static string QuoteTableName(string TableName)
        {
            // Brackets let names with spaces be used; removing ']' stops a name from closing the
            // bracket early, so "my]tab" gives "[mytab]" and null gives "[]".
            return "[" + (TableName ?? string.Empty).Replace("]", string.Empty) + "]";
        }
        private void addColumnToDataTable(DataTable dataTable, string ColumnName, string CloumnValue)
        {
            // Columns.Add throws if the table already has a column with this name, so the loop
            // below only runs for a new column.
            dataTable.Columns.Add(ColumnName, typeof(string));
            // Every existing row gets the same string value in the new column; rows added later
            // are not filled.
            foreach (DataRow Row in dataTable.Rows)
            {
                foreach (DataColumn column in dataTable.Columns)
                {
                    if (column.ColumnName == ColumnName)
                    {
                        Row[column] = CloumnValue;
                    }
                }
            }
        }
        //create an empty access database
        public bool createAccessDatabase(string DatabaseFullPath)
        {
            bool bretVal = false;
            ADOX.Catalog cat = new ADOX.Catalog();
            try
            {
                string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DatabaseFullPath;
                // Catalog.Create makes the new .mdb file and throws if the file already exists or
                // the path cannot be written, so any such error returns false.
                cat.Create(connectionString);
                bretVal = true;
            }
            catch
            {
                bretVal = false;
            }
            finally
            {
                // This drops only the managed reference to the catalog; the file created above is
                // unaffected.
                cat = null;
            }
            return bretVal;
        }
        #endregion
    }
}
