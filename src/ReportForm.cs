using System.Data;
using System.Windows.Forms;

namespace Data_Acquisition
{
    /// <summary>
    /// Shows a table of records in a grid, with a status line under it.
    /// </summary>
    public partial class ReportForm : Form
    {
        protected DataTable m_dataSource;

        public ReportForm()
        {
            InitializeComponent();
        }

        public ReportForm(DataTable dataSource) : this()
        {
            m_dataSource = dataSource;
            InitializeDataGridView();
            toolStripStatusLabel1.Text = dataSource.Rows.Count.ToString() + " record(s)";
        }

        protected void InitializeDataGridView()
        {
            dataGridView1.DataSource = m_dataSource;
        }
    }
}
