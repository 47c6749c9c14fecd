/*
 * Offers nine fixed logging intervals in a drop-down list. On OK, the chosen interval is written
 * in seconds to the main form's loggingInterval, and the dialog closes with DialogResult.OK.
 * Cancel closes the dialog and leaves loggingInterval as it was.
 */
using System;
using System.Windows.Forms;

namespace UART_charger
{
    public partial class IntervalSelectionDialog : Form
    {
        private MainForm mainForm;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mainForm"></param>
        public IntervalSelectionDialog(MainForm mainForm)
        {
            this.mainForm = mainForm;

            InitializeComponent();

            // addItems fills the combo box that InitializeComponent creates, so it has to run
            // after that call.
            this.addItems();
        }

        /// <summary>
        /// Add the items to the Combobox.
        /// </summary>
        private void addItems()
        {
            intervalComboBox.Items.Add("10 s");
            intervalComboBox.Items.Add("20 s");
            intervalComboBox.Items.Add("30 s");
            intervalComboBox.Items.Add("1 min");
            intervalComboBox.Items.Add("2 min");
            intervalComboBox.Items.Add("5 min");
            intervalComboBox.Items.Add("10 min");
            intervalComboBox.Items.Add("20 min");
            intervalComboBox.Items.Add("30 min");
            // The first entry is preselected, so pressing OK without choosing gives 10 seconds.
            intervalComboBox.SelectedIndex = 0;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The case numbers follow the order of the entries in addItems, so reordering or
            // inserting an entry there means shifting these cases too. For example, index 4 is "2
            // min" and gives 60*2 = 120 seconds.
            switch(intervalComboBox.SelectedIndex)
            {
                case 0:
                    this.mainForm.loggingInterval = 10;
                    break;
                case 1:
                    this.mainForm.loggingInterval = 20;
                    break;
                case 2:
                    this.mainForm.loggingInterval = 30;
                    break;
                case 3:
                    this.mainForm.loggingInterval = 60;
                    break;
                case 4:
                    this.mainForm.loggingInterval = 60*2;
                    break;
                case 5:
                    this.mainForm.loggingInterval = 60*5;
                    break;
                case 6:
                    this.mainForm.loggingInterval = 60*10;
                    break;
                case 7:
                    this.mainForm.loggingInterval = 60 * 20;
                    break;
                case 8:
                    this.mainForm.loggingInterval = 60 * 30;
                    break;
                // Reached only when SelectedIndex is outside 0 to 8, such as -1 when nothing is
                // selected, and then the interval is set to 1.
                default:
                    this.mainForm.loggingInterval = 1;
                    break;
            }

            this.DialogResult = DialogResult.OK;

            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // DialogResult is not set here, so the caller can tell this apart from OK.
            this.Close();
        }

        private void IntervalSelectionDialog_Load(object sender, EventArgs e)
        {
        }
    }
}
