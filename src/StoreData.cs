/*
 * Bundles one reader's collected data with a session ID, a waiting-window flag and a save status,
 * wrapping the list for synchronized access.
 */
using System.Collections;

namespace Data_Acquisition
{
    public class StoreData
    {
        public string ReaderName;
        public ArrayList SynDataArray;
        public string SessionID;
        public bool ShowWatingWindow;
        public string SaveDataDone;

        public StoreData(string Reader, ArrayList datalist, string Session, bool ishowWatingWindow)
        {
            ReaderName = Reader;
            // The wrapper shares the caller's list, so changes made through either are seen by
            // both.
            SynDataArray = ArrayList.Synchronized(datalist);
            SessionID = Session;
            ShowWatingWindow = ishowWatingWindow;
            SaveDataDone = "false";
        }

    }
}
