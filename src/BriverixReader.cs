/*
 * Defines the types behind RFID reader handling: a helper that creates and renames tables in an
 * Access database, serializable reader settings, fixed catalogs of reader models, tag types and
 * memory banks, and a base Reader class. DBTable builds the same Jet connection string in both of
 * its methods, pointing at RFIDData.mdb in the all-users application data folder. The setting
 * classes each have a parameterless constructor that supplies defaults, so a new
 * BriverixReaderAdvancedSetting starts as a full default setting. Reader holds connection details
 * and status, raises its four events through protected helpers, and leaves every reader operation
 * as a virtual body for subclasses to fill in.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

using Microsoft.Win32.SafeHandles;

using System.Data.OleDb;

using ADOX;

namespace Data_Acquisition
{
    /// <summary>
    /// Holds one table name; CreateTable makes that table, and the static RenameTable works on any
    /// table by name.
    /// </summary>
    class DBTable
    {
        string m_TableName;
        public string TableName { get { return m_TableName; } }
        public DBTable(string TableName)
        {
            m_TableName = TableName;
        }
        public void CreateTable()
        {
            string strConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + ApplicationDataFolders.AllUsersApplicationData() + "\\RFIDData.mdb";
            // A null name becomes empty, and removing every ']' keeps the name inside the bracket
            // quoting, so "a]b" is created as "ab".
            string safeTableName = (m_TableName ?? "").Replace("]", "");
            // Seven columns, all varchar(255) except Timestamp, which is DateTime.
            string query = "CREATE TABLE [" + safeTableName + "] ([RFID_Data] varchar(255),[Data_Type] varchar(255),[Antenna] varchar(255),[RRSI] varchar(255),[Timestamp] DateTime,[SessionID] varchar(255),[Reader] varchar(255)) ";
            OleDbConnection myConnection = new OleDbConnection(strConnectionString);
            OleDbCommand myCommand = new OleDbCommand(query, myConnection);
            // Errors from Open or ExecuteNonQuery, such as the table already existing, reach the
            // caller.
            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
            }
            catch (Exception caught)
            {
                throw (caught);
            }
            finally
            {
                // Runs whether or not the command succeeded, so the connection is closed on both
                // paths.
                myConnection.Close();
            }
        }
        /// <summary>
        /// Renames through an ADOX catalog, not SQL; every exception, including an unknown
        /// CurrentName, is caught and dropped, so the caller gets no sign that the rename failed.
        /// </summary>
        public static void RenameTable(string CurrentName,string newName)
        {
            string strConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + ApplicationDataFolders.AllUsersApplicationData() + "\\RFIDData.mdb";
            try
            {
                ADOX.Catalog cat = new ADOX.Catalog();
                cat.let_ActiveConnection(strConnectionString);
                ADOX.Table tbl = cat.Tables[CurrentName];
                // Assigning Name on the catalog's table object is what performs the rename in the
                // database.
                tbl.Name = newName;
                cat = null;
                tbl = null;
            }
            catch (Exception)
                {
                }

        }
    }


    /// <summary>
    /// Serializable wrapper for a tag protocol name, matching entries in
    /// BriverixReaderInfoList.TagTypeList.
    /// </summary>
    [System.Serializable]
    public class TagType
    {
        public string TypeName;
        public TagType(string Name)
        {
            TypeName = Name;
        }
        /// <summary>
        /// The parameterless constructors are there for XmlSerializer, which needs them; they also
        /// supply the defaults used by BriverixReaderAdvancedSetting.
        /// </summary>
        public TagType()
        {
            TypeName = "Generation2";
        }
    }
    /// <summary>
    /// A bank name paired with its Gen2Tag flag; a name alone is not unique, since "DATA" appears
    /// with both flag values in MemoryBankList.
    /// </summary>
    [System.Serializable]
    public class MemoryBank
    {
        public string BankName;
        public bool Gen2Tag;
        public MemoryBank(string Name, bool Gen2)
        {
            BankName = Name;
            Gen2Tag = Gen2;
        }
        public MemoryBank()
        {
            BankName = "Gen2_EPC";
            Gen2Tag = true;
        }
    }

    /// <summary>
    /// Static catalogs shared across the program, read from the class rather than from an instance.
    /// </summary>
    public class BriverixReaderInfoList
    {
        [NonSerialized]
        public static ReaderSpecification[] ModelList = new ReaderSpecification[]{
            new ReaderSpecification("Briverix", "PR100USB",true),
                    new ReaderSpecification("Briverix","ST100USB",false),       
                };

        public BriverixReaderInfoList()
        { }
        [NonSerialized]
        public static TagType[] TagTypeList = new TagType[]{
                    new TagType("ISO_18000_6B"),
                    new TagType("Generation2")
                };
        /// <summary>
        /// Two entries have Gen2Tag false and five have it true.
        /// </summary>
        [NonSerialized]
        public static MemoryBank[] MemoryBankList = new MemoryBank[]{
                    new MemoryBank("DATA",false),
                    new MemoryBank("UID",false),
                    new MemoryBank("RESERVE",true),
                    new MemoryBank("UII",true),
                    new MemoryBank("TID",true),
                    new MemoryBank("DATA",true),
                    new MemoryBank("EPC",true)
                };

    }
    [System.Serializable]
    public class DataLength
    {
        /// <summary>
        /// The constructors do not check these bounds, so callers must keep m_DataLen between 0 and
        /// 64.
        /// </summary>
        public const int Minimal = 0;
        public const int Maximal = 64;
        public int m_DataLen;
        public DataLength()
        {
            m_DataLen = 4;
        }
        public DataLength(int len)
        {
            m_DataLen = len;
        }

        /// <summary>
        /// Builds upper-case hex padded to two digits: 4 gives "04", 64 gives "40"; values from 0
        /// to 64 always produce two characters.
        /// </summary>
        public string DataLengthHexString()
        {
            if (m_DataLen < 16)
            {
                return "0" + m_DataLen.ToString("X");
            }
            else
            {
                return m_DataLen.ToString("X");
            }

        }

    }
    [System.Serializable]
    public class StartAddress
    {
        public int m_startAdd;
        public const int Minimal = 0;
        /// <summary>
        /// As with DataLength, the constructors do not enforce 0 to 255.
        /// </summary>
        public const int Maximal = 255;

        public StartAddress(int startAddress)
        {
            m_startAdd = startAddress;
        }
        public StartAddress()
        {
            m_startAdd = 0;
        }
        /// <summary>
        /// Same padding rule as DataLengthHexString: 10 gives "0A", 200 gives "C8", and 0 to 255
        /// always gives two characters.
        /// </summary>
        public string StartAddressHexString()
        {
            if (m_startAdd < 16)
            {
                return "0" + m_startAdd.ToString("X");
            }
            else
            {
                return m_startAdd.ToString("X");
            }
        }
    }

    [System.Serializable]
    public class BriverixReaderAdvancedSetting
    {
        public bool m_DownloadOnlyNew;
        public bool m_AutoEraseMemory;
        public bool m_FilterDuplicateDownloadData;
        public TagType m_TagType;
        public MemoryBank m_MemoryBank;
        public StartAddress m_StartAddress;
        public DataLength m_DataLength;
        /// <summary>
        /// Defaults: all three flags true, tag type Generation2, bank Gen2_EPC with Gen2Tag true,
        /// start address 0, data length 4.
        /// </summary>
        public BriverixReaderAdvancedSetting()
        {
            m_DownloadOnlyNew = true;
            m_AutoEraseMemory = true;
            m_FilterDuplicateDownloadData = true;
            m_TagType = new TagType();
            m_MemoryBank = new MemoryBank();
            m_StartAddress = new StartAddress();
            m_DataLength = new DataLength();

        }
        /// <summary>
        /// Unlike the parameterless constructor, this one leaves the three flags at the C# default
        /// of false; the passed objects are stored as given, and a null argument stays null.
        /// </summary>
        public BriverixReaderAdvancedSetting(TagType type, MemoryBank memBank, StartAddress startAdd, DataLength dataLen)
        {
            m_TagType = type;
            m_MemoryBank = memBank;
            m_StartAddress = startAdd;
            m_DataLength = dataLen;
        }
        /// <summary>
        /// Chains to the four-argument constructor first, then overwrites the three flags.
        /// </summary>
        public BriverixReaderAdvancedSetting(TagType type, MemoryBank memBank, StartAddress startAdd, DataLength dataLen, bool newOnly, bool AutoErase, bool FilterDuplicate)
            : this(type, memBank, startAdd, dataLen)
        {
            m_DownloadOnlyNew = newOnly;
            m_AutoEraseMemory = AutoErase;
            m_FilterDuplicateDownloadData = FilterDuplicate;
        }
    }
    /// <summary>
    /// Base class for a reader: subclasses override the virtual operations and report data through
    /// the protected invoke methods.
    /// </summary>
    [System.Serializable]
    public class Reader
    {
        protected const UInt32 READERIDLEROSPECID = 0;

        private string m_Name;
        private string m_Description;
        private PORTTYPE m_PortType;
        private string m_PortName;
        private int m__Baudrate;
        private string m_Status;
        private string m_Tags;
        private UInt32 m_ROSpecID;
        private ReaderSpecification m_ID;

        public string Name { get { return m_Name; } set { m_Name = value; } }
        public string Description { get { return m_Description; } set { m_Description = value; } }
        public PORTTYPE PortType { get { return m_PortType; } set { m_PortType = value; } }
        public string PortName { get { return m_PortName; } set { m_PortName = value; } }
        public int Baudrate { get { return m__Baudrate; } set { m__Baudrate = value; } }
        public string Status { get { return m_Status; } set { m_Status = value; } }
        public string Tags { get { return m_Tags; } set { m_Tags = value; } }
        public UInt32 ROSpecID { get { return m_ROSpecID; } set { m_ROSpecID = value; } }
        public ReaderSpecification ID { get { return m_ID; } set { m_ID = value; } }

        /// <summary>
        /// Events are excluded from serialization, so subscribers are never written along with the
        /// reader.
        /// </summary>
        [field: NonSerialized]
        public event DataReceiving DataReceivingEvent;

        [field: NonSerialized]
        public event DataReceivingError DataReceivingErrorEvent;

        [field: NonSerialized]
        public event DownloadDataReceiving GetDownloadDataEvent;

        [field: NonSerialized]
        public event DownloadFinished DownloadFinishedEvent;
        [field: NonSerialized]
        private string m_SessionID;
        public string SessionID { get { return m_SessionID; } set { m_SessionID = value; } }




        /// <summary>
        /// Starts as DISCONNECTED with a tag count of "0" and an empty session; Baudrate and
        /// ROSpecID stay at 0 until set.
        /// </summary>
        public Reader(string name, string description, PORTTYPE portType, string portName, ReaderSpecification Identification)
        {
            Name = name;
            Description = description;
            PortType = portType;
            PortName = portName;
            m_SessionID = "";
            Status = ReaderStatusEnum.DISCONNECTED;
            Tags = "0";
            m_ID = Identification;
        }
        /// <summary>
        /// A null SessionID is stored as "", so the field is never null after either constructor.
        /// </summary>
        public Reader(string name, string description, PORTTYPE portType, string portName, ReaderSpecification Identification, string SessionID)
            :this(name, description, portType, portName, Identification)
        {
            if (SessionID == null)
            {
                m_SessionID = "";        
            }
            else
            {
                m_SessionID = SessionID;
            }

        }

        /// <summary>
        /// Copying the event to a local before the null check keeps the call from failing if the
        /// last subscriber detaches between the check and the call.
        /// </summary>
        protected void invokeDataReceivingEvent(TagDataReportArg arg)
        {
            DataReceiving handler = DataReceivingEvent;
            if (handler != null)
            {
                handler(arg);
            }
        }
        protected void invokeDataReceivingErrorEvent(ReceiveDataErrorArg arg)
        {
            DataReceivingError handler = DataReceivingErrorEvent;
            if (handler != null)
            {
                handler(arg);
            }
        }
        /// <summary>
        /// Raises GetDownloadDataEvent, which is the event for downloaded data, not for live reads.
        /// </summary>
        protected void invokeDownloadDataReceiving(TagDataReportArg arg)
        {
            DownloadDataReceiving handler = GetDownloadDataEvent;
            if (handler != null)
            {
                handler(arg);
            }
        }
        /// <summary>
        /// Hands listeners the reader that finished, so one handler can serve several readers.
        /// </summary>
        protected void invokeDownloadFinshedEvent(Reader Sender)
        {
            DownloadFinished handler = DownloadFinishedEvent;
            if (handler != null)
            {
                handler(Sender);
            }
        }

        /// <summary>
        /// Base bodies do nothing; a reader that does not override them silently ignores start,
        /// stop, disconnect and download calls.
        /// </summary>
        public virtual void StartRead(UInt32 ROSpecID, string NewSssionID)
        {
        }
        public virtual void StopRead()
        {
        }
        /// <summary>
        /// Not virtual and always false, so subclasses cannot change what this reports.
        /// </summary>
        public bool ReaderStillWorking()
        {
            return false;
        }
        public virtual void Disconnect()
        {

        }
        public virtual void DownLoadNewData(string Session)
        {
        }
        public virtual void DownLoadAllData(string Session)
        {
        }
        /// <summary>
        /// The base reports that no erase took place.
        /// </summary>
        public virtual bool EraseMemory()
        {
            return false;
        }
        /// <summary>
        /// Returns DISCONNECTED whatever the Status property holds, unless a subclass overrides it.
        /// </summary>
        public virtual string GetReaderStatus()
        {
            return ReaderStatusEnum.DISCONNECTED;
        }
        public virtual void ReseteConnection()
        {
        }
    }




}
