/*
 * Holds the serializable application settings. A Configuration groups its own copies of the reader
 * and user lists with the report and security settings. Each User_Config stores its password
 * either as plain text or as Base64 Rijndael ciphertext keyed from the user ID, and a flag tracks
 * which form is held. Security_Config carries the sign-on switch plus the logged-in user's ID and
 * privilege, which are not serialized. DisplayData is one tag read with its date and time
 * formatted for display.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;


namespace Data_Acquisition
{
    [Serializable()]
    public class User_Config
    {
        private String m_UserID;
        private String m_UserName;
        private String m_Password;
        private PRIVILEGES m_Privileges;
        private String m_Description;
        /// <summary>
        /// Tells whether m_Password currently holds ciphertext. encryptPWD, decryptPWD and the
        /// Password accessors all flip it, so it must stay in step with the field's contents.
        /// </summary>
        private bool m_iPWDEncrypted;

        public String UserID
        {
            get {return m_UserID;} 
            set {m_UserID = value;}
        }
        public String UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }
        public String Password
        {
            // Reading decrypts in place: the plaintext replaces the ciphertext and the flag is
            // cleared, so later reads return it directly until the setter or encryptPWD runs
            // again.
            get { if (m_iPWDEncrypted) { decryptPWD(); m_iPWDEncrypted = false; } return m_Password; }
            // The key is derived from m_UserID at the moment of the set. UserID must be assigned
            // first and then left unchanged, because decryption derives its key from whatever
            // UserID holds at that time.
            set { m_Password = encryptData(value, m_UserID); m_iPWDEncrypted = true; }
        }
        public PRIVILEGES Privileges
        {
            get {return m_Privileges;} 
            set {m_Privileges = value;}
        }
        public String Description
        {
            get {return m_Description;} 
            set {m_Description = value;}
        }
        public bool IPWDEncrypted
        {
            get { return m_iPWDEncrypted; }
            // Setting this directly leaves m_Password untouched, so it only relabels what is
            // stored.
            set { m_iPWDEncrypted = value; }
        }

        public User_Config(String ID, String Name, String Password, PRIVILEGES userPrivileges)
        {
            m_UserID = ID;
            // The password is stored exactly as given and treated as plain text; encryptPWD must
            // run before ciphertext is stored.
            m_Password = Password;
            m_Privileges = userPrivileges;
            m_iPWDEncrypted = false;
            m_UserName = Name;
        }

        public User_Config(String ID, String Name, String Password, PRIVILEGES userPrivileges, String Description)
            : this(ID, Name, Password, userPrivileges)
        {
            m_Description = Description;
        }

        #region Encrypt Descrypt
        /// <summary>
        /// Runs the data through a Rijndael encryptor, in its default CBC mode with PKCS7 padding,
        /// writing into a memory buffer.
        /// </summary>
        byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            // Prepare encryption stream.
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
            
            // Perform encryption.
            cs.Write(clearData, 0, clearData.Length);
            // Closing flushes the final padded block; reading the buffer before this would drop
            // it.
            cs.Close();
            
            // Finalize Result.
            byte[] encryptedData = ms.ToArray();
            return encryptedData;
        }
        
        /// <summary>
        /// The password becomes UTF-16 bytes. Four characters give 8 bytes, which are padded to one
        /// 16-byte block, and Base64 turns that block into 24 characters. Eight characters fill a
        /// block exactly, so padding adds a second block and the result is 44 characters.
        /// </summary>
        public String encryptData(String Password, string UserID)
        {
            // Prepare input raw data.
            byte[] pData = Encoding.Unicode.GetBytes(Password);

            // Derive key and IV from the user ID and the salt.
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(UserID, new byte[]{0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c});

            // Two successive GetBytes calls give a 256-bit key and then the next 16 bytes as the
            // IV. The same user ID therefore always yields the same key and IV, and equal
            // passwords under one ID encrypt to the same text.
            byte[] bEncrypted = Encrypt(pData, pdb.GetBytes(32), pdb.GetBytes(16));
            
            // Produce results.
            return Convert.ToBase64String(bEncrypted);
        }

        public void encryptPWD()
        {
            // Returns early when the password is already encrypted, so ciphertext is never
            // encrypted twice.
            if (m_iPWDEncrypted) return;
            //encrypt
            m_Password = encryptData(m_Password, m_UserID);
            m_iPWDEncrypted = true;
        }

        /// <summary>
        /// Reverses encryptData. Text that is not valid Base64 throws a FormatException, and a
        /// different user ID gives a different key, which usually fails the padding check and
        /// throws.
        /// </summary>
        public String decryptData(String cipherText, string UserID)
        {
            // Prepare input raw data.
            byte[] cData = Convert.FromBase64String(cipherText);

            // Derive key and IV from the user ID and the salt.
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(UserID, new byte[] { 
                0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c});

            byte[] bDecrypted = Decrypt(cData, pdb.GetBytes(32), pdb.GetBytes(16));

            // Produce results.
            return Encoding.Unicode.GetString(bDecrypted);
        }

        byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            // Prepare decryption stream.
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);

            // Perform decryption.
            cs.Write(cipherData, 0, cipherData.Length);
            // Close runs the final transform, which checks and strips the padding, before the
            // buffer is read.
            cs.Close();

            // Finalize Result.
            byte[] decryptedData = ms.ToArray();
            return decryptedData;
        }

        public void decryptPWD()
        {
            // Returns early when the password is already plain text.
            if (!m_iPWDEncrypted) return;
            //decrypt
            m_Password = decryptData(m_Password, m_UserID);
            m_iPWDEncrypted = false;
        }
        #endregion

    }

    [Serializable()]
    public class Security_Config //Notes: user logged on haven't been stored.
    {
        private bool m_SignonRequired;
        /// <summary>
        /// Neither this field nor CurrentUserID is serialized, and constructors do not run on
        /// deserialization, so after loading they hold 0 and null until they are set.
        /// </summary>
        [NonSerialized()]
        public PRIVILEGES LoginUserPrivilage;
        [NonSerialized()]
        public String CurrentUserID;

        public bool SignonRequired
        {
            get { return m_SignonRequired; }
            set { m_SignonRequired = value; }
        }

        public Security_Config(bool needSignon)
        {
            m_SignonRequired = needSignon;
            LoginUserPrivilage = PRIVILEGES.READ_ONLY;
            CurrentUserID = "";
        }

        public Security_Config(bool needSignon, PRIVILEGES Prev)
            : this(needSignon)
        {
            LoginUserPrivilage = Prev;
        }

    }

    [Serializable()]
    public class Configuration
    {
        private List<Reader> m_Readers;
        private List<User_Config> m_Users;
        private Report_Config m_ReportConfig;
        private Security_Config m_SecurityConfig;

        public List<Reader> Readers
        {
            get { return m_Readers; }
            set { m_Readers = value; }
        }
        public List<User_Config> Users
        {
            get { return m_Users; }
            set { m_Users = value; }
        }
        public Report_Config ReportConfig
        {
            get { return m_ReportConfig; }
            set { m_ReportConfig = value; }
        }
        public Security_Config SecurityConfig
        {
            get { return m_SecurityConfig; }
            set { m_SecurityConfig = value; }
        }
        public Configuration(List<Reader> readerList, List<User_Config> userList, Report_Config dbConfig, Security_Config securityConfig)
        {
            // Copies the elements into new lists, so later changes to the caller's lists do not
            // affect this configuration, though the Reader and User_Config objects are shared. A
            // null list throws on the foreach.
            m_Readers = new List<Reader>();
            foreach (Reader reader in readerList)
                m_Readers.Add(reader);           
            m_Users = new List<User_Config>();
            foreach (User_Config user in userList)
                m_Users.Add(user);
            m_ReportConfig = dbConfig;
            m_SecurityConfig = securityConfig;
        }
    }

    public class DisplayData
    {
        String m_RFID_Data;
        String m_Antenna;
        String m_RSSI;
        DateTime m_TimeStamp;
        String m_ReaderName;
        String m_SessionID;
        String m_DataType;

        public String RFID_Data
        {
            get {return m_RFID_Data;} 
            set {m_RFID_Data = value;}
        }
        public String Antenna
        {
            get {return m_Antenna;} 
            set {m_Antenna = value;}
        }
        public String RSSI
        {
            get {return m_RSSI;} 
            set { m_RSSI = value; }
        }
        public DateTime TimeStamp
        {
            get {return m_TimeStamp;} 
            set {m_TimeStamp = value;}
        }
        public String ReaderName
        {
            get {return m_ReaderName;} 
            set {m_ReaderName = value;}
        }
        public String SessionID
        {
            get { return m_SessionID; }
            set { m_SessionID = value; }
        }
        public String DataType
        {
            get { return m_DataType; }
            set { m_DataType = value; }
        }
        public DisplayData(String initRFID_Data, String initAntenna, String initRSSI, DateTime initTimeStamp, String Reader_Name, String Session_ID, String Data_Type)
        {
            m_RFID_Data = initRFID_Data;
            m_Antenna = initAntenna;
            m_RSSI = initRSSI;
            m_TimeStamp = initTimeStamp;
            m_ReaderName = Reader_Name;
            m_SessionID = Session_ID;
            m_DataType = Data_Type;
        }
        /// <summary>
        /// The "/" in the pattern becomes the current culture's date separator, so the order is
        /// month, day, four-digit year, but the separator is not always a slash.
        /// </summary>
        public String ReadDate()
        {
            return m_TimeStamp.ToString("MM/dd/yyyy");
        }
        public String ReadTime()
        {
            // The format follows the current culture's short time pattern.
            return m_TimeStamp.ToShortTimeString();
        }
    }
}
