/*
 * Command-line entry point that runs one command against a Briverix RFID reader, or a "report"
 * that needs no reader. It first checks the arguments, then makes sure the RFIDData.mdb database
 * exists under the shared application-data folder, and for reader commands a table named after the
 * port. It then builds a BriverixReader and hands it to RunReaderCommand. Read stores live tag
 * events in the database under a session. Download collects the reader's stored records into a
 * DataTable and opens Form_DownloadData with it when the reader reports the end. The exit code is
 * 0 on success and 1 on bad arguments or on any exception from the reader command.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Data_Acquisition
{
    static class Program
    {
        /// <summary>
        /// Printed whenever Main rejects the arguments.
        /// </summary>
        const string Usage =
@"Data_Acquisition.exe PORT BAUD info
Data_Acquisition.exe PORT BAUD set TYPE BANK START LENGTH
Data_Acquisition.exe PORT BAUD read SESSION
Data_Acquisition.exe PORT BAUD poll
Data_Acquisition.exe PORT BAUD download [all]
Data_Acquisition.exe PORT BAUD erase
Data_Acquisition.exe report SESSION";

        /// <summary>
        /// Report and Download open Windows Forms windows with Application.Run from this thread, so
        /// Main runs in a single-threaded apartment.
        /// </summary>
        [STAThread]
        internal static int Main(string[] args)
        {
            // Stays 0 on the report path, where args[1] is the session and not a baud rate.
            int baud = 0;
            // Only exactly two arguments count as a report. "report" alone has length 1, so it
            // falls to the reader check, fails args.Length < 3 and prints the usage.
            bool report = args.Length == 2 && args[0] == "report";
            // Because || short-circuits, ValidCommand only sees arrays with at least three
            // entries, so its args[2] is always present. A baud such as "fast" fails TryParse and
            // prints the usage.
            if (!report && (args.Length < 3 || !int.TryParse(args[1], out baud) || !ValidCommand(args)))
            {
                Console.WriteLine(Usage);
                return 1;
            }

            // The folder is created before the database check on every path, report included;
            // CreateDirectory does nothing if the folder already exists.
            string folder = ApplicationDataFolders.AllUsersApplicationData();
            Directory.CreateDirectory(folder);
            DBOperation db = new DBOperation();
            // The database file is created only when missing, so earlier data is kept across runs.
            if (!File.Exists(folder + "\\RFIDData.mdb"))
            {
                db.createAccessDatabase(folder + "\\RFIDData.mdb");
            }
            // Returns before any reader is built, so a report never opens a port.
            if (report)
            {
                return Report(db, args[1]);
            }

            // The last segment of the port path, split on either slash, names both the table and
            // the reader: "/dev/ttyS0" gives "ttyS0", and "COM3" stays "COM3".
            string name = args[0].Split('/', '\\').Last();
            if (!db.TableExisted(name))
            {
                new DBTable(name).CreateTable();
            }
            // Always uses the first entry of ModelList and default advanced settings.
            BriverixReader reader = new BriverixReader(args[0], baud, name, "", BriverixReaderInfoList.ModelList[0], new BriverixReaderAdvancedSetting());
            try
            {
                // Any exception from the command prints its message and gives exit code 1. The
                // connection is reset in catch, which runs before Disconnect in finally.
                RunReaderCommand(reader, db, args);
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                reader.ReseteConnection();
                return 1;
            }
            finally
            {
                // Runs on every path after the try, whether it succeeded or failed.
                reader.Disconnect();
            }
        }

        /// <summary>
        /// Checks only the argument count for each command, and for "set" that START and LENGTH
        /// parse as integers; TYPE and BANK are passed on unchecked. For example, "set 00 01 x 4"
        /// fails on "x".
        /// </summary>
        static bool ValidCommand(string[] args)
        {
            int number;
            switch (args[2])
            {
                case "info":
                case "poll":
                case "erase":
                    return args.Length == 3;
                case "read":
                    return args.Length == 4;
                case "download":
                    return args.Length == 3 || (args.Length == 4 && args[3] == "all");
                case "set":
                    // The parsed value is thrown away; RunReaderCommand parses args[5] and args[6]
                    // again.
                    return args.Length == 7 && int.TryParse(args[5], out number) && int.TryParse(args[6], out number);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Runs after ValidCommand has accepted args, so every args index used here exists and no
        /// default case is reached.
        /// </summary>
        static void RunReaderCommand(BriverixReader reader, DBOperation db, string[] args)
        {
            switch (args[2])
            {
                case "info":
                    Console.WriteLine("Firmware: " + reader.GetFirmwareVersion());
                    Console.WriteLine("Hardware version: " + reader.GetHardwareVersion());
                    Console.WriteLine("Reader ID: " + reader.GetReaderID());
                    Console.WriteLine("Model: " + reader.GetReaderModel());
                    Console.WriteLine("Status: " + reader.GetReaderStatus());
                    Console.WriteLine("Busy: " + reader.ReaderStillWorking());
                    Console.WriteLine("Flash memory offset: " + reader.GetFlashMemOffset());
                    Console.WriteLine("Tag type: " + reader.GetTagType());
                    Console.WriteLine("Bank: " + reader.GetBank());
                    Console.WriteLine("Start address: " + reader.GetStartAddress());
                    Console.WriteLine("Data length: " + reader.GetDataLength());
                    break;
                // Each of the four settings is written and its result printed in turn; START and
                // LENGTH are sent as two-digit hex, so 10 becomes "0A" and 12 becomes "0C".
                case "set":
                    Console.WriteLine("Tag type set: " + reader.SetTagType(args[3]));
                    Console.WriteLine("Bank set: " + reader.SetBank(args[4]));
                    Console.WriteLine("Start address set: " + reader.SetStartAddress(new StartAddress(int.Parse(args[5])).StartAddressHexString()));
                    Console.WriteLine("Data length set: " + reader.SetDataLength(new DataLength(int.Parse(args[6])).DataLengthHexString()));
                    break;
                case "read":
                    Read(reader, db, args[3]);
                    break;
                case "poll":
                    Console.WriteLine(reader.pollingRead());
                    break;
                case "download":
                    // Downloads all records when "all" is given or when the advanced setting does
                    // not limit downloads to new data; otherwise only new records.
                    Download(reader, db, args.Length == 4 || !reader.AdvanceSetting.m_DownloadOnlyNew);
                    break;
                case "erase":
                    Console.WriteLine("Erased: " + reader.EraseMemory());
                    break;
            }
        }

        /// <summary>
        /// The bank name comes from the reader's current advanced settings, not from the tag event.
        /// </summary>
        static DisplayData ToDisplayData(BriverixReader reader, TagDataReportArg arg)
        {
            return new DisplayData(arg.m_RFIDData, arg.m_AntennaID.ToString(), arg.m_RSSI, arg.m_TimeStamp,
                arg.m_Reader, arg.m_SessionID, reader.AdvanceSetting.m_MemoryBank.BankName);
        }

        static void Read(BriverixReader reader, DBOperation db, string session)
        {
            ArrayList tags = new ArrayList();
            // Handlers are attached before StartRead so no tag reported after the start is lost.
            // Every event is kept, repeats included.
            reader.DataReceivingEvent += delegate (TagDataReportArg arg)
            {
                DisplayData data = ToDisplayData(reader, arg);
                Console.WriteLine(data.RFID_Data);
                tags.Add(data);
            };
            reader.DataReceivingErrorEvent += delegate (ReceiveDataErrorArg arg)
            {
                Console.WriteLine(arg.m_Reader + ": " + arg.Message);
            };
            reader.StartRead(0, session);
            Console.WriteLine("Reading; press Enter to stop.");
            // Blocks until a line is read; reading goes on meanwhile.
            Console.ReadLine();
            reader.StopRead();

            // The rows go to the table named after the reader, which is the table Main made from
            // the port path.
            StoreData store = new StoreData(reader.Name, tags, session, false);
            foreach (DisplayData data in store.SynDataArray)
            {
                // Date and time are joined with one space into the single timestamp string
                // addNewData takes.
                db.addNewData(data.RFID_Data, data.Antenna, data.RSSI, data.ReadDate() + " " + data.ReadTime(),
                    store.SessionID, store.ReaderName, data.DataType);
            }
            // Marked done only after every row has been added.
            store.SaveDataDone = "true";
            Console.WriteLine(store.SynDataArray.Count + " tag(s) saved under " + session);
        }

        static void Download(BriverixReader reader, DBOperation db, bool all)
        {
            // The columns are filled in this order by the row add below, and the order matters to
            // whatever reads the table.
            DataTable table = new DataTable(reader.Name);
            table.Columns.Add("RFID_Data");
            table.Columns.Add("Data_Type");
            table.Columns.Add("Date");
            table.Columns.Add("Time");
            reader.GetDownloadDataEvent += delegate (TagDataReportArg arg)
            {
                DisplayData data = ToDisplayData(reader, arg);
                // When duplicate filtering is on, a record is skipped if its data is already in
                // this download or already stored in the reader's table. For example, AA01, BB02,
                // AA01 with BB02 already stored keeps only the first AA01.
                if (reader.AdvanceSetting.m_FilterDuplicateDownloadData
                    && (table.Rows.Cast<DataRow>().Any(row => (string)row["RFID_Data"] == data.RFID_Data)
                        || db.RFIDDataExisted(data.RFID_Data, reader.Name)))
                {
                    return;
                }
                table.Rows.Add(data.RFID_Data, data.DataType, data.ReadDate(), data.ReadTime());
            };
            reader.DownloadFinishedEvent += delegate (Reader sender)
            {
                // The window runs inside the event handler, so the handler returns only after the
                // form is closed.
                Application.Run(new Form_DownloadData(table, sender));
            };
            if (all)
            {
                reader.DownLoadAllData(reader.SessionID);
            }
            else
            {
                reader.DownLoadNewData(reader.SessionID);
            }
        }

        static int Report(DBOperation db, string session)
        {
            DataTable records = new DataTable();
            // Rows of the given session from every table are merged into one DataTable; true asks
            // for all columns. Main returns 0 once the window is closed.
            foreach (string table in db.getTableList())
            {
                records.Merge(db.GetDataBySessionID(session, table, true));
            }
            Application.Run(new ReportForm(records));
            return 0;
        }
    }
}
