/*
 * Shared enums and callback delegates for the acquisition code: port kinds, user privilege levels,
 * handlers for live and downloaded tag reports and read errors, and bit values that choose which
 * fields a report shows.
 */
using System;

namespace Data_Acquisition
{
    //Constant
    [Serializable]
    public enum PORTTYPE {SERIAL, USB, IP, PARALLEL}
    public enum PRIVILEGES {FULL = 1, READ_ONLY = 2}
    public delegate void DataReceiving(TagDataReportArg dataReport);
    public delegate void DataReceivingError(ReceiveDataErrorArg receiveError);
    public delegate void DownloadDataReceiving(TagDataReportArg dataReport);
    public delegate void DownloadFinished(Reader reader);
    public enum DATETIMEFIELDSINREPORT
    {
        NONE = 0,
        DATE = 1,
        TIME = 2,
        DATEANDTIME = 3,
    }
    [Serializable]
    public enum REPORTHEAD
    {
        NONE = 0,
        RFIDDATA = 1,
        DATATYPE = 2,
        DATE = 4,
        TIME = 8,
        SESSIONID = 16,
        READER = 32,
        /// <summary>
        /// Combines every bit above, so the value is 63.
        /// </summary>
        ALL = RFIDDATA | DATATYPE | DATE | TIME | SESSIONID | READER
    }
}
