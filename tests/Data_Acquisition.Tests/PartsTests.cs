/*
 * Unit tests of small parts. They cover User_Config password encryption and the enabled state
 * carried by a custom grid button column's template. They also cover the two-digit hex form of
 * StartAddress and DataLength, and where ApplicationDataFolders places its folders relative to
 * HOME.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using Xunit;

namespace Data_Acquisition.Tests
{
    public class PartsTests
    {
        [Fact]
        public void PasswordIsKeptEncryptedAndReadBackPlain()
        {
            // Setting Password stores it encrypted; reading it gives back plain text and also
            // clears IPWDEncrypted.
            User_Config user = new User_Config("u01", "Ann", "", PRIVILEGES.FULL);
            user.Password = "s3cret";

            Assert.True(user.IPWDEncrypted);
            Assert.Equal("s3cret", user.Password);
            Assert.False(user.IPWDEncrypted);
        }

        [Fact]
        public void EncryptionIsBoundToTheUserIDAndNotRepeated()
        {
            User_Config user = new User_Config("u01", "Ann", "s3cret", PRIVILEGES.READ_ONLY);
            // The cipher depends on the user ID: another ID gives a different cipher, and
            // decrypting with it throws. A second encryptPWD must not encrypt twice, since a
            // single decryptPWD restores the plain text.
            string cipher = user.encryptData("s3cret", "u01");

            Assert.NotEqual(cipher, user.encryptData("s3cret", "u02"));
            Assert.ThrowsAny<CryptographicException>(() => user.decryptData(cipher, "u02"));
            user.encryptPWD();
            user.encryptPWD();
            user.decryptPWD();
            Assert.Equal("s3cret", user.Password);
        }

        [Fact]
        public void NewRowsOfTheButtonColumnKeepTheTemplatesEnabledState()
        {
            // Rows added to the grid copy the template cell, so a disabled template gives disabled
            // cells, while a fresh cell's clone stays enabled.
            DataGridViewCustomButtonColumn column = new DataGridViewCustomButtonColumn();
            ((DataGridViewCustomButtonCell)column.CellTemplate).Enabled = false;
            DataGridView grid = new DataGridView();
            grid.Columns.Add(column);
            grid.Rows.Add("Start");

            DataGridViewCustomButtonCell cell = Assert.IsType<DataGridViewCustomButtonCell>(grid.Rows[0].Cells[0]);
            Assert.False(cell.Enabled);
            Assert.True(((DataGridViewCustomButtonCell)new DataGridViewCustomButtonCell().Clone()).Enabled);
        }

        [Fact]
        public void StartAddressAndDataLengthGiveTwoHexDigits()
        {
            // The defaults are 0 for the start address and 4 for the data length; values are
            // upper-case hex padded to two digits, so 10 gives "0A" and 64 gives "40".
            Assert.Equal("00", new StartAddress().StartAddressHexString());
            Assert.Equal("0A", new StartAddress(10).StartAddressHexString());
            Assert.Equal("10", new StartAddress(16).StartAddressHexString());
            Assert.Equal("FF", new StartAddress(255).StartAddressHexString());
            Assert.Equal("04", new DataLength().DataLengthHexString());
            Assert.Equal("0F", new DataLength(15).DataLengthHexString());
            Assert.Equal("40", new DataLength(64).DataLengthHexString());
        }

        [Fact]
        public void ApplicationDataFoldersLieUnderTheShellFolder()
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            // The HOME value has a space and non-ASCII letters so the test can tell whether the
            // path text comes back unchanged. All four folders must be the same path, with the
            // rest joined by backslashes.
            string expected = home + "/Dépôt 東\\Briverix\\RFIDDATA";
            Environment.SetEnvironmentVariable("HOME", home + "/Dépôt 東");
            try
            {
                Assert.Equal(expected, ApplicationDataFolders.AllUsersApplicationData());
                Assert.Equal(expected, ApplicationDataFolders.AllUsersDocuments());
                Assert.Equal(expected, ApplicationDataFolders.CurrentUserDocuments());
                Assert.Equal(expected, ApplicationDataFolders.CurrentUserApplicationData());
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
            }
        }
    }
}
