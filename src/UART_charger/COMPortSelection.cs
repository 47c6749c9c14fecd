using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using USB_Charger.Properties;

namespace UART_charger
{
    public partial class COMPortSelection : Form
    {
        private List<String> comPorts;

        /// <summary>
        /// Reference to mainForm to initialize communicator, etc.
        /// </summary>
        private MainForm mainForm;

        public COMPortSelection(MainForm mainForm)
        {
            this.mainForm = mainForm;

            // Live UI updates stay off while a port is chosen. okButton_Click turns them back on.
            this.mainForm.refreshUIActive = false;

            InitializeComponent();
        }

        /// <summary>
        /// The picker at start: the communicator hands on the form it belongs to.
        /// </summary>
        public COMPortSelection(Communicator communicator) : this(communicator.mainForm)
        {
        }

        /// <summary>
        /// Load of the form.
        /// </summary>
        private void COMPortSelection_Load(object sender, EventArgs e)
        {
            this.Icon = null;
        }

        /// <summary>
        /// prefix and deviceName only form the text shown in the list. The port name itself comes
        /// from comPorts.
        /// </summary>
        private string prefix = "MIROTOR";
        private string deviceName = "USB Serial Port";

        /// <summary>
        /// Refresh the ports in the Combobox.
        /// </summary>
        private void refreshCombobox()
        {
            Cursor.Current = Cursors.WaitCursor;

            this.portComboBox.Items.Clear();

            // getUARTPorts reuses the communicator's port object and renames it. Receiving is
            // stopped and the port closed before the scan.
            this.mainForm.myCommunicator.stopReceiving();
            this.mainForm.myCommunicator.closeCurrentPort();

            this.comPorts = this.mainForm.myCommunicator.getUARTPorts();

            if (this.comPorts.Count == 0)
            {
                this.showLoadLastLogFile();
            }
            else
            {
                for (int i = 0; i < comPorts.Count; i++)
                {
                    // Items are added in comPorts order, so SelectedIndex indexes comPorts
                    // directly in okButton_Click.
                    this.portComboBox.Items.Add(prefix + "/" + deviceName + " (" + this.comPorts.ElementAt(i) + ")");
                }
                this.portComboBox.SelectedIndex = 0;
            }

            Cursor.Current = Cursors.Default;
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            this.refreshCombobox();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();

            this.showLoadLastLogFile();
        }

        /// <summary>
        /// Opens a dialog where the user can select wether he wants to load a logfile.
        /// For this, a form is opened.
        /// </summary>
        private void showLoadLastLogFile()
        {
            using (USB_Charger.LoadLastLogfile dialog = new USB_Charger.LoadLastLogfile(this.mainForm))
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Cancel tells the caller that no port was chosen, even though the log file is
                    // then loaded.
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    // load last log file
                    this.mainForm.loadLastLogFile();
                }
                else
                {
                    this.Close();
                }
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Reset returns every setting to its default before StandardPort is written, so no
            // other saved setting survives this.
            Settings.Default.Reset();

            // Requires a scan that found at least one port. With nothing selected, SelectedIndex
            // is -1 and ElementAt throws.
            Settings.Default["StandardPort"] = this.comPorts.ElementAt(this.portComboBox.SelectedIndex);
            Settings.Default.Save();

            // The port is opened on the rebuilt communicator. Data is reset before receiving
            // starts.
            this.mainForm.reinitCommunicator();
            this.mainForm.myCommunicator.openPort(this.comPorts.ElementAt(this.portComboBox.SelectedIndex));

            this.mainForm.resetData();

            this.DialogResult = DialogResult.OK;
            this.Close();

            this.mainForm.myCommunicator.startReceiving();
            this.mainForm.refreshUIActive = true;
        }

        private void COMPortSelection_Shown(object sender, EventArgs e)
        {
            // Queued, so that Show returns before the scan: Mono raises Shown inside Show.
            this.BeginInvoke(new MethodInvoker(this.refreshCombobox));
        }
    }
}
