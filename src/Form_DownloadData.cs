/*
 * Shows records downloaded from a reader in a grid and lets the user save them to the database
 * under a session ID, then erase the reader's memory. The constructors chain: the parameterless
 * one builds the designer controls, the DataTable one binds the grid and fits it under the
 * toolbar, and the reader one also keeps the reader for erasing. SaveToDB runs from the save
 * button or, when the form closes, if the save button was never clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Data_Acquisition
{
    public partial class Form_DownloadData : ReportForm
    {
        private Reader m_reader;
        private bool DownloadDataSaved;

        public Form_DownloadData()
        {
            InitializeComponent();
            DownloadDataSaved = false;
        }
        public Form_DownloadData(System.Data.DataTable dataSource) : this()
        {
            m_dataSource = dataSource;
            InitializeDataGridView();
            // With the designer toolbar at top 25 and height 23, the grid top becomes 25 + 23 - 1
            // = 47, and its height shrinks by 22.
            dataGridView1.Top = toolStrip2.Top + toolStrip2.Height - 1;
            dataGridView1.Height = dataGridView1.Height - (toolStrip2.Height - 1);
            toolStripStatusLabel1.Text = dataSource.Rows.Count.ToString() + " record(s) Downloaded";
        }

        public Form_DownloadData(System.Data.DataTable dataSource,Reader reader) : this(dataSource)
        {
            m_reader = reader;
        }

        private void toolStripButton_SaveToDB_Click(object sender, EventArgs e)
        {
            // The flag is set before the session dialog, so a cancelled or failed save still stops
            // the prompt on close.
            DownloadDataSaved = true;
            SaveToDB();
        }

        private void SaveToDB()
        {
            DBOperation operation = new DBOperation();
            string sessionID;
            List<string> tableNames = new List<string>();
            // Existing session IDs are looked up only in this one table.
            tableNames.Add(m_dataSource.TableName);
            //check if sessionID exist in database.
            List<string> sessionIDList = operation.getSessionIDFromTables(tableNames);
            
            // prompt user to enter sessionID
            using (SessionIDDlg sessiondlg = new SessionIDDlg(sessionIDList))
            {
                sessiondlg.StartPosition = FormStartPosition.CenterScreen;
                sessiondlg.comboBox_SessionID.Focus();
                sessiondlg.ShowDialog();
                if (sessiondlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                    sessionID = sessiondlg.comboBox_SessionID.Text;
                else
                    return;
            }
            // Each row adds one record; on the first exception a message is shown and the
            // remaining rows, the wait and the erase are skipped.
            foreach (System.Data.DataRow row in m_dataSource.Rows)
            {
                try
                {
                    operation.addNewData(row["RFID_Data"].ToString(), "", "",
                        row["Date"].ToString() + " " + row["Time"].ToString(),
                        sessionID, m_dataSource.TableName, row["Data_Type"].ToString());
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Save download data to Database error: "+ex.Message);
                    return;
                }
                
            }
            Form_waiting wait = new Form_waiting();
            wait.Show();
            System.Threading.Thread.Sleep(5000);
            wait.Close();
            // Erase memory.
            if (m_reader != null && ((BriverixReader)m_reader).AdvanceSetting.m_AutoEraseMemory)
            {
                // Runs only if a reader was passed in and its advanced setting enables auto erase;
                // the cast needs m_reader to be a BriverixReader.
                m_reader.EraseMemory();
            }
        }

        private void toolStripButton_EraseMem_Click(object sender, EventArgs e)
        {
            if (m_reader != null)
            {
                m_reader.EraseMemory();
            }
        }

        private void Form_DownloadData_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!DownloadDataSaved)
            {
                // The prompt appears only if the save button was never clicked.
                if (MessageBox.Show("Save data to database?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    SaveToDB();
                }
            }
        }
    }
}
