// Stand-in for the Jet database engine behind System.Data.OleDb, which Mono does not implement.
// Compiled into the program, these classes take the place of System.Data's and keep the database
// in an SQLite file through Mono.Data.Sqlite, behaving like Jet where the program relies on it.
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection
    {
        internal readonly SqliteConnection Inner;

        public OleDbConnection(string connectionString)
        {
            Inner = new SqliteConnection("Data Source=" + DataSource(connectionString) + ";FailIfMissing=True");
        }

        public ConnectionState State { get { return Inner.State; } }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public DataTable GetSchema(string collectionName)
        {
            return GetSchema(collectionName, new string[4]);
        }

        // Only "Tables" is served: user tables are "TABLE", SQLite's own "SYSTEM TABLE"; the fourth
        // restriction selects a table type whatever its case.
        public DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            if (collectionName != "Tables")
            {
                throw new NotSupportedException(collectionName);
            }
            DataTable tables = new DataTable("Tables");
            tables.Columns.Add("TABLE_NAME", typeof(string));
            tables.Columns.Add("TABLE_TYPE", typeof(string));
            tables.Rows.Add("sqlite_master", "SYSTEM TABLE");
            using (SqliteCommand command = new SqliteCommand("SELECT name FROM sqlite_master WHERE type = 'table'", Inner))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    string name = reader.GetString(0);
                    tables.Rows.Add(name, name.StartsWith("sqlite_") ? "SYSTEM TABLE" : "TABLE");
                }
            }
            string type = restrictionValues != null && restrictionValues.Length > 3 ? restrictionValues[3] : null;
            for (int i = tables.Rows.Count - 1; type != null && i >= 0; i--)
            {
                if (!string.Equals((string)tables.Rows[i]["TABLE_TYPE"], type, StringComparison.OrdinalIgnoreCase))
                {
                    tables.Rows.RemoveAt(i);
                }
            }
            return tables;
        }

        // The file named by Data Source, with Windows separators read as /.
        internal static string DataSource(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                string[] pair = part.Split(new[] { '=' }, 2);
                if (pair.Length == 2 && pair[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    return pair[1].Trim().Replace('\\', '/');
                }
            }
            throw new ArgumentException("no Data Source in " + connectionString);
        }
    }

    public sealed class OleDbParameterCollection
    {
        internal readonly SqliteCommand Command;

        internal OleDbParameterCollection(SqliteCommand command)
        {
            Command = command;
        }

        // Like Jet, the name is ignored: each value binds to the next ? in the text.
        public void AddWithValue(string parameterName, object value)
        {
            Command.Parameters.Add(new SqliteParameter { Value = value });
        }
    }

    public sealed class OleDbCommand
    {
        private static readonly Regex DateLiteral = new Regex("#([^#]*)#");
        internal readonly SqliteCommand Inner;
        private readonly OleDbParameterCollection parameters;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            Inner = new SqliteCommand(DateLiteral.Replace(cmdText, ToSqliteDate), connection.Inner);
            parameters = new OleDbParameterCollection(Inner);
        }

        public OleDbParameterCollection Parameters { get { return parameters; } }

        public int ExecuteNonQuery()
        {
            return Inner.ExecuteNonQuery();
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(Inner.ExecuteReader());
        }

        // A Jet #date# literal, month first, becomes a sortable text that reads back as a DateTime.
        private static string ToSqliteDate(Match literal)
        {
            DateTime date = DateTime.Parse(literal.Groups[1].Value, CultureInfo.InvariantCulture);
            return "'" + date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
        }
    }

    public sealed class OleDbDataReader
    {
        private readonly SqliteDataReader inner;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            inner = reader;
        }

        public bool Read()
        {
            return inner.Read();
        }

        public void Close()
        {
            inner.Close();
        }
    }

    public sealed class OleDbDataAdapter
    {
        private readonly OleDbCommand selectCommand;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        // Opens a closed connection for the command and closes it again, as Jet's adapter does.
        public int Fill(DataSet dataSet)
        {
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(selectCommand.Inner))
            {
                return adapter.Fill(dataSet);
            }
        }

        public int Fill(DataTable dataTable)
        {
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(selectCommand.Inner))
            {
                return adapter.Fill(dataTable);
            }
        }
    }
}
