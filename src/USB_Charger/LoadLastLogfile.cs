/*
 * Fixed-size dialog centred on the screen. Yes is the accept button and No the cancel button, so
 * Enter answers Yes, and Escape or closing the window answers No. The window passed in is kept in
 * mainForm.
 */
using System.Windows.Forms;
using UART_charger;

namespace USB_Charger
{
    /// <summary>
    /// Asks whether a log file is to be loaded instead of a charger. Yes gives DialogResult.OK, No
    /// gives DialogResult.Cancel.
    /// </summary>
    public class LoadLastLogfile : Form
    {
        private MainForm mainForm;

        public LoadLastLogfile(MainForm mainForm)
        {
            this.mainForm = mainForm;

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.questionLabel = new System.Windows.Forms.Label();
            this.yesButton = new System.Windows.Forms.Button();
            this.noButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // questionLabel
            // 
            this.questionLabel.Location = new System.Drawing.Point(12, 18);
            this.questionLabel.Name = "questionLabel";
            this.questionLabel.Size = new System.Drawing.Size(380, 40);
            this.questionLabel.TabIndex = 0;
            this.questionLabel.Text = "No charger is connected. Do you want to load a log file instead?";
            // 
            // yesButton
            // 
            this.yesButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.yesButton.Location = new System.Drawing.Point(15, 70);
            this.yesButton.Name = "yesButton";
            this.yesButton.Size = new System.Drawing.Size(75, 23);
            this.yesButton.TabIndex = 1;
            this.yesButton.Text = "Yes";
            this.yesButton.UseVisualStyleBackColor = true;
            // 
            // noButton
            // 
            this.noButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.noButton.Location = new System.Drawing.Point(96, 70);
            this.noButton.Name = "noButton";
            this.noButton.Size = new System.Drawing.Size(75, 23);
            this.noButton.TabIndex = 2;
            this.noButton.Text = "No";
            this.noButton.UseVisualStyleBackColor = true;
            // 
            // LoadLastLogfile
            // 
            this.AcceptButton = this.yesButton;
            this.CancelButton = this.noButton;
            this.ClientSize = new System.Drawing.Size(404, 108);
            this.Controls.Add(this.noButton);
            this.Controls.Add(this.yesButton);
            this.Controls.Add(this.questionLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LoadLastLogfile";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Load Logfile";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label questionLabel;
        private System.Windows.Forms.Button yesButton;
        private System.Windows.Forms.Button noButton;
    }
}
