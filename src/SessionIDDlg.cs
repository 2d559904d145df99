using System.Collections.Generic;
using System.Windows.Forms;

namespace Data_Acquisition
{
    /// <summary>
    /// Asks for the session ID to save under: one of the sessions listed, or a new one typed in.
    /// </summary>
    public partial class SessionIDDlg : Form
    {
        public SessionIDDlg(List<string> sessionIDs)
        {
            InitializeComponent();
            comboBox_SessionID.Items.AddRange(sessionIDs.ToArray());
        }
    }
}
