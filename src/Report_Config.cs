/*
 * Holds the settings for building a report: which columns and tables to use, and three optional
 * filters (time range, session ID and RFID data), each switched on by its own Boolean flag.
 * Because it is Serializable, it can be stored and reloaded as a whole.
 */
using System;
using System.Collections.Generic;

namespace Data_Acquisition
{
    [Serializable]
    public class Report_Config
    {
        public REPORTHEAD ReportColumns;
        public List<String> TableList;

        public Boolean iSelectTimeRange;
        public String StartTime;
        public String EndTime;

        public Boolean iSearchSessionID;
        public String SessionID;

        public Boolean iSearchRFIDData;
        public String RFIDValue;

        /// <summary>
        /// Defaults to all columns, an empty table list and every filter off; the filter strings
        /// stay null.
        /// </summary>
        public Report_Config()
        {
            ReportColumns = REPORTHEAD.ALL;
            TableList = new List<String>();
            iSelectTimeRange = false;
            iSearchSessionID = false;
            iSearchRFIDData = false;
        }

        public Report_Config(REPORTHEAD Head, List<String> Tables, Boolean SelectTime, String Start, String End,
                                                   Boolean SelectSession, String SessionValue,
                                                   Boolean SelectRFIDData, String RFID_Data)
        {
            ReportColumns = Head;
            // Keeps the caller's list object itself, so later changes to that list show up here.
            TableList = Tables;
            iSelectTimeRange = SelectTime;
            StartTime = Start;
            EndTime = End;
            iSearchSessionID = SelectSession;
            SessionID = SessionValue;
            iSearchRFIDData = SelectRFIDData;
            RFIDValue = RFID_Data;
        }
    }
}
