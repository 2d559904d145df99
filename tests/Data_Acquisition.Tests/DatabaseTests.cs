/*
 * Tests DBOperation and DBTable against the database under the application-data folder, plus the
 * program's report and usage paths. The helpers Run.Database and Run.NewTable set up the database
 * and tables, and Run.Program runs Main and captures its output. A Windows scope answers the
 * message boxes and forms the code opens, so no user is needed. The tests pin down table-name
 * rules, the order and columns of session rows, and what happens when a table or the database file
 * is missing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Data_Acquisition.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void CreateAccessDatabaseMakesAFileOnceOnly()
        {
            // A GUID file name keeps runs apart; the first call must create the file and the
            // second must return false for the existing file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mdb");
            DBOperation db = Run.Database();

            Assert.True(db.createAccessDatabase(file));
            Assert.True(File.Exists(file));
            Assert.False(db.createAccessDatabase(file));
        }

        [Fact]
        public void NoTableIsMadeWhereTheDatabaseFileIsMissing()
        {
            // HOME is pointed at a new, empty folder, so the application-data folder holds no
            // database. HOME is restored in finally even when an assert fails.
            string home = Environment.GetEnvironmentVariable("HOME");
            Environment.SetEnvironmentVariable("HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            try
            {
                string folder = ApplicationDataFolders.AllUsersApplicationData();
                Directory.CreateDirectory(folder);

                // Without the database file, CreateTable must throw, TableExisted must be false,
                // and no file may appear in the folder as a side effect.
                Assert.ThrowsAny<Exception>(() => new DBTable("Dock").CreateTable());
                Assert.False(new DBOperation().TableExisted("Dock"));
                Assert.Empty(Directory.GetFiles(folder));
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
            }
        }

        [Fact]
        public void CreateTableIsFoundByItsExactNameAndListedWithoutSystemTables()
        {
            DBOperation db = Run.Database();
            Run.NewTable("Dock A");

            // Table names match exactly: a different case or a null name gives false.
            Assert.True(db.TableExisted("Dock A"));
            Assert.False(db.TableExisted("dock a"));
            Assert.False(db.TableExisted(null));
            Assert.Contains("Dock A", db.getTableList());
            // Names starting with "sqlite_" must not appear in the table list, and creating a
            // table that already exists must throw.
            Assert.DoesNotContain(db.getTableList(), name => name.StartsWith("sqlite_"));
            Assert.ThrowsAny<Exception>(() => new DBTable("Dock A").CreateTable());
        }

        [Fact]
        public void ClosingBracketsAreDroppedFromTableNames()
        {
            DBOperation db = Run.Database();
            // A ']' in a table name is dropped, both on create and on insert, so "Gate]1" is
            // stored and found as "Gate1".
            Run.NewTable("Gate]1");
            db.addNewData("AA01", "1", "0", "12/14/2026 10:30", "S", "Gate]1", "EPC");

            Assert.True(db.TableExisted("Gate1"));
            Assert.True(db.RFIDDataExisted("AA01", "Gate1"));
        }

        [Fact]
        public void RenameTableAnswersUnderTheNewNameAndIgnoresAMissingTable()
        {
            DBOperation db = Run.Database();
            Run.NewTable("Old door");

            DBTable.RenameTable("Old door", "New door");
            // Renaming a table that does not exist must neither throw nor create a table under the
            // new name.
            DBTable.RenameTable("No such door", "Other door");

            Assert.True(db.TableExisted("New door"));
            Assert.False(db.TableExisted("Old door"));
            Assert.False(db.TableExisted("Other door"));
        }

        [Fact]
        public void AddedRecordIsStoredWithTheTableAsReader()
        {
            DBOperation db = Run.Database();
            Run.NewTable("Shelf");
            // The expected row shows the stored column order: data, type, antenna, RSSI,
            // timestamp, session and reader. A null antenna comes back as "", the timestamp text
            // becomes a DateTime, and the reader column holds the table name.
            db.addNewData("E200AB", null, "0", "12/14/2026 10:30", "S1", "Shelf", "Gen2_EPC");

            Assert.True(db.RFIDDataExisted("E200AB", "Shelf"));
            Assert.False(db.RFIDDataExisted("E200AC", "Shelf"));
            DataRow row = db.GetDataBySessionID("S1", "Shelf", true).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "E200AB", "Gen2_EPC", "", "0", new DateTime(2026, 12, 14, 10, 30, 0), "S1", "Shelf" }, row.ItemArray);
        }

        [Fact]
        public void SessionDataComesNewestFirstWithAllOrThreeColumns()
        {
            DBOperation db = Run.Database();
            Run.NewTable("Lane");
            db.addNewData("T1", "1", "0", "12/14/2026 09:00", "S", "Lane", "EPC");
            db.addNewData("T3", "1", "0", "01/02/2027 08:00", "S", "Lane", "EPC");
            // "11:00 PM" must be read as 23:00, so T2 sorts after T1; T3 is in a later year and
            // comes first. T4 belongs to another session and is left out.
            db.addNewData("T2", "1", "0", "12/14/2026 11:00 PM", "S", "Lane", "EPC");
            db.addNewData("T4", "1", "0", "12/15/2026 09:00", "Other", "Lane", "EPC");

            DataTable all = db.GetDataBySessionID("S", "Lane", true);
            DataTable three = db.GetDataBySessionID("S", "Lane", false);

            Assert.Equal(7, all.Columns.Count);
            Assert.Equal(new[] { "RFID_Data", "Timestamp", "Reader" }, three.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "T3", "T2", "T1" }, three.Rows.Cast<DataRow>().Select(r => (string)r["RFID_Data"]));
        }

        [Fact]
        public void SessionIDsAreListedOnceAcrossTables()
        {
            DBOperation db = Run.Database();
            Run.NewTable("North");
            Run.NewTable("South");
            db.addNewData("T1", "1", "0", "12/14/2026 09:00", "Morning", "North", "EPC");
            db.addNewData("T2", "1", "0", "12/14/2026 09:00", "Morning", "South", "EPC");
            db.addNewData("T3", "1", "0", "12/14/2026 19:00", "Evening", "South", "EPC");

            // "Morning" is in both tables but must be listed once; the order is not fixed, so the
            // result is sorted before comparing. An empty table list gives an empty result.
            List<string> ids = db.getSessionIDFromTables(new List<string> { "North", "South" });

            Assert.Equal(new[] { "Evening", "Morning" }, ids.OrderBy(id => id));
            Assert.Empty(db.getSessionIDFromTables(new List<string>()));
        }

        [Fact]
        public void QueryRunsAsGivenAndAFailureShowsItsMessageAndGivesNoRows()
        {
            DBOperation db = Run.Database();
            Run.NewTable("Ramp");
            db.addNewData("R1", "1", "0", "12/14/2026 09:00", "S", "Ramp", "EPC");
            DataTable missing;

            Assert.Equal("R1", db.GetDataByQuery("SELECT RFID_Data FROM [Ramp]").Rows[0][0]);
            // The failing query shows a message box, which is answered with OK; the call must then
            // return a table with no rows.
            using (new Windows(Windows.Box("", "OK")))
            {
                missing = db.GetDataBySessionID("S", "No such table", true);
            }
            Assert.Equal(0, missing.Rows.Count);
        }

        [Fact]
        public void ReportShowsTheSessionsRecordsOfEveryTable()
        {
            DBOperation db = Run.Database();
            Run.NewTable("Report east");
            Run.NewTable("Report west");
            db.addNewData("E1", "1", "0", "12/14/2026 09:00", "Audit", "Report east", "EPC");
            db.addNewData("W1", "1", "0", "12/14/2026 09:05", "Audit", "Report west", "EPC");
            db.addNewData("W2", "1", "0", "12/14/2026 09:10", "Other", "Report west", "EPC");
            string[] shown = null;
            string status = null;
            string output;

            // The handler reads the grid and the status bar and then closes the form, which lets
            // Application.Run in Report return. Only the "Audit" rows E1 and W1 may be shown.
            using (new Windows(Windows.On<ReportForm>(form =>
            {
                shown = Windows.Grid(form).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["RFID_Data"].Value).ToArray();
                status = form.Controls.OfType<StatusStrip>().Single().Items[0].Text;
                form.Close();
            })))
            {
                Assert.Equal(0, Run.Program(out output, "report", "Audit"));
            }
            Assert.Equal(new[] { "E1", "W1" }, shown.OrderBy(s => s));
            Assert.Equal("2 record(s)", status);
        }

        [Fact]
        public void WrongArgumentsPrintTheUsage()
        {
            string output;

            // "report" alone is not the two-argument form, "fast" is not a baud rate, and "x" is
            // not a START value; each gives exit code 1.
            Assert.Equal(1, Run.Program(out output, "report"));
            Assert.Contains("Data_Acquisition.exe PORT BAUD set TYPE BANK START LENGTH", output);
            Assert.Equal(1, Run.Program(out output, "/dev/ttyS0", "fast", "info"));
            Assert.Equal(1, Run.Program(out output, "/dev/ttyS0", "9600", "set", "00", "01", "x", "4"));
        }
    }
}
