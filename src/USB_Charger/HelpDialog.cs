/*
 * Fixed-size help dialog centred on its parent; OK is both the accept and the cancel button, so
 * Enter and Escape both close it with OK.
 */
using System.Windows.Forms;

namespace USB_Charger
{
    /// <summary>
    /// Explains the buttons of the toolbar.
    /// </summary>
    public class HelpDialog : Form
    {
        public HelpDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.helpLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // helpLabel
            // 
            this.helpLabel.Location = new System.Drawing.Point(12, 12);
            this.helpLabel.Name = "helpLabel";
            this.helpLabel.Size = new System.Drawing.Size(460, 200);
            this.helpLabel.TabIndex = 0;
            this.helpLabel.Text = "COM-Port: choose the port of the charger.\n" +
                "Start Logging / Stop Logging: write the values to a CSV file in the chosen interval.\n" +
                "Load Logfile / Close Logfile: show a log file instead of the charger, and go back.\n" +
                "View Values / View Graphs: switch between the value tables and the charts.\n" +
                "Print: print the window.\n" +
                "Background: switch between a white and a grey background.\n" +
                "Help: show this help.\n" +
                "Quit: close the program.\n\n" +
                "A click on a slot's icon or chart enlarges the slot; another click restores the grid.";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(397, 220);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // HelpDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(484, 255);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.helpLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "HelpDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label helpLabel;
        private System.Windows.Forms.Button okButton;
    }
}
