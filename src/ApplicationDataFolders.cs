using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Data_Acquisition
{
    /// <summary>
    /// Each method returns a shell folder with "\Briverix\RFIDDATA" appended. The folder is not
    /// created.
    /// </summary>
    public class ApplicationDataFolders
    {
        /// <summary>
        /// SHGetFolderPath writes into the buffer and expects it to hold at least 260 characters.
        /// </summary>
        private const int MaxPath = 260;

        private enum SpecialFolderType : int
        {
            AdministrativeTools = 0x0030,
            CommonAdministrativeTools = 0x002F,
            ApplicationData = 0x001A,
            CommonAppData = 0x0023,
            CommonDocuments = 0x002E,
            Cookies = 0x0021,
            /// <summary>
            /// CreateFlag is combined with a folder value to request creation. It is not a folder
            /// itself.
            /// </summary>
            CreateFlag = 0x8000,
            History = 0x0022,
            InternetCache = 0x0020,
            LocalApplicationData = 0x001C,
            MyPictures = 0x0027,
            Personal = 0x0005,
            ProgramFiles = 0x0026,
            CommonProgramFiles = 0x002B,
            System = 0x0025,
            Windows = 0x0024,
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr hToken, uint dwFlags, [Out] StringBuilder pszPath);

        public static string AllUsersDocuments()
        {
            // Get the shared Documents folder for all users
            StringBuilder path = new StringBuilder(MaxPath);
            // The flag 0 asks for the folder's current path. For example,
            // "C:\Users\Public\Documents" becomes "C:\Users\Public\Documents\Briverix\RFIDDATA".
            SHGetFolderPath(IntPtr.Zero, (int)SpecialFolderType.CommonDocuments, IntPtr.Zero, 0u, path);
            path.Append("\\Briverix\\RFIDDATA");
            return path.ToString();
        }

        public static string AllUsersApplicationData()
        {
            // Get the Application Data folder for all users
            StringBuilder path = new StringBuilder(MaxPath);
            SHGetFolderPath(IntPtr.Zero, (int)SpecialFolderType.CommonAppData, IntPtr.Zero, 0u, path);
            path.Append("\\Briverix\\RFIDDATA");
            return path.ToString();
        }

        public static string CurrentUserDocuments()
        {
            // Get the user's Documents folder
            StringBuilder path = new StringBuilder(MaxPath);
            SHGetFolderPath(IntPtr.Zero, (int)SpecialFolderType.Personal, IntPtr.Zero, 0u, path);
            path.Append("\\Briverix\\RFIDDATA");
            return path.ToString();
        }

        public static string CurrentUserApplicationData()
        {
            // Get the user's APPDATA folder (used by applications)
            StringBuilder path = new StringBuilder(MaxPath);
            SHGetFolderPath(IntPtr.Zero, (int)SpecialFolderType.ApplicationData, IntPtr.Zero, 0u, path);
            path.Append("\\Briverix\\RFIDDATA");
            return path.ToString();
        }
    }
}
