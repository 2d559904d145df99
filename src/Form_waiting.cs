using System.Windows.Forms;

namespace Data_Acquisition
{
    /// <summary>
    /// A small "please wait" window shown while data is being saved.
    /// </summary>
    public partial class Form_waiting : Form
    {
        public Form_waiting()
        {
            InitializeComponent();
        }
    }
}
