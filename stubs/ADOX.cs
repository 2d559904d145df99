// Stand-in for ADOX, the COM catalog library that creates Jet database files and renames their
// tables. It works on the SQLite files of the System.Data.OleDb stand-in (OleDb.cs).
using System;
using System.Data.OleDb;
using System.IO;
using Mono.Data.Sqlite;

namespace ADOX
{
    public class Catalog
    {
        private string activeConnection;

        // Makes a new, empty database file; fails when the file exists already.
        public void Create(string connectString)
        {
            string file = OleDbConnection.DataSource(connectString);
            if (File.Exists(file))
            {
                throw new IOException("Database already exists: " + file);
            }
            SqliteConnection.CreateFile(file);
        }

        public void let_ActiveConnection(object pVal)
        {
            activeConnection = (string)pVal;
        }

        public Tables Tables { get { return new Tables(activeConnection); } }
    }

    public class Tables
    {
        private readonly string connectionString;

        internal Tables(string connectionString)
        {
            this.connectionString = connectionString;
        }

        // Throws for a table the catalog does not hold.
        public Table this[object Item]
        {
            get
            {
                OleDbConnection connection = new OleDbConnection(connectionString);
                connection.Open();
                try
                {
                    foreach (System.Data.DataRow row in connection.GetSchema("Tables", new string[] { null, null, null, "TABLE" }).Rows)
                    {
                        if ((string)row["TABLE_NAME"] == (string)Item)
                        {
                            return new Table { connectionString = connectionString, name = (string)Item };
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
                throw new ArgumentException("Item cannot be found in the collection: " + Item);
            }
        }
    }

    public class Table
    {
        internal string connectionString;
        internal string name;

        // Setting the name of a table taken from a catalog renames it in the database.
        public string Name
        {
            get { return name; }
            set
            {
                if (connectionString != null)
                {
                    OleDbConnection connection = new OleDbConnection(connectionString);
                    connection.Open();
                    try
                    {
                        new OleDbCommand("ALTER TABLE [" + name.Replace("]", "") + "] RENAME TO [" + value.Replace("]", "") + "]", connection).ExecuteNonQuery();
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
                name = value;
            }
        }
    }
}
