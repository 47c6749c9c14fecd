/*
 * Handles the main window's toolbar: it switches between graphs and value tables, prints a screen
 * capture of the form, starts and stops CSV logging, toggles a light or grey background, reselects
 * the COM port, quits and shows help. The handlers share form state: valuesShownInsteadOfGraphs
 * and the B1isLarge to B4isLarge flags for the layout, loggingOn with loggingWriter for the log
 * file, memoryImage for printing, backgroundIsStandard for the colours, and graphRefreshTimer,
 * whose interval logging changes. Printing needs a fixed order: CaptureScreen fills memoryImage
 * before the preview opens, and printDocument_PrintPage draws that image. Logging opens
 * loggingWriter on start, and writeLoggingCSV closes it on stop, on quit or when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LiveCharts;
using LiveCharts.Wpf;
using System.IO;
using UART_charger;
using System.Drawing.Printing;
using System.Runtime;
using CoolPrintPreview;

namespace UART_charger

{
    public partial class MainForm : Form
    {
        private void loadLogfileButton_Click(object sender, EventArgs e)
        {
            // The click goes straight to loadLastLogFile with no check of its own, so it runs
            // whether logging is on or off.
            loadLastLogFile();
        }
        /// <summary>
        /// Each click flips valuesShownInsteadOfGraphs, and the button text then names the view the
        /// next click will show.
        /// </summary>
        private void valueGraphSwitchButton_Click(object sender, EventArgs e)
        {
            if (valuesShownInsteadOfGraphs)
            {
                // Back to graphs: the totals and legend panels show, the value grid hides, and
                // every battery table drops back to a one-cell span, so no enlarged table keeps
                // covering the grid. Columns and rows are left as they are, because the values
                // branch sets them again each time it runs.
                valuesShownInsteadOfGraphs = false;
                valueGraphSwitchButton.Text = "View Values";
                tableLayoutPanelTotal.Show();
                tableLayoutPanelLegend.Show();
                tableLayoutPanelValues.Hide();
                tableLayoutPanelValues.SetColumnSpan(tableB1, 1);
                tableLayoutPanelValues.SetRowSpan(tableB1, 1);
                tableLayoutPanelValues.SetColumnSpan(tableB2, 1);
                tableLayoutPanelValues.SetRowSpan(tableB2, 1);
                tableLayoutPanelValues.SetColumnSpan(tableB3, 1);
                tableLayoutPanelValues.SetRowSpan(tableB3, 1);
                tableLayoutPanelValues.SetColumnSpan(tableB4, 1);
                tableLayoutPanelValues.SetRowSpan(tableB4, 1);


            }
            else
            {
                // Going to values hides the totals and legend panels. The flags below then decide
                // whether one battery table fills the grid or all four share it.
                valuesShownInsteadOfGraphs = true;
                valueGraphSwitchButton.Text = "View Graphs";
                tableLayoutPanelTotal.Hide();
                tableLayoutPanelLegend.Hide();
                tableLayoutPanelValues.Show();
                // At most one battery is expected to be enlarged; the checks go in the order B1 to
                // B4 and the first one set wins. The enlarged table fills the 2x2 grid from cell
                // 0,0 and the other three are hidden. It goes first in the grid's order and to cell
                // 0,0 before it spans: Mono lays out the hidden tables too, in that order, and
                // refuses a span past the grid's edge.
                if (B1isLarge)
                {
                    tableLayoutPanelValues.Controls.SetChildIndex(tableB1, 0);
                    tableLayoutPanelValues.SetColumnSpan(tableB1, 2);
                    tableLayoutPanelValues.SetRowSpan(tableB1, 2);
                    tableLayoutPanelValues.SetColumn(tableB1, 0);
                    tableLayoutPanelValues.SetRow(tableB1, 0);
                    tableB1.Show();
                    tableB2.Hide();
                    tableB3.Hide();
                    tableB4.Hide();

                }
                else if (B2isLarge)
                {
                    tableLayoutPanelValues.Controls.SetChildIndex(tableB2, 0);
                    tableLayoutPanelValues.SetColumn(tableB2, 0);
                    tableLayoutPanelValues.SetRow(tableB2, 0);
                    tableLayoutPanelValues.SetColumnSpan(tableB2, 2);
                    tableLayoutPanelValues.SetRowSpan(tableB2, 2);
                    tableB2.Show();
                    tableB1.Hide();
                    tableB3.Hide();
                    tableB4.Hide();

                }
                else if (B3isLarge)
                {
                    tableLayoutPanelValues.Controls.SetChildIndex(tableB3, 0);
                    tableLayoutPanelValues.SetColumn(tableB3, 0);
                    tableLayoutPanelValues.SetRow(tableB3, 0);
                    tableLayoutPanelValues.SetColumnSpan(tableB3, 2);
                    tableLayoutPanelValues.SetRowSpan(tableB3, 2);
                    tableB3.Show();
                    tableB2.Hide();
                    tableB1.Hide();
                    tableB4.Hide();

                }
                else if (B4isLarge)
                {
                    tableLayoutPanelValues.Controls.SetChildIndex(tableB4, 0);
                    tableLayoutPanelValues.SetColumn(tableB4, 0);
                    tableLayoutPanelValues.SetRow(tableB4, 0);
                    tableLayoutPanelValues.SetColumnSpan(tableB4, 2);
                    tableLayoutPanelValues.SetRowSpan(tableB4, 2);
                    tableB4.Show();
                    tableB2.Hide();
                    tableB3.Hide();
                    tableB1.Hide();
                }
                else
                {
                    // With no battery enlarged, all four tables show as single cells: B1 at column
                    // 0 row 0, B2 at column 1 row 0, B3 at column 0 row 1 and B4 at column 1 row
                    // 1. Both span and cell are set, so a table enlarged earlier returns to its
                    // own quarter.
                    tableB1.Show();
                    tableB2.Show();
                    tableB3.Show();
                    tableB4.Show();
                    tableLayoutPanelValues.SetColumnSpan(tableB1, 1);
                    tableLayoutPanelValues.SetRowSpan(tableB1, 1);
                    tableLayoutPanelValues.SetColumn(tableB1, 0);
                    tableLayoutPanelValues.SetRow(tableB1, 0);
                    tableLayoutPanelValues.SetColumnSpan(tableB2, 1);
                    tableLayoutPanelValues.SetRowSpan(tableB2, 1);
                    tableLayoutPanelValues.SetColumn(tableB2, 1);
                    tableLayoutPanelValues.SetRow(tableB2, 0);
                    tableLayoutPanelValues.SetColumnSpan(tableB3, 1);
                    tableLayoutPanelValues.SetRowSpan(tableB3, 1);
                    tableLayoutPanelValues.SetColumn(tableB3, 0);
                    tableLayoutPanelValues.SetRow(tableB3, 1);
                    tableLayoutPanelValues.SetColumnSpan(tableB4, 1);
                    tableLayoutPanelValues.SetRowSpan(tableB4, 1);
                    tableLayoutPanelValues.SetColumn(tableB4, 1);
                    tableLayoutPanelValues.SetRow(tableB4, 1);
                }
               
            }
        }

        private void printButton_Click(object sender, EventArgs e)
        {

            // The capture is taken before the preview dialog opens, so the image holds the form
            // itself and not the dialog on top of it.
            this.CaptureScreen();
            CoolPrintPreviewDialog printDlg = new CoolPrintPreviewDialog();
            printDlg.Document= printDocument;
            // Landscape is set on the document's default page settings, so it also applies to
            // later prints of the same printDocument.
            printDlg.Document.DefaultPageSettings.Landscape = true;
            DialogResult result = printDlg.ShowDialog();
            // If the result is OK then print the document.
            if (result == DialogResult.OK)
            {

                // Printing happens only when the preview returns OK, and it draws the same
                // memoryImage captured above.
                printDocument.Print();

            }


        }

        private void CaptureScreen()
        {

            // The form's Graphics is handed to the Bitmap constructor, so the bitmap takes that
            // surface's resolution.
            Graphics myGraphics = this.CreateGraphics();
            Size s = this.Size;

            // The bitmap takes the full form size, but the copy below covers the size less
            // the margins, so the rest of the bitmap stays blank. The copy starts at the form
            // location shifted by the start offsets, which crops away the window frame. The image of
            // the previous print is no longer needed.
            memoryImage?.Dispose();
            memoryImage = new Bitmap(s.Width, s.Height, myGraphics);
            Graphics memoryGraphics = Graphics.FromImage(memoryImage);
            // For example, a 1000x700 form with margins of 16 and 40 gives a 1000x700 bitmap, and
            // a 984x660 block of screen is copied to its top-left corner.
            s.Width = s.Width - screenLocationMarginX;
            s.Height = s.Height - screenLocationMarginY;
            memoryGraphics.CopyFromScreen(this.Location.X +screenLocationStartX, this.Location.Y +screenLocationStartY,0, 0,s);
            // Both Graphics objects are freed here, but memoryImage stays alive because
            // printDocument_PrintPage draws it later.
            memoryGraphics.Dispose();
            myGraphics.Dispose();
        }

        private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {

            // The page bounds are reduced and shifted by the print-area settings, and the captured
            // image is scaled to fill the resulting rectangle. They are the page settings' bounds,
            // which turn with a landscape page on Mono too; there PageBounds keeps the paper's
            // portrait size.
            Rectangle rect = e.PageSettings.Bounds;
            // printAreaCutOffX is taken off the height and printAreaCutOffY off the width. For
            // example, bounds of 0,0,1100,850 with cut-offs 100 and 50 and starts 20 and 30 give a
            // rectangle at 20,30 that is 1050 wide and 750 high.
            rect.Height = rect.Height - printAreaCutOffX;
            rect.Width = rect.Width - printAreaCutOffY;
            rect.X = rect.X + printAreaStartX;
            rect.Y = rect.Y + printAreaStartY;


            // DrawImage stretches the capture to fill the rectangle on both axes, so the image's
            // aspect ratio is not kept when the rectangle's proportions differ from the form's.
            e.Graphics.DrawImage(memoryImage, rect);

        }


        private void loggingButton_Click(object sender, EventArgs e)
        {
            // When logging stops, the button turns back to its red start state, the refresh timer
            // returns to 10000 ms, and the log file is flushed and closed.
            if (loggingOn)
            {
                loggingButton.BackColor = ColorTranslator.FromHtml(loggingRed);
                loggingButton.Text = "Start Logging";
                loggingOn = false;
                loggingButton.ForeColor = Color.Black;
                // The timer is stopped and then started again, so the new 10-second interval
                // counts from now.
                graphRefreshTimer.Stop();
                graphRefreshTimer.Interval = 10000;
                graphRefreshTimer.Start();
                writeLoggingCSV();
            }
            else
            {
                // Starting is a chain of two dialogs: the interval dialog, which receives this
                // form, and then the save-file dialog. Cancelling either one returns with the
                // button, loggingOn and the tables unchanged.
                IntervalSelectionDialog g = new IntervalSelectionDialog(this);
                DialogResult result = g.ShowDialog();
                if (result != DialogResult.OK)
                {
                    return;
                }
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    loggingPath = saveFileDialog.FileName;
                    try
                    {
                        // A file that is locked or cannot be created ends the start with a message,
                        // without changing the button or loggingOn, so logging stays off. Only
                        // IOException is caught here; other exceptions from the constructor pass
                        // through.
                        loggingWriter = new StreamWriter(loggingPath);
                    }
                    catch (IOException x)
                    {
                        MessageBox.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // The header has Date and Clock, then nine semicolon-separated columns
                    // (Battery, Time, Program, Status, Voltage, Current, charge and discharge
                    // capacity, Energy) repeated for each of four batteries.
                    loggingWriter.WriteLine("Date;Clock;Battery;Time;Program;Status;Voltage (V);Current (mA);Charge - Cap(mAh);Discharge - Cap(mAh);" +
                    "Energy(mWh);Battery;Time;Program;Status;Voltage(V);Current(mA);Charge - Cap(mAh);Discharge - Cap(mAh);Energy(mWh);" +
                    "Battery;Time;Program;Status;Voltage(V);Current(mA);Charge - Cap(mAh);Discharge - Cap(mAh);Energy(mWh);" +
                    "Battery;Time;Program;Status;Voltage(V);Current(mA);Charge - Cap(mAh);Discharge - Cap(mAh);Energy(mWh)");

                }
                else
                {
                    return;
                }

                // The button changes to its green stop state only after the file is open and the
                // header is written.
                loggingButton.BackColor = ColorTranslator.FromHtml(loggingGreen);
                loggingButton.ForeColor = Color.White;
                loggingButton.Text = "Stop Logging";

                loggingOn = true;
                // All four value tables are emptied when logging starts, so they only hold rows
                // from this session.
                tableB1.Rows.Clear();
                tableB2.Rows.Clear();
                tableB3.Rows.Clear();
                tableB4.Rows.Clear();


                // loggingInterval is in seconds and the timer interval is in milliseconds. The
                // interval is only ever raised here. With the timer at 10000, a logging interval
                // of 30 sets it to 30000, while 5 leaves it at 10000.
                if (graphRefreshTimer.Interval < loggingInterval*1000)
                {
                    graphRefreshTimer.Stop();
                    graphRefreshTimer.Interval = loggingInterval*1000;
                    graphRefreshTimer.Start();
                }

            }


        }

        //Methode ausrufen um die bisher aufgezeichneten Daten einer Logdatei schreiben
        public void writeLoggingCSV()
        {
            // Every caller sets loggingOn to false before or along with this call: stopping
            // logging, quitting, and closing the form. The form-closing check then sees logging
            // off, so the writer is closed once per session.
            loggingWriter.Flush();
            loggingWriter.Close();
        }



        /// <summary>
        /// This handler and the three below have empty bodies, so raising them changes nothing.
        /// </summary>
        private void tableB1_Paint(object sender, PaintEventArgs e)
        {

        }


        private void B2Chart_ChildChanged(object sender, System.Windows.Forms.Integration.ChildChangedEventArgs e)
        {

        }

        private void tableB1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void tableLayoutPanelLegend_Paint(object sender, PaintEventArgs e)
        {

        }

        private void backgroundButtonClick(object sender, EventArgs e)
        {
            // When none of the four charts is visible, the click does nothing and
            // backgroundIsStandard keeps its value.
            if (!this.B1Chart.Visible && !this.B2Chart.Visible && !this.B3Chart.Visible && !this.B4Chart.Visible)
            {
              
            }
            else if (backgroundIsStandard)
            {
                // With backgroundIsStandard true, the charts, panels and form turn white with
                // black text. The toolbar button takes the grey colour, so it shows the look the
                // next click will give.
                B1Chart.BackColor = Color.White;
                B2Chart.BackColor = Color.White;
                B3Chart.BackColor = Color.White;
                B4Chart.BackColor = Color.White;
                panel1.BackColor = Color.White;
                panel2.BackColor = Color.White;
                panel3.BackColor = Color.White;
                panel4.BackColor = Color.White;
                tableLayoutPanelLegend.BackColor = Color.White;
                tableLayoutPanelValues.BackColor = Color.White;
                tableLayoutPanel2.BackColor = Color.White;
                tableLayoutPanel3.BackColor = Color.White;
                tableLayoutPanel4.BackColor = Color.White;
                this.BackColor = Color.White;
                backgroundButton.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                fontColor = Color.Black;
                // This condition is true when any of B1 to B4 is enlarged. Then the minimize icon
                // is shown, and otherwise the maximize icon; the 2 versions go with the white
                // look.
                if (!(!B1isLarge && !B2isLarge && !B3isLarge) || B4isLarge)
                {
                    pictureBox1.Image = global::USB_Charger.Properties.Resources.minimize2;
                    pictureBox2.Image = global::USB_Charger.Properties.Resources.minimize2;
                    pictureBox3.Image = global::USB_Charger.Properties.Resources.minimize2;
                    pictureBox4.Image = global::USB_Charger.Properties.Resources.minimize2;


                }
                else
                {
                    pictureBox1.Image = global::USB_Charger.Properties.Resources.maximize2;
                    pictureBox2.Image = global::USB_Charger.Properties.Resources.maximize2;
                    pictureBox3.Image = global::USB_Charger.Properties.Resources.maximize2;
                    pictureBox4.Image = global::USB_Charger.Properties.Resources.maximize2;

                }
                // Every control is cast to Label, and the InvalidCastException from any other
                // control is caught and ignored, so only labels get the new text colour.
                // tableLayoutPanel1's labels are recoloured here even though its background is not
                // set in either branch.
                foreach (var item in tableLayoutPanel1.Controls)
                {
                    try
                    {
                        ((Label)item).ForeColor = fontColor;
                    }
                    catch(Exception ex)
                    {

                    }
                }
                foreach (var item in tableLayoutPanel2.Controls)
                {
                    try
                    {
                        ((Label)item).ForeColor = fontColor;
                    }
                    catch (Exception ex)
                    {

                    }
                }
                foreach (var item in tableLayoutPanel3.Controls)
                {
                    try
                    {
                        ((Label)item).ForeColor = fontColor;
                    }
                    catch (Exception ex)
                    {

                    }
                }
                foreach (var item in tableLayoutPanel4.Controls)
                {
                    try
                    {
                        ((Label)item).ForeColor = fontColor;
                    }
                    catch (Exception ex)
                    {

                    }
                }
                backgroundIsStandard = false;

            }
            else
            {
                // The grey look uses backgroundGrey for the charts, panels and form, with white
                // text. The toolbar button turns white, and the 1 versions of the icons are used.
                B1Chart.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                B2Chart.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                B3Chart.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                B4Chart.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                panel1.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                panel2.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                panel3.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                panel4.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                tableLayoutPanelLegend.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                tableLayoutPanelValues.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                tableLayoutPanel2.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                tableLayoutPanel3.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                tableLayoutPanel4.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                this.BackColor = ColorTranslator.FromHtml(backgroundGrey);
                backgroundButton.BackColor = Color.White;
                fontColor = Color.White;
                if (!(!B1isLarge && !B2isLarge && !B3isLarge) || B4isLarge)
                {
                    pictureBox1.Image = global::USB_Charger.Properties.Resources.minimize1;
                    pictureBox2.Image = global::USB_Charger.Properties.Resources.minimize1;
                    pictureBox3.Image = global::USB_Charger.Properties.Resources.minimize1;
                    pictureBox4.Image = global::USB_Charger.Properties.Resources.minimize1;
                
                
                }
                else
                {
                    pictureBox1.Image = global::USB_Charger.Properties.Resources.maximize1;
                    pictureBox2.Image = global::USB_Charger.Properties.Resources.maximize1;
                    pictureBox3.Image = global::USB_Charger.Properties.Resources.maximize1;
                    pictureBox4.Image = global::USB_Charger.Properties.Resources.maximize1;
                    
                }
                foreach (var item in tableLayoutPanel1.Controls)
                {
                    try
                    {
                        ((Label)item).ForeColor = fontColor;
                    }
                    catch (Exception ex)
                    {

                    }
                }
                foreach (var item in tableLayoutPanel2.Controls)
                {
                    try
                    {
                        ((Label)item).ForeColor = fontColor;
                    }
                    catch (Exception ex)
                    {

                    }
                }
                foreach (var item in tableLayoutPanel3.Controls)
                {
                    try
                    {
                        ((Label)item).ForeColor = fontColor;
                    }
                    catch (Exception ex)
                    {

                    }
                }
                foreach (var item in tableLayoutPanel4.Controls)
                {
                    try
                    {
                        ((Label)item).ForeColor = fontColor;
                    }
                    catch (Exception ex)
                    {

                    }
                }
                backgroundIsStandard = true;
            }
           
            
        }

        private void comPortButton_Click(object sender, EventArgs e)
        {
            // The port cannot be changed while logging is on; the click only shows an error.
            if (loggingOn)
            {
                MessageBox.Show("Logging is still on!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Receiving stops and the port closes before the selection dialog opens, and the
                // refresh timer is stopped as well.
                this.myCommunicator.stopReceiving();
                this.myCommunicator.closeCurrentPort();
                graphRefreshTimer.Stop();
                using (COMPortSelection comSelect = new COMPortSelection(this))
                {
                    if (comSelect.ShowDialog() == DialogResult.OK)
                    {
                        // The timer restarts only on OK. After a cancel, the port stays closed and
                        // the timer stays stopped until a port is chosen. The using block disposes
                        // the dialog either way.
                        graphRefreshTimer.Start();
                        /*executed when clicked OK */
                    }
                }
            }
        }
       
        private void quitButton_Click(object sender, EventArgs e)
        {
            if (loggingOn)
            {
                // Answering No leaves logging running and the window open.
                DialogResult a = MessageBox.Show("Are you sure you want to quit?", "Logging still active!", MessageBoxButtons.YesNo);
                if (a == DialogResult.Yes)
                {
                    loggingButton.BackColor = ColorTranslator.FromHtml(loggingRed);
                    loggingButton.Text = "Start Logging";
                    loggingOn = false;
                    writeLoggingCSV();
                    // loggingOn is already false when Close runs, so MainForm_FormClosing does not
                    // ask again or close the writer a second time. It still closes the port.
                    this.Close();
                }
            }
            else
            {
                this.Close();
            }
        }

        private void helpButton_Click(object sender, EventArgs e)
        {
            // The help window is modal, so the main form waits until it is closed.
            USB_Charger.HelpDialog HelpDlg = new USB_Charger.HelpDialog();
            HelpDlg.Text = "Help";
            HelpDlg.ShowDialog();
        }
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The same question is asked when the window is closed any other way. Answering No
            // cancels the close and leaves logging and the port running.
            if (loggingOn)
            {
                DialogResult a = MessageBox.Show("Are you sure you want to quit?", "Logging is still active!", MessageBoxButtons.YesNo);
                if (a == DialogResult.Yes)
                {
                    // This is the same shutdown as the quit button's: reset the button, clear
                    // loggingOn, and flush and close the log file before the window goes.
                    loggingButton.BackColor = ColorTranslator.FromHtml(loggingRed);
                    loggingButton.Text = "Start Logging";
                    loggingOn = false;
                    writeLoggingCSV();
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }

            // The port is closed once the window closes, and any exception from closing it is
            // ignored.
            try
            {
                myCommunicator.closeCurrentPort();

            }
            catch (Exception)
            {
            }





        }
        /// <summary>
        /// The body is empty, so calling this method has no effect.
        /// </summary>
        private void saveAsLastLogFile()
        {
           
            
        }
       

        /// <summary>
        /// Returns one string per row with each cell value followed by a tab, so every string ends
        /// in a tab. A cell whose Value is null, such as one of the new-row placeholder, gives an
        /// empty value.
        /// </summary>
        public List<string> GetRowValues(DataGridView dgv)
        {
            // The list is sized to the row count, and that count includes the new-row placeholder
            // when the grid shows one.
            var list = new List<string>(dgv.Rows.Count);
            foreach (DataGridViewRow row in dgv.Rows)
            {
                var str = new StringBuilder();
                foreach (DataGridViewCell cell in row.Cells)
                    str.Append(cell.Value).Append("\t");
                // For example, a row whose cells hold 3.7, 500 and null gives "3.7\t500\t\t".
                list.Add(str.ToString());
            }
            return list;
        }

        
    }

   
   
    
}     
