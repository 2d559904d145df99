/*
 * Defines shared reader descriptions. ReaderSpecification is a serializable record of
 * manufacturer, model and whether stored data can be downloaded. Manufacture holds a static list
 * of two manufacturer names, and ReaderStatusEnum holds the status strings that readers assign to
 * Status and compare against.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace Data_Acquisition
{
    [Serializable]
    public class ReaderSpecification
    {        
        public String Manufacture;
        public String Model;
        public Boolean Downloadable;

        public ReaderSpecification(String manufacture, String model, Boolean isDownloadable)
        {
            Manufacture = manufacture;
            Model = model;
            Downloadable = isDownloadable;
        }

        /// <summary>
        /// Builds a separate specification object with the same three values.
        /// </summary>
        public ReaderSpecification(ReaderSpecification RDSpec)
        {
            Manufacture = RDSpec.Manufacture;
            Model = RDSpec.Model;
            Downloadable = RDSpec.Downloadable;
        }
    }

    public class Manufacture
    {
        public static String[] ManufactureList = { "Impinj",
                                                   "Briverix"};
        public Manufacture() { }
    }

    /// <summary>
    /// Holds display text for each reader state rather than enum values; ReaderStatusEnum.STANDBY,
    /// for instance, reads "Waiting". Status comparisons elsewhere use these strings, so changing
    /// one changes what is shown and matched.
    /// </summary>
    public class ReaderStatusEnum
    {
        public static String INITIALIZING = "Initializing";
        public static String STANDBY = "Waiting";
        public static String STARTRFPOWER = "Starting RF Power";
        public static String STOPRFPOWER = "Stopping RF Power";
        public static String READING = "Reading";
        public static String WRITING = "Writing";
        public static String LOCKING = "Locking";
        public static String KILLING = "Killing";
        public static String CONNECTED = "Connected";
        public static String DISCONNECTED = "Disconnected";
        public ReaderStatusEnum() { }
    }
}
