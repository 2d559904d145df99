/*
 * Drives a serial-port reader through text commands that end in a carriage return. The reader
 * answers each command with a line that starts with the same two-character command, followed by
 * any value. Outside auto-reading, each command opens the port, reads with ReadTo until its echo
 * arrives, and closes the port again. StartAutoReading keeps the port open and starts
 * Receive_data, which turns incoming lines into tag events; meanwhile the command methods set
 * awaited_reply and take their answer from nonRFIDDataBuffer instead of the port. StopRead clears
 * is_thread_running, joins the thread and sends the stop command, and the download methods fetch
 * stored records one by one, raising an event for each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace Data_Acquisition
{
    [Serializable]
    class BriverixReader : Reader
    {
        /// <summary>
        /// Read timeout in milliseconds for command replies and for each ReadTo in the receive
        /// thread; a missing reply surfaces as a TimeoutException after 1.5 s.
        /// </summary>
        const int TimeOut = 1500;

        /// <summary>
        /// Not serialized, so after deserialization the port is null and SetAndOpenSerialPort
        /// builds a new one from PortName and Baudrate.
        /// </summary>
        [NonSerialized]
        private SerialPort m_SPort;
        public SerialPort SPort
        {
            get { return m_SPort; }
            set { m_SPort = value; }
        }
        private BriverixReaderAdvancedSetting m_AdvanceSetting;
        public BriverixReaderAdvancedSetting AdvanceSetting
        {
            get { return m_AdvanceSetting; }
            set { m_AdvanceSetting = value; }
        }

        /// <summary>
        /// Created in the constructors but replaced by a fresh Thread in StartAutoReading before
        /// each start, because a Thread can be started only once.
        /// </summary>
        [NonSerialized]
        private Thread receive_data;
        /// <summary>
        /// Shared by the command methods and Receive_data. The receive loop runs only while this is
        /// true, and while it is true the command methods read replies from nonRFIDDataBuffer
        /// instead of the port.
        /// </summary>
        [NonSerialized]
        private bool is_thread_running;
        /// <summary>
        /// While the receive thread runs, the reply to a command sent meanwhile (the first line
        /// that starts with awaited_reply) is queued here for the command methods to consume;
        /// other lines are reported as tag data.
        /// </summary>
        [NonSerialized]
        private List<String> nonRFIDDataBuffer = new List<string>();
        /// <summary>
        /// The two-character command whose reply Receive_data must queue instead of raising as tag
        /// data; null when no command is pending or outside auto-reading. Receive_data resets it to
        /// null once it queues that reply, so later lines with the same prefix count as tag data
        /// again.
        /// </summary>
        [NonSerialized]
        private string awaited_reply;

        #region Public functions
        /// <summary>
        /// Stores settings only; the serial port is not created or opened until a command needs it.
        /// </summary>
        public BriverixReader(string comPort, int argBaudrate, string Reader, string Description, ReaderSpecification Identification, BriverixReaderAdvancedSetting ADSetting)
            : base(Reader, Description,PORTTYPE.SERIAL ,comPort, Identification)
        {
            Baudrate = argBaudrate;
            m_SPort = null;
            receive_data = new Thread(Receive_data);
            is_thread_running = false;
            m_AdvanceSetting = ADSetting;
        }
        /// <summary>
        /// Same as the first constructor, but also passes a session ID to the base class.
        /// </summary>
        public BriverixReader(string comPort, int argBaudrate, string Reader, string Description, ReaderSpecification Identification, string SessionID, BriverixReaderAdvancedSetting ADSetting)
            : base(Reader, Description, PORTTYPE.SERIAL, comPort, Identification, SessionID)
        {
            Baudrate = argBaudrate;
            m_SPort = null;
            receive_data = new Thread(Receive_data);
            is_thread_running = false;
            m_AdvanceSetting = ADSetting;
        }

        /// <summary>
        /// Creates the port if needed and opens it. Returns false if construction or Open fails.
        /// </summary>
        private bool SetAndOpenSerialPort()
        {
            bool result = true;

            //Set serialport
            if (m_SPort == null)
            {
                try
                {
                    // Uses 8 data bits, no parity and one stop bit. An existing port object is
                    // reused, so these settings apply only when the port is first built.
                    m_SPort = new SerialPort(
                        PortName,
                        Baudrate,
                        Parity.None,
                        8,
                        StopBits.One);
                }
                catch (Exception)             
                {
                    result = false;
                }
            }

            //open SeriaPort   
            if (result && !m_SPort.IsOpen)
            {
                try
                {
                    // Skipped when the port is already open, as it is while Receive_data holds it.
                    // A failed construction also skips this step, so a null m_SPort is not
                    // dereferenced.
                    m_SPort.Open();
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Closes and disposes the port, ignoring errors from either step, then clears m_SPort so
        /// the next SetAndOpenSerialPort builds a new port; does nothing when m_SPort is already
        /// null.
        /// </summary>
        private void CloseSerialPort()
        {
            if (m_SPort != null)
            {
                if (m_SPort.IsOpen)
                {
                    try
                    {
                        m_SPort.Close();
                    }
                    catch { }
                }

                try
                {
                    m_SPort.Dispose();
                }
                catch { }
                m_SPort = null;
            }
        }

        /// <summary>
        /// Read reader general information
        /// </summary>
        /// <param name="InfoCMD">Command</param>
        /// <returns></returns>
        private string GetReaderGenInfo(string InfoCMD)
        {
            // A port that cannot be opened is reported here as an exception, whereas
            // SetReaderGenInfo returns false instead.
            if (!SetAndOpenSerialPort())
            {
                CloseSerialPort();
                throw new Exception("can't connect to " + PortName);
            }
            
            // Set before writing, so that a running Receive_data queues the echo instead of
            // raising it as tag data.
            awaited_reply = is_thread_running ? InfoCMD : null;
            m_SPort.Write(InfoCMD + "\r");
            string tempstr = "";
            try
            {
                if (is_thread_running)
                {
                    // Fields marked NonSerialized are not reinitialized by deserialization, so the
                    // queue can be null on a deserialized reader.
                    if (nonRFIDDataBuffer == null)
                    {
                        nonRFIDDataBuffer = new List<string>();
                    }

                    // Waits, with no time limit, until Receive_data queues a line.
                    do { } while (nonRFIDDataBuffer.Count == 0);                    
                    // Drops the two echoed command characters: a queued line "0401" yields "01".
                    tempstr = nonRFIDDataBuffer[0].Substring(2);
                    lock (nonRFIDDataBuffer)
                    {
                        nonRFIDDataBuffer.RemoveAt(0);
                    }                    
                    return tempstr;// return value
                }
                
                //polling read until wanted data
                do
                {
                    // ReadTo throws a TimeoutException after TimeOut ms without a carriage return;
                    // lines whose first two characters are not the command are skipped and reading
                    // continues.
                    m_SPort.ReadTimeout = TimeOut;
                    tempstr = m_SPort.ReadTo("\r");
                } while (tempstr.Substring(0, 2) != InfoCMD);

                // For command "04" and the reply "0401" this returns "01"; a reply of exactly two
                // characters returns an empty string.
                tempstr = tempstr.Substring(2);//cut the two byte command
                return tempstr;// return value
            }
            catch
            {
                // Any failure, including a timeout, closes the port before the exception goes to
                // the caller.
                CloseSerialPort();
                throw;
            }
            finally
            {
                // The receive thread keeps the port while reading.
                if (!is_thread_running)
                {
                    CloseSerialPort();
                }
            }                     
        }

        /// <summary>
        /// Set reader general information
        /// </summary>
        /// <param name="InfoCMD">Information Command</param>
        /// <param name="Value">value</param>
        /// <returns></returns>
        private bool SetReaderGenInfo(string InfoCMD, string Value)
        {
            bool result = false;            

            string getstr = "";

            if (!SetAndOpenSerialPort())
            {
                return false;
            }

            // Pads a one-character value to two characters: SetBank("3") sends "1103". An empty
            // value becomes "0", and values of two or more characters are sent unchanged.
            if (Value.Length < 2)
            {
                Value = "0" + Value;//pack value
            }
            awaited_reply = is_thread_running ? InfoCMD : null;
            m_SPort.Write(InfoCMD + Value + "\r");

            try
            {
                if (is_thread_running)
                {
                    if (nonRFIDDataBuffer == null)
                    {
                        nonRFIDDataBuffer = new List<string>();
                    }

                    do { } while (nonRFIDDataBuffer.Count == 0);
                    // The queued line counts as success only if it starts with the command; either
                    // way, it is removed from the queue.
                    getstr = nonRFIDDataBuffer[0];
                    if (getstr.Substring(0, 2) == InfoCMD)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                    lock (nonRFIDDataBuffer)
                    {
                        nonRFIDDataBuffer.RemoveAt(0);
                    }
                }
                else
                {
                    //polling until getstr.ToString() == shouldgetstr
                    m_SPort.ReadTimeout = TimeOut;
                    // Only a bare two-character echo such as "11" ends the wait, so in this mode
                    // the result is true whenever no exception occurs.
                    do
                    {
                        getstr = m_SPort.ReadTo("\r");
                    } while (getstr.Length != 2 || getstr.Substring(0, 2) != InfoCMD);
                    result = true;
                }
            }
            catch
            {
                CloseSerialPort();
                throw;
            }
            // The receive thread keeps the port while reading.
            if (!is_thread_running)
            {
                CloseSerialPort();
            }
            return result;
        }

        /// <summary>
        /// Each getter sends one fixed two-character command and returns the reply text that
        /// follows the echoed command.
        /// </summary>
        public string GetFirmwareVersion()
        {
            return GetReaderGenInfo("00");
        }
        public string GetHardwareVersion()
        {
            return GetReaderGenInfo("01");
        }
        public string GetReaderID()
        {
            return GetReaderGenInfo("02");
        }
        public string GetReaderModel()
        {
            return GetReaderGenInfo("03");
        }
        /// <summary>
        /// Maps the two-character reply to command "04" onto a ReaderStatusEnum string and stores
        /// it in Status; for example, "01" gives STANDBY. Unknown replies and read timeouts both
        /// give DISCONNECTED, while other exceptions, such as a port that cannot be opened,
        /// propagate.
        /// </summary>
        public override string GetReaderStatus()
        {            
            try
            {
                string RspStr = GetReaderGenInfo("04");
                switch (RspStr)
                {
                    case "00":
                        Status = ReaderStatusEnum.INITIALIZING;
                        break;
                    case "01":
                        Status = ReaderStatusEnum.STANDBY;
                        break;
                    case "02":
                        Status = ReaderStatusEnum.STARTRFPOWER;
                        break;
                    case "03":
                        Status = ReaderStatusEnum.STOPRFPOWER;
                        break;
                    case "04":
                        Status = ReaderStatusEnum.READING;
                        break;
                    case "05":
                        Status = ReaderStatusEnum.WRITING;
                        break;
                    case "06":
                        Status = ReaderStatusEnum.LOCKING;
                        break;
                    case "07":
                        Status = ReaderStatusEnum.KILLING;
                        break;
                    default:
                        Status = ReaderStatusEnum.DISCONNECTED;
                        break;
                }
                return Status;
            }
            catch (System.TimeoutException)
            {
                Status = ReaderStatusEnum.DISCONNECTED;
                return Status;
            }
        }

        /// <summary>
        /// While the receive thread runs, this returns true without querying the reader. Otherwise
        /// it queries the status and treats STANDBY and DISCONNECTED as idle and every other status
        /// as working.
        /// </summary>
        public bool ReaderStillWorking()
        {
            if (is_thread_running)
            {             
                return true;
            }
            else
            {
                string status = GetReaderStatus();
                if ((status == ReaderStatusEnum.STANDBY) || (status == ReaderStatusEnum.DISCONNECTED))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Flashmemory have stored data's offset address.
        /// </summary>
        /// <returns>Flash mem offset address</returns>
        public string GetFlashMemOffset()
        {
            return GetReaderGenInfo("06");
        }

        public string GetTagType()
        {
            string RspStr = GetReaderGenInfo("20");
            // Only a reply of exactly "00" gives the 6B name; every other reply gives the 6C name.
            if (RspStr == "00")
            {
                return "ISO18000‐6B";
            }
            else
            {
                return "ISO18000‐6C(EPC Class1 Gen2)";
            }
        }
        public string GetBank()
        {
            return GetReaderGenInfo("21");
        }
        public string GetStartAddress()
        {
            return GetReaderGenInfo("22");
        }
        public string GetDataLength()
        {
            return GetReaderGenInfo("23");
        }

        /// <summary>
        /// Each setter sends its command plus the two-character value and returns whether the echo
        /// came back. It returns false when the port cannot be opened.
        /// </summary>
        public bool SetTagType(string TagType)
        {
            return SetReaderGenInfo("10", TagType);
        }
        public bool SetBank(string bank)
        {
            return SetReaderGenInfo("11", bank);
        }
        public bool SetStartAddress(string address)
        {
            return SetReaderGenInfo("12", address);
        }
        public bool SetDataLength(string length)
        {
            return SetReaderGenInfo("13", length);
        }

        /// <summary>
        /// Reader would stop reading operation
        /// </summary>
        public void StopOperation()
        {
            // Returns silently when the port cannot be opened.
            if (!SetAndOpenSerialPort())
            {
                return;
            }
                     
            #region clear Serialport
            try
            {
                // Drains and discards pending data so that earlier lines are not mistaken for the
                // echo read below; a failure here closes the port and rethrows.
                m_SPort.WriteTimeout = 1000;
                m_SPort.ReadTimeout = TimeOut;
                m_SPort.ReadExisting();
                m_SPort.DiscardInBuffer();
                m_SPort.DiscardOutBuffer();
            }
            catch
            {
                CloseSerialPort();
                throw;
            }
            #endregion

            try
            {
                //write StopOperation
                awaited_reply = is_thread_running ? "30" : null;
                // In auto-reading mode the echo arrives through the queue; otherwise the loop
                // below reads until a line equals "30".
                m_SPort.Write("30\r");
                // Lets the UI thread process pending window messages before the wait for the
                // reply.
                Application.DoEvents();
                string getstr;
                if (is_thread_running)
                {
                    if (nonRFIDDataBuffer == null)
                    {
                        nonRFIDDataBuffer = new List<string>();
                    }

                    do { } while (nonRFIDDataBuffer.Count == 0);
                    // The queued reply is removed without being checked.
                    getstr = nonRFIDDataBuffer[0];
                   
                    lock (nonRFIDDataBuffer)
                    {
                        nonRFIDDataBuffer.RemoveAt(0);
                    }
                }
                else
                {
                    //polling until receiving the shouleGetStr
                    do
                    {
                        // Lines other than the exact echo, such as tag lines still arriving, are
                        // skipped; each ReadTo still times out after TimeOut ms.
                        getstr = m_SPort.ReadTo("\r");
                    } while (getstr != "30");
                    m_SPort.DiscardInBuffer();
                    m_SPort.DiscardOutBuffer();
                }
            }
            catch
            {
                CloseSerialPort();
                throw;
            }
            finally
            {
                // Unlike in the getters and setters, the port is closed on every path here,
                // including the auto-reading path.
                CloseSerialPort();
            }
           
        }

        /// <summary>
        /// To start reading and scanning destination tags.
        /// </summary>
        public void StartAutoReading()
        {
            string getstr;

            // Returns silently when the port cannot be opened.
            if (!SetAndOpenSerialPort())
            {
                return;
            }

            try
            {
                m_SPort.Write("31\r");// command
                // Waits for the exact echo "31"; a timeout propagates to the caller.
                m_SPort.ReadTimeout = TimeOut;
                //polling until receiving the start command
                do
                {
                    getstr = m_SPort.ReadTo("\r");
                } while (getstr != "31");
                // The flag is set before the thread starts, because Receive_data exits at once if
                // it finds the flag false; the port stays open for the thread.
                lock ((object)is_thread_running) { is_thread_running = true; }// enable thread after receiving Reader ACK

                // Creates a fresh Thread each time, because a started thread cannot be restarted.
                receive_data = new Thread(Receive_data);
                receive_data.Start();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Stores the IDs, and SessionID is then stamped on each live tag event. It then stops any
        /// running operation, which closes the port, and restarts auto-reading on a newly opened
        /// port.
        /// </summary>
        public override void StartRead(uint ROSpecID, String NewSsionID)
        {
            this.ROSpecID = ROSpecID;
            this.SessionID = NewSsionID;

            StopOperation();
            StartAutoReading();            
            // Status is set only if StartAutoReading returns without throwing.
            Status = ReaderStatusEnum.READING;
        }

        public override void StopRead()
        {
            //Abort receive data thread
            if (is_thread_running)
            {
                // Clearing the flag ends the receive loop after its current read, which can take
                // up to TimeOut ms; Join waits for that to happen before the port is closed.
                lock ((object)is_thread_running) { is_thread_running = false; }
                receive_data.Join();
                receive_data.Abort();
                CloseSerialPort();
            }
            try
            {
                // Sends the stop command on a newly opened port. Status is then refreshed by a
                // direct status query, since the thread is no longer running.
                StopOperation();
            }
            catch (Exception)
            {
                throw;
            }
            Status = GetReaderStatus();
        }

        /// <summary>
        /// Calls StopRead only when the port is open and Status is READING. Then the base class
        /// disconnects, the port is drained, closed and disposed, Status becomes DISCONNECTED and
        /// Tags becomes "0".
        /// </summary>
        public override void Disconnect()
        {
            //close COM port
            try
            {
                //check COM port
                if ((m_SPort != null) && (m_SPort.IsOpen) && (Status == ReaderStatusEnum.READING))
                {
                    StopRead();
                }
            }
            catch (Exception)                     
            {
                throw;
            }
            base.Disconnect();

            //close COM port
            if (m_SPort != null)
            {
                if (m_SPort.IsOpen)
                {
                    try
                    {
                        // Errors while draining or closing propagate, leaving Status and Tags
                        // unchanged.
                        m_SPort.ReadExisting();
                        m_SPort.DiscardInBuffer();
                        m_SPort.DiscardOutBuffer();
                        m_SPort.Close();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                m_SPort.Dispose();
                m_SPort = null;
            }

            Status = ReaderStatusEnum.DISCONNECTED;
            Tags = "0";
        }

        /// <summary>
        /// Reads every stored record by index. Command "05" gives the record count, then each
        /// record i is requested with "61" plus i as four decimal digits and raised through
        /// invokeDownloadDataReceiving. The finished event follows after the port is closed, and no
        /// event is raised when the port cannot be opened.
        /// </summary>
        public override void DownLoadAllData(String Session)
        {
            string getstr = null;            
            SessionID = Session;

            if (!SetAndOpenSerialPort())
            {
                return;
            }
            
            m_SPort.WriteTimeout = 1000;
            m_SPort.ReadTimeout = TimeOut;
            try
            {
                // Drains pending input before the count request; a failure closes the port and
                // rethrows.
                m_SPort.ReadExisting();
            }
            catch (Exception)
            {
                CloseSerialPort();
                throw;
            }
            m_SPort.ReadTimeout = TimeOut;
            m_SPort.WriteTimeout = 2000;     
            m_SPort.DiscardInBuffer();
            m_SPort.DiscardOutBuffer();

            //request tag quantity
            int QtyOfTags;
            int i = 0;
            try
            {
                m_SPort.Write("05\r");
                getstr = m_SPort.ReadTo("\r");
                // A valid count reply has 10 characters, and the count is its last four characters
                // read as hexadecimal, so "05xxxx001A" gives 26 records. A reply of any other
                // length gives 0, and no records are read.
                if (getstr.Length == 10)
                {
                    i = 0;
                    QtyOfTags = Convert.ToInt32(getstr.Substring(6, 4), 16);
                }
                else
                {
                    i = 0;
                    QtyOfTags = 0;
                }
            }
            catch
            {
                CloseSerialPort();
                throw;
            }
            while (i != QtyOfTags)
            {
                try
                {
                    m_SPort.WriteTimeout = 1000;
                    m_SPort.ReadTimeout = TimeOut;
                    try
                    {
                        m_SPort.ReadExisting();
                    }
                    catch
                    {
                        CloseSerialPort();
                        throw;
                    }

                    m_SPort.ReadTimeout = 5000;
                    m_SPort.WriteTimeout = 2000;                    
                    m_SPort.DiscardInBuffer();
                    m_SPort.DiscardOutBuffer();
                    // Pads the decimal index to four digits: i = 7 sends "610007".
                    string get_i_str = i.ToString();
                    while (get_i_str.Length < 4)
                    {
                        get_i_str = "0" + get_i_str;
                    }
                    m_SPort.Write("61" + get_i_str + "\r");
                    getstr = m_SPort.ReadTo("\r");
                    // A reply of six characters or fewer ends the download early, but the finished
                    // event is still raised.
                    if (getstr.Length <= 6)
                    {
                        break;
                    }
                    // Record layout as parsed: characters 6 to 19 hold the year, month, day, hour,
                    // minute and second in decimal. Characters 28 and 29 hold the data length in
                    // bytes as hexadecimal, and the data starts at character 30, so a length of
                    // "0C" takes 24 characters.
                    int year = Convert.ToInt32(getstr.Substring(6, 4));
                    int month = Convert.ToInt32(getstr.Substring(10, 2));
                    int day = Convert.ToInt32(getstr.Substring(12, 2));
                    int hour = Convert.ToInt32(getstr.Substring(14, 2));
                    int minute = Convert.ToInt32(getstr.Substring(16, 2));
                    int second = Convert.ToInt32(getstr.Substring(18, 2));
                    // A field out of range makes the DateTime constructor throw, which closes the
                    // port and ends the download without the finished event.
                    DateTime DataDateTime = new DateTime(year, month, day, hour, minute, second);                        

                    TagDataReportArg TagData_Arg = new TagDataReportArg(Name, getstr.Substring(30, Convert.ToInt32(getstr.Substring(28, 2), 16) * 2), DataDateTime, 1, "0", Session);
                    try
                    {
                        // An exception from an event handler closes the port and is rethrown to
                        // the caller.
                        invokeDownloadDataReceiving(TagData_Arg);
                    }
                    catch (Exception ex)
                    {
                        CloseSerialPort();
                        throw ex; 
                    }                    
                    // i advances only after a record has been raised, so the loop ends when i
                    // reaches the count.
                    i++;
                }
                catch
                {
                    CloseSerialPort();
                    throw;
                }
            }
                      

            CloseSerialPort();
            invokeDownloadFinshedEvent(this);
        }
        /// <summary>
        /// Reads records with command "60" until the two counters in the "05" reply are equal. It
        /// re-queries "05" after each record, so the reader's own counters decide when to stop.
        /// </summary>
        public override void DownLoadNewData(String Session)
        {
            string getstr = null;            
            SessionID = Session;

            if (!SetAndOpenSerialPort())
            {
                return;
            }
                                  
            m_SPort.WriteTimeout = 1000;
            m_SPort.ReadTimeout = TimeOut;
            try
            {
                m_SPort.ReadExisting();
            }
            catch (Exception)
            {
                CloseSerialPort();
                throw;
            }
            m_SPort.ReadTimeout = TimeOut;
            m_SPort.WriteTimeout = 2000;                    
            m_SPort.DiscardInBuffer();
            m_SPort.DiscardOutBuffer();

            //request tagQty
            int DataInFlashMem = 0;
            int FlashMemOffset = 0;            
            try
            {
                m_SPort.Write("05\r");
                getstr = m_SPort.ReadTo("\r");
                if (getstr.Length == 10)
                {    
                    // Characters 2 to 5 and 6 to 9 of a 10-character reply are two hexadecimal
                    // counters; "0500200018" gives 32 and 24, so records are read until the reader
                    // reports the two as equal. A reply of another length leaves both at 0 and
                    // skips the loop.
                    DataInFlashMem = Convert.ToInt32(getstr.Substring(2, 4), 16);
                    FlashMemOffset = Convert.ToInt32(getstr.Substring(6, 4), 16);
                }
            }
            catch
            {
                CloseSerialPort();
                throw;
            } 

            while (DataInFlashMem != FlashMemOffset)            
            {
                try
                {
                    m_SPort.WriteTimeout = 1000;
                    m_SPort.ReadTimeout = TimeOut;
                    try
                    {
                        m_SPort.ReadExisting();
                    }
                    catch
                    {
                        CloseSerialPort();
                        throw;
                    }

                    m_SPort.ReadTimeout = 5000;
                    m_SPort.WriteTimeout = 2000;     
                    m_SPort.DiscardInBuffer();
                    m_SPort.DiscardOutBuffer();
                    m_SPort.Write("60\r");
                    
                    getstr = m_SPort.ReadTo("\r");
                    // Same early exit and record layout as in DownLoadAllData.
                    if (getstr.Length <= 6)
                    {
                        break;
                    }                                      
                    int year = Convert.ToInt32(getstr.Substring(6, 4));
                    int month = Convert.ToInt32(getstr.Substring(10, 2));
                    int day = Convert.ToInt32(getstr.Substring(12, 2));
                    int hour = Convert.ToInt32(getstr.Substring(14, 2));
                    int minute = Convert.ToInt32(getstr.Substring(16, 2));
                    int second = Convert.ToInt32(getstr.Substring(18, 2));
                    DateTime DataDateTime = new DateTime(year, month, day, hour, minute, second);

                    TagDataReportArg TagData_Arg = new TagDataReportArg(Name, getstr.Substring(30, Convert.ToInt32(getstr.Substring(28, 2), 16) * 2), DataDateTime, 1, "0", Session);
                    try
                    {
                        invokeDownloadDataReceiving(TagData_Arg);
                    }
                    catch (Exception ex)
                    {
                        CloseSerialPort();
                        throw ex;
                    }
                    
                    try
                    {
                        // A re-query reply that is not 10 characters leaves the counters as they
                        // were, so the loop asks for another record.
                        m_SPort.Write("05\r");
                        getstr = m_SPort.ReadTo("\r");
                        if (getstr.Length == 10)
                        {
                            DataInFlashMem = Convert.ToInt32(getstr.Substring(2, 4), 16);
                            FlashMemOffset = Convert.ToInt32(getstr.Substring(6, 4), 16);
                        }
                    }
                    catch
                    {
                        CloseSerialPort();
                        throw;
                    }                                 
                }
                catch
                {
                    CloseSerialPort();
                    throw;
                }
            }   

            CloseSerialPort();
            invokeDownloadFinshedEvent(this);
        }
        /// <summary>
        /// Asks for confirmation first; declining returns false without touching the port.
        /// </summary>
        public override bool EraseMemory()
        {
            bool result = false;
            if (MessageBox.Show("Are you sure?", "Erase Memory?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                try
                {
                    if (!SetAndOpenSerialPort())
                    {
                        return false;
                    }

                    m_SPort.ReadExisting();
                    // Allows up to 14 seconds for the reply to the erase command.
                    m_SPort.ReadTimeout = 14000;
                    m_SPort.WriteTimeout = 1000;                    
                    // Shows the wait cursor while the erase reply is awaited.
                    Cursor.Current = Cursors.WaitCursor;
                    m_SPort.Write("62\r");
                    string Rspstr = m_SPort.ReadTo("\r");// receive response
                    Cursor.Current = Cursors.Default;
                    // Only an exact "62" reply counts as success; any other reply returns false
                    // without a message.
                    if (Rspstr == "62")
                    {
                        MessageBox.Show("Erasing finished!");
                        result = true;
                    }                                       
                }
                catch
                {
                    // Every exception, including a timeout, is shown in a dialog and turned into
                    // false instead of being rethrown.
                    MessageBox.Show("Erasing fail!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = false;
                }
                finally
                {
                    // Also runs after the early return above, so once confirmation is given the
                    // port is closed on every path.
                    CloseSerialPort();
                }                
            }     
            return result;
        }

        /// <summary>
        /// Drains, closes and disposes the port as Disconnect does, but leaves the receive-thread
        /// flag, Status and Tags untouched.
        /// </summary>
        public override void ReseteConnection()
        {
            if (m_SPort != null)
            {
                if (m_SPort.IsOpen)
                {
                    try
                    {
                        m_SPort.ReadExisting();
                        m_SPort.DiscardInBuffer();
                        m_SPort.DiscardOutBuffer();
                        m_SPort.Close();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                m_SPort.Dispose();
                m_SPort = null;
            }
        }
        #endregion

        #region Thread function
        /// <summary>
        /// Runs while is_thread_running is set. Lines of two characters or more are raised as live
        /// tag events stamped with the local time, but for an awaited reply; shorter lines and
        /// that reply go to the reply queue. Read timeouts are ignored; any other error stops the
        /// loop, closes the port and raises the error event.
        /// </summary>
        private void Receive_data()
        {
            // Timeouts are set once, on the port that StartAutoReading opened and left open.
            m_SPort.WriteTimeout = TimeOut;
            m_SPort.ReadTimeout = TimeOut;
            while (is_thread_running)
            {
                string getstr = "";//To store data passed from serial port.
                try
                {
                    // receive_data is the current thread here, so joining it with a 25 ms limit
                    // acts as a 25 ms pause before each read.
                    receive_data.Join(25);
                    try
                    {
                        // A timeout just restarts the loop, which is how a cleared
                        // is_thread_running is noticed within about TimeOut ms.
                        getstr = m_SPort.ReadTo("\r");
                    }
                    catch (System.TimeoutException) { continue; }
                    // With awaited_reply set to "04", the line "0401" is queued for
                    // GetReaderGenInfo, while other lines of two or more characters are still
                    // raised as tag data.
                    if (getstr.Length >= 2 && (awaited_reply == null || !getstr.StartsWith(awaited_reply)))
                    {
                        // Live events carry the local receive time, the session set by StartRead,
                        // antenna 1 and an RSSI of "0".
                        DateTime datetime = DateTime.Now;
                        TagDataReportArg TagData_Arg = new TagDataReportArg(Name, getstr, datetime, 1, "0", SessionID);
                        try
                        {
                            invokeDataReceivingEvent(TagData_Arg);
                        }
                        catch (Exception ex)
                        {
                            // An exception from a handler is shown in a dialog from this
                            // background thread, and the loop keeps running.
                            MessageBox.Show(ex.Message, "Receive data: invoke", MessageBoxButtons.OK);
                        }
                    }
                    else
                    {
                        if (nonRFIDDataBuffer == null)
                        {
                            nonRFIDDataBuffer = new List<string>();
                        }
                        lock (nonRFIDDataBuffer)
                        {
                            // awaited_reply is cleared inside the lock, so only the first matching
                            // line is queued.
                            awaited_reply = null;
                            nonRFIDDataBuffer.Add(getstr);
                        }                        
                    }
                }
                catch (Exception ex)
                {
                    // The error event carries the reader name and the exception message;
                    // exceptions from its handlers are swallowed, so the thread still ends
                    // normally.
                    ReceiveDataErrorArg Error_Arg = new ReceiveDataErrorArg(Name, ex.Message);
                    lock ((object)is_thread_running) { is_thread_running = false; }
                    CloseSerialPort();
                    try
                    {
                        invokeDataReceivingErrorEvent(Error_Arg);
                    }
                    catch { }                                                    
                    return;
                }
            }
            // On a normal exit, after StopRead clears the flag, the thread closes the port itself.
            CloseSerialPort();
        }
        #endregion

        /// <summary>
        /// Polling Read would get only one tag data at one time
        /// </summary>
        /// <returns>one tag data</returns>
        public string pollingRead()
        {
            // Sends "32" and returns the last line received before the reader echoes "32"; returns
            // "" without reading when the port cannot be opened.
            string RspStr = String.Empty;
            if (!SetAndOpenSerialPort())
            {
                return "";
            }

            try
            {
                m_SPort.Write("32\r");
                m_SPort.ReadTimeout = TimeOut;                
                do
                {                    
                    string getstr = m_SPort.ReadTo("\r");//receive data
                    if (getstr == "32")
                    {
                        break;// If back the polling command, then close SerialPort and end proccess
                    }
                    {
                        // Each line that is not the echo overwrites the previous one, so only the
                        // last one is returned.
                        RspStr = getstr;
                    }
                    
                } while (true);
            }
            catch (TimeoutException)
            {
                // A timeout before any line arrives shows a notice. In every case the timeout is
                // rethrown, and the finally block closes the port.
                if (RspStr.Length == 0)
                {
                    MessageBox.Show("The reader has not yet got any tag in the read range.");
                }
                throw;
            }
            finally
            {
                CloseSerialPort();
            }
            return RspStr;//return last received data.
        }
    }

    /// <summary>
    /// Event data for one tag record: the reader name, data text, time stamp, antenna, RSSI and
    /// session, all held in public fields that the constructors set.
    /// </summary>
    public class TagDataReportArg : EventArgs
    {
        public String m_Reader;
        public String m_RFIDData;
        public DateTime m_TimeStamp;
        public ushort m_AntennaID;
        public String m_RSSI;
        public String m_SessionID;

        public TagDataReportArg(String reportReader, String RFID_Data, DateTime time,
                                ushort AnnID, String RSSI, String SessionID)
        {
            m_Reader = reportReader;
            m_RFIDData = RFID_Data;
            m_TimeStamp = time;
            m_AntennaID = AnnID;
            m_RSSI = RSSI;
            m_SessionID = SessionID;
        }

        /// <summary>
        /// Defaults the antenna to 0 and the RSSI and session to empty strings.
        /// </summary>
        public TagDataReportArg(String reportReader, String RFID_Data, DateTime time)
            :this(reportReader, RFID_Data, time, 0, "", "")
        {
            
        }
    }

    /// <summary>
    /// Error event data holding the reader name and the exception message passed on by
    /// Receive_data.
    /// </summary>
    public class ReceiveDataErrorArg : EventArgs
    {
        public String m_Reader;
        public String Message;
        public ReceiveDataErrorArg(String reader, String MSG)
        {
            m_Reader = reader;
            Message = MSG;
        }
    }
}
