/*
 * Handles the form's startup connection, waiting for a port to be chosen, turning each serial
 * frame into the four Battery objects, sliding the chart x-axes, and writing the per-battery
 * labels. Startup either opens the port saved in settings or shows the selection dialog, and both
 * paths then run the same sequence: reset data, start receiving, start the graph refresh timer.
 * parseCOMInput fills Battery1 to Battery4 and updates their program and status histories.
 * refreshHeaderData reads those same objects and histories to choose each label's text. The
 * Battery objects, refreshUIActive and graphRefreshTimer are the state shared between these steps.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Geared;
using System.Timers;
using USB_Charger.Properties;


namespace UART_charger
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Runs once on first show. If the saved port does not open, neither reception nor the
        /// selection dialog is started by this method.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e) // Check to see if we have a COM Port, otherwise show one.
        {
            try
            {
                // An empty saved port means no port has been chosen yet. A missing setting makes
                // ToString throw, which lands in the catch below and ends at the selection dialog.
                if (Settings.Default["StandardPort"].ToString() != "")
                {
                    if (myCommunicator.openPort(Settings.Default["StandardPort"].ToString()))
                    {
                        // resetData runs before startReceiving, so the first frames land on
                        // freshly reset state. showCOMSelection repeats this same sequence after
                        // its dialog closes.
                        resetData();
                        refreshUIActive = true;
                        myCommunicator.startReceiving();
                        graphRefreshTimer.Start();
                    }
                }
                else
                {
                    // The dialog path hides this form and starts reception on its own once a port
                    // is picked.
                    showCOMSelection();
                }
            }
            catch (Exception ee)
            {
                try
                {
                    // When the settings failure wraps a ConfigurationException, its Filename names
                    // the config file, which is deleted before exiting. For any other inner
                    // exception, the as-cast yields null and reading Filename throws
                    // NullReferenceException, which is swallowed here.
                    string path = (ee.InnerException as System.Configuration.ConfigurationException).Filename;
                    File.Delete(path);
                    Application.Exit();
                }
                catch(Exception eee) { }
                // Reached after either outcome of the inner try. Application.Exit does not stop
                // this method from continuing, so the dialog is still requested.
                showCOMSelection();
            }
        }
        /// <summary>
        /// Returns a task completed by a one-shot timer instead of sleeping. The timer fires on a
        /// thread-pool thread, but code awaiting it from the UI thread resumes on the captured UI
        /// context, so it can still touch controls.
        /// </summary>
        public static Task Delay(double milliseconds)  // Used to NOT-BLOCK the main thread while we wait.
        {
            var tcs = new TaskCompletionSource<bool>();
            var timer = new System.Timers.Timer();
            // The handler is attached before Start, so the single tick cannot be missed. Each call
            // creates its own timer and disposes it when it fires.
            timer.Elapsed += (obj, args) => { tcs.TrySetResult(true); timer.Dispose(); };
            timer.Interval = milliseconds;
            // With AutoReset false the timer fires only once. For example, Delay(200) completes
            // about 200 ms after Start.
            timer.AutoReset = false;
            timer.Start();
            return tcs.Task;
        }
        /// <summary>
        /// Declared async void, so MainForm_Shown returns immediately and cannot observe exceptions
        /// thrown here.
        /// </summary>
        private async void showCOMSelection()
        {
            // The communicator gets a reference to this form before the dialog is built around it.
            myCommunicator.mainForm = this;
            COMPortSelection showCOM = new COMPortSelection(myCommunicator);
            // Show is non-modal and returns at once, which is why the code below polls the
            // dialog's visibility instead of blocking on it.
            showCOM.Show();
            // If the communicator already reports a connection, the dialog stays open, this form
            // stays visible, and reception is not restarted here.
            if(!myCommunicator.comAlreadyConnected)
            { // Opens UART Settings menu when not clicking X button.
                this.Visible = false;

                // Polls every 200 ms. Awaiting Delay keeps the message loop running, so the dialog
                // stays responsive. The loop ends as soon as the dialog is hidden or closed.
                while (showCOM.Visible == true)
                {
                    await Delay(200);
                }
                if (showCOM.Visible == false)
                {
                    // Same startup sequence as MainForm_Shown, after which this form is shown
                    // again.
                    resetData();
                    myCommunicator.startReceiving();
                    refreshUIActive = true;
                    graphRefreshTimer.Start();
                    this.Visible = true;
                }
            }
        }
        /// <summary>
        /// Fits each chart's x-axis to the span of its voltage series in DateTime ticks. For
        /// example, a first sample at T and a last sample at T+5 s give a window of 50,000,000
        /// ticks. The now parameter is not read.
        /// </summary>
        private void setXAxisLimits(DateTime now) // Used to slide our chart forward dynamically.
        {
            // First throws on an empty series. Because one try covers all four lines, an empty B1
            // series also skips the minimums for B2 to B4.
            try
            {
                B1Chart.AxisX[0].MinValue = B1VoltageValues.First().DateTime.Ticks;
                B2Chart.AxisX[0].MinValue = B2VoltageValues.First().DateTime.Ticks;
                B3Chart.AxisX[0].MinValue = B3VoltageValues.First().DateTime.Ticks;
                B4Chart.AxisX[0].MinValue = B4VoltageValues.First().DateTime.Ticks;
            }
            catch { }

            // Last is outside the try, so an empty series throws InvalidOperationException to the
            // caller. Call this only once every series holds at least one sample.
            B1Chart.AxisX[0].MaxValue = B1VoltageValues.Last().DateTime.Ticks;
            B2Chart.AxisX[0].MaxValue = B2VoltageValues.Last().DateTime.Ticks;
            B3Chart.AxisX[0].MaxValue = B3VoltageValues.Last().DateTime.Ticks;
            B4Chart.AxisX[0].MaxValue = B4VoltageValues.Last().DateTime.Ticks;

        }
        // Relay the bytes we receive from UART into a String[] which can be read from.;
        private string[] parseCOMInput(string comInput)
        {
            int index1 = comInput.IndexOf("B1");
            int index2 = comInput.IndexOf("\n\r");

            if (index1 < 0)
                index1 = 0;

            if (index2 - index1 > comInput.Length - 1)
                index2 = comInput.Length - 1;

            // A frame is 44 fields, each ended by ';', with 11 fields per battery. The method
            // returns the fields, or null when the count is wrong.
            char delimiter = ';';
            string[] data = comInput.Split(delimiter);
            // Drops the piece after the final ';', such as a line ending. For example, "x;y;\n\r"
            // splits into x, y and the line ending, and only x and y remain. Input with no ';'
            // ends up empty and fails the count check.
            data = data.Take(data.Count() - 1).ToArray();

            // 44 is 4 batteries times 11 fields. Any other count returns null before any Battery
            // is touched, so a partial frame leaves the previous values in place.
            if (data.Length != 44)
            {
                return null;
            }
            else
            {
                Trace.WriteLine("Correct values received: " + comInput);

                for (int i = 0; i < data.Length; i++)

                {
                    // Empty fields become "0" so Int32.Parse does not fail on them. This also
                    // applies to the text fields, so an empty program becomes "0".
                    if (data[i].Equals(""))
                    {
                        data[i] = "0";
                    }
                }
                // One timestamp is shared by all four batteries, so start times set from the same
                // frame match exactly.
                DateTime now = DateTime.Now;
                // Battery1 uses offsets 0 to 10. A parse error is swallowed: fields after the
                // failing one keep their old values, and the history updates below still run.
                try //Accepting the values into the battery arcitecture. 
                {
                    Battery1.Name = data[0];
                    Battery1.Program = data[1];
                    Battery1.Status = data[2];
                    Battery1.Voltage = Int32.Parse(data[3]);
                    Battery1.Current = Int32.Parse(data[4]);
                    Battery1.Capacity = Int32.Parse(data[5]);
                    Battery1.Energy = Int32.Parse(data[6]);
                    Battery1.LastChargeCapacity = Int32.Parse(data[7]);
                    Battery1.LastDischargeCapacity = Int32.Parse(data[8]);
                    Battery1.LastEnergyContent = Int32.Parse(data[9]);
                    Battery1.StatusRunTime = Int32.Parse(data[10]);
                }
                catch (Exception e) { }
                // The program is queued first and hasChanged is checked afterwards. When it
                // reports a change, ProgramStart becomes this frame's time.
                Battery1.lastTwoPrograms.Enqueue(Battery1.Program);
                if (Battery1.lastTwoPrograms.hasChanged())
                {
                    Battery1.ProgramStart = now;
                }
                // Before the new status is queued, the newest history entry is compared with the
                // battery's status field, and a mismatch sets StatusStart. Queuing comes after the
                // check, so the next frame compares against this one.
                if (Battery1.lastThreeStatus.getLast() != Battery1.status)
                {
                    Battery1.StatusStart = now;
                }
                Battery1.lastThreeStatus.Enqueue(Battery1.Status);
                // Battery2 uses offsets 11 to 21 and has no try. Input such as "37a0" makes
                // Int32.Parse throw FormatException out of this method, and Battery3 and Battery4
                // are left unchanged for that frame.
                Battery2.Name = data[11];
                Battery2.Program = data[12];
                Battery2.Status = data[13];
                Battery2.Voltage = Int32.Parse(data[14]);
                Battery2.Current = Int32.Parse(data[15]);
                Battery2.Capacity = Int32.Parse(data[16]);
                Battery2.Energy = Int32.Parse(data[17]);
                Battery2.LastChargeCapacity = Int32.Parse(data[18]);
                Battery2.LastDischargeCapacity = Int32.Parse(data[19]);
                Battery2.LastEnergyContent = Int32.Parse(data[20]);
                Battery2.StatusRunTime = Int32.Parse(data[21]);
                Battery2.lastTwoPrograms.Enqueue(Battery2.Program);
                if (Battery2.lastTwoPrograms.hasChanged())
                {
                    Console.WriteLine("B2: The start is now");
                    Battery2.ProgramStart = now;
                }
                if (Battery2.lastThreeStatus.getLast() != Battery2.status)
                {
                    Console.WriteLine("B2: switched status");
                    Battery2.StatusStart = now;
                }
                Battery2.lastThreeStatus.Enqueue(Battery2.Status);
                // Battery3 uses offsets 22 to 32. For example, its voltage is data[25], which is
                // 22 + 3.
                Battery3.Name = data[22];
                Battery3.Program = data[23];
                Battery3.Status = data[24];
                Battery3.Voltage = Int32.Parse(data[25]);
                Battery3.Current = Int32.Parse(data[26]);
                Battery3.Capacity = Int32.Parse(data[27]);
                Battery3.Energy = Int32.Parse(data[28]);
                Battery3.LastChargeCapacity = Int32.Parse(data[29]);
                Battery3.LastDischargeCapacity = Int32.Parse(data[30]);
                Battery3.LastEnergyContent = Int32.Parse(data[31]);
                Battery3.StatusRunTime = Int32.Parse(data[32]);
                Battery3.lastTwoPrograms.Enqueue(Battery3.Program);
                if (Battery3.lastTwoPrograms.hasChanged())
                {
                    Console.WriteLine("B3: The start is now");
                    Battery3.ProgramStart = now;
                }
                if (Battery3.lastThreeStatus.getLast() != Battery3.status)
                {
                    Console.WriteLine("B3: switched status");
                    Battery3.StatusStart = now;
                }
                Battery3.lastThreeStatus.Enqueue(Battery3.Status);
                // Battery4 uses offsets 33 to 43, so data[43] is the 44th and last field.
                Battery4.Name = data[33];
                Battery4.Program = data[34];
                Battery4.Status = data[35];
                Battery4.Voltage = Int32.Parse(data[36]);
                Battery4.Current = Int32.Parse(data[37]);
                Battery4.Capacity = Int32.Parse(data[38]);
                Battery4.Energy = Int32.Parse(data[39]);
                Battery4.LastChargeCapacity = Int32.Parse(data[40]);
                Battery4.LastDischargeCapacity = Int32.Parse(data[41]);
                Battery4.LastEnergyContent = Int32.Parse(data[42]);
                Battery4.StatusRunTime = Int32.Parse(data[43]);
                Battery4.lastTwoPrograms.Enqueue(Battery4.Program);
                if (Battery4.lastTwoPrograms.hasChanged())
                {
                    Console.WriteLine("B4: The start is now");
                    Battery4.ProgramStart = now;
                }
                if (Battery4.lastThreeStatus.getLast() != Battery4.status)
                {
                    Console.WriteLine("B4: switched status");
                    Battery4.StatusStart = now;
                }
                Battery4.lastThreeStatus.Enqueue(Battery4.Status);
                // Returns the array with empty fields already replaced by "0".
                return data;
            }
        }
        /// <summary>
        /// Writes default label text for each battery from the objects parseCOMInput fills, then
        /// applies the special cases below in order. A later matching condition overwrites text set
        /// by an earlier one, so the order of the ifs decides what is shown.
        /// </summary>
        private void refreshHeaderData() //Update our body. 
        {
            // Standard values //

            this.programLabel1.Text = Battery1.getProgramProperName();
            this.statusLabel1.Text = Battery1.getStatusProperName();
            // Voltage arrives in millivolts: 3700 becomes 3.7 and is shown as "3.7V". The decimal
            // separator follows the current culture.
            this.voltageLabel1.Text = (Convert.ToDouble(Battery1.Voltage) / 1000) + "V";
            this.currentLabel1.Text = Battery1.Current + "mA";
            // The backslash makes the colon a literal separator between hours and minutes.
            this.timeLabel1.Text = Battery1.getProgramTime().ToString(@"hh\:mm");
            this.energyLabel1.Text = Battery1.Energy + "mWh";
            this.chargeLabel1.Text = Battery1.getChargeCapIfTrue() + "mAh";
            this.dischargeLabel1.Text = Battery1.getDischargeCapIfTrue() + "mAh";

            this.programLabel2.Text = Battery2.getProgramProperName();
            this.statusLabel2.Text = Battery2.getStatusProperName();
            this.voltageLabel2.Text = (Convert.ToDouble(Battery2.Voltage) / 1000) + "V";
            this.currentLabel2.Text = Battery2.Current + "mA";
            this.timeLabel2.Text = Battery2.getProgramTime().ToString(@"hh\:mm");
            this.energyLabel2.Text = Battery2.Energy + "mWh";
            this.chargeLabel2.Text = Battery2.getChargeCapIfTrue() + "mAh";
            this.dischargeLabel2.Text = Battery2.getDischargeCapIfTrue() + "mAh";

            this.programLabel3.Text = Battery3.getProgramProperName();
            this.statusLabel3.Text = Battery3.getStatusProperName();
            this.voltageLabel3.Text = (Convert.ToDouble(Battery3.Voltage) / 1000) + "V";
            this.currentLabel3.Text = Battery3.Current + "mA";
            this.timeLabel3.Text = Battery3.getProgramTime().ToString(@"hh\:mm");
            this.energyLabel3.Text = Battery3.Energy + "mWh";
            this.chargeLabel3.Text = Battery3.getChargeCapIfTrue() + "mAh";
            this.dischargeLabel3.Text = Battery3.getDischargeCapIfTrue() + "mAh";

            this.programLabel4.Text = Battery4.getProgramProperName();
            this.statusLabel4.Text = Battery4.getStatusProperName();
            this.voltageLabel4.Text = (Convert.ToDouble(Battery4.Voltage) / 1000) + "V";
            this.currentLabel4.Text = Battery4.Current + "mA";
            this.timeLabel4.Text = Battery4.getProgramTime().ToString(@"hh\:mm");
            this.energyLabel4.Text = Battery4.Energy + "mWh";
            this.chargeLabel4.Text = Battery4.getChargeCapIfTrue() + "mAh";
            this.dischargeLabel4.Text = Battery4.getDischargeCapIfTrue() + "mAh";

            //Special cases for capacity's //

            if (Battery1.getStatusProperName() == "Full" ||
                (Battery1.getProgramProperName() == "Refresh" && Battery1.getStatusProperName() == "Discharge") ||
                (Battery1.getProgramProperName() == "Refresh" && Battery1.getStatusProperName() == "Pause") ||
                (Battery1.getProgramProperName() == "Test" && Battery1.getStatusProperName() == "Discharge") ||
                (Battery1.getProgramProperName() == "Test" && Battery1.getStatusProperName() == "Pause"))
            {
                this.programLabel1.Text = Battery1.getProgramProperName();
                this.statusLabel1.Text = Battery1.getStatusProperName();
                // In these states the charge label shows the stored lastChargeCapacity instead of
                // getChargeCapIfTrue.
                this.chargeLabel1.Text = Battery1.lastChargeCapacity + "mAh";
            }
            // && binds tighter than ||, so the first term reads as element 1 being "P" and the
            // latest program being "D". Every term needs the latest program entry to be "D".
            if (Battery1.lastThreeStatus.getElementAt(1) == "P" && Battery1.lastTwoPrograms.getLast() == "D" ||
                (Battery1.lastTwoPrograms.getLast() == "D" && Battery1.lastThreeStatus.getLast() == "C") ||
                (Battery1.lastTwoPrograms.getLast() == "D" && Battery1.lastThreeStatus.getElementAt(1) == "C")||
                (Battery1.lastTwoPrograms.getLast() == "D" && Battery1.lastThreeStatus.getLast() == "T") ||
                (Battery1.lastTwoPrograms.getLast() == "D" && Battery1.lastThreeStatus.getLast() == "F"))
            {

                this.dischargeLabel1.Text = Battery1.lastDischargeCapacity + "mAh";
            }
            if //Keep discharge capacity updated and showing during discharge refresh.
                 (Battery1.getProgramProperName() != "Charge" && Battery1.getStatusProperName() == "Full")
            {
                this.dischargeLabel1.Text = Battery1.lastDischargeCapacity + "mAh";
            }
            // For any program other than "Charge", these statuses keep showing the stored
            // discharge capacity.
            if
                ((Battery1.getStatusProperName() == "Charge" ||
                Battery1.getStatusProperName() == "Pause" ||
                Battery1.getStatusProperName() == "Top-Off") &&
                Battery1.getProgramProperName() != "Charge")
                {
                    this.dischargeLabel1.Text = Battery1.lastDischargeCapacity + "mAh";
                }
            // This is the last discharge rule, so it wins over the earlier ones. A pause whose
            // second-to-last status entry is "D" shows getCurrentDischarge.
            if
                (Battery1.getStatusProperName() == "Pause" && Battery1.lastThreeStatus.getSecondToLast() == "D")
            {
                this.dischargeLabel1.Text = Battery1.getCurrentDischarge() + "mAh";
            }

            //Update Energy In.

            if (Battery1.getStatusProperName() == "Charge" ||
                Battery1.getStatusProperName() == "Full" ||
                Battery1.getStatusProperName() == "Top-Off" ||
                (Battery1.getStatusProperName() == "Pause" && Battery1.lastThreeStatus.getSecondToLast() == "C"))
            {
                // In these states the energy label switches from Energy to lastEnergyContent. A
                // pause counts only when its second-to-last status entry is "C".
                this.energyLabel1.Text = Battery1.lastEnergyContent + "mWh";
            }

            // Battery2 repeats Battery1's rules on its own labels. Changing a rule means editing
            // all four copies in the same order.
            if (Battery2.getStatusProperName() == "Full" ||
                (Battery2.getProgramProperName() == "Refresh" && Battery2.getStatusProperName() == "Discharge") ||
                (Battery2.getProgramProperName() == "Refresh" && Battery2.getStatusProperName() == "Pause") ||
                (Battery2.getProgramProperName() == "Test" && Battery2.getStatusProperName() == "Discharge") ||
                (Battery2.getProgramProperName() == "Test" && Battery2.getStatusProperName() == "Pause"))
            {
                this.programLabel2.Text = Battery2.getProgramProperName();
                this.statusLabel2.Text = Battery2.getStatusProperName();
                this.chargeLabel2.Text = Battery2.lastChargeCapacity + "mAh";
            }
            if (Battery2.lastThreeStatus.getElementAt(1) == "P" && Battery2.lastTwoPrograms.getLast() == "D" ||
                (Battery2.lastTwoPrograms.getLast() == "D" && Battery2.lastThreeStatus.getLast() == "C") ||
                (Battery2.lastTwoPrograms.getLast() == "D" && Battery2.lastThreeStatus.getElementAt(1) == "C") ||
                (Battery2.lastTwoPrograms.getLast() == "D" && Battery2.lastThreeStatus.getLast() == "T") ||
                (Battery2.lastTwoPrograms.getLast() == "D" && Battery2.lastThreeStatus.getLast() == "F"))
            {

                this.dischargeLabel2.Text = Battery2.lastDischargeCapacity + "mAh";
            }
            if //Keep discharge capacity updated and showing during discharge refresh.
                 (Battery2.getProgramProperName() != "Charge" && Battery2.getStatusProperName() == "Full")
            {
                this.dischargeLabel2.Text = Battery2.lastDischargeCapacity + "mAh";
            }
            if
                ((Battery2.getStatusProperName() == "Charge" ||
                Battery2.getStatusProperName() == "Pause" ||
                Battery2.getStatusProperName() == "Top-Off") &&
                Battery2.getProgramProperName() != "Charge")
            {
                this.dischargeLabel2.Text = Battery2.lastDischargeCapacity + "mAh";
            }
            if
                (Battery2.getStatusProperName() == "Pause" && Battery2.lastThreeStatus.getSecondToLast() == "D")
            {
                // As for Battery1, this final discharge rule overrides the earlier ones.
                this.dischargeLabel2.Text = Battery2.getCurrentDischarge() + "mAh";
            }

            //Update Energy In.

            if (Battery2.getStatusProperName() == "Charge" ||
                Battery2.getStatusProperName() == "Full" ||
                Battery2.getStatusProperName() == "Top-Off" ||
                (Battery2.getStatusProperName() == "Pause" && Battery2.lastThreeStatus.getSecondToLast() == "C"))
            {
                this.energyLabel2.Text = Battery2.lastEnergyContent + "mWh";
            }

            // Battery3 follows the same rule order as Battery1 and Battery2.
            if (Battery3.getStatusProperName() == "Full" ||
                (Battery3.getProgramProperName() == "Refresh" && Battery3.getStatusProperName() == "Discharge") ||
                (Battery3.getProgramProperName() == "Refresh" && Battery3.getStatusProperName() == "Pause") ||
                (Battery3.getProgramProperName() == "Test" && Battery3.getStatusProperName() == "Discharge") ||
                (Battery3.getProgramProperName() == "Test" && Battery3.getStatusProperName() == "Pause"))
            {
                this.programLabel3.Text = Battery3.getProgramProperName();
                this.statusLabel3.Text = Battery3.getStatusProperName();
                this.chargeLabel3.Text = Battery3.lastChargeCapacity + "mAh";
            }
            if (Battery3.lastThreeStatus.getElementAt(1) == "P" && Battery3.lastTwoPrograms.getLast() == "D" ||
                (Battery3.lastTwoPrograms.getLast() == "D" && Battery3.lastThreeStatus.getLast() == "C") ||
                (Battery3.lastTwoPrograms.getLast() == "D" && Battery3.lastThreeStatus.getElementAt(1) == "C") ||
                (Battery3.lastTwoPrograms.getLast() == "D" && Battery3.lastThreeStatus.getLast() == "T") ||
                (Battery3.lastTwoPrograms.getLast() == "D" && Battery3.lastThreeStatus.getLast() == "F"))
            {

                this.dischargeLabel3.Text = Battery3.lastDischargeCapacity + "mAh";
            }
            if //Keep discharge capacity updated and showing during discharge refresh.
                 (Battery3.getProgramProperName() != "Charge" && Battery3.getStatusProperName() == "Full")
            {
                this.dischargeLabel3.Text = Battery3.lastDischargeCapacity + "mAh";
            }
            if
                ((Battery3.getStatusProperName() == "Charge" ||
                Battery3.getStatusProperName() == "Pause" ||
                Battery3.getStatusProperName() == "Top-Off") &&
                Battery3.getProgramProperName() != "Charge")
            {
                this.dischargeLabel3.Text = Battery3.lastDischargeCapacity + "mAh";
            }
            if
                (Battery3.getStatusProperName() == "Pause" && Battery3.lastThreeStatus.getSecondToLast() == "D")
            {
                // This final discharge rule takes precedence over the earlier ones for Battery3.
                this.dischargeLabel3.Text = Battery3.getCurrentDischarge() + "mAh";
            }

            //Update Energy In.

            if (Battery3.getStatusProperName() == "Charge" ||
                Battery3.getStatusProperName() == "Full" ||
                Battery3.getStatusProperName() == "Top-Off" ||
                (Battery3.getStatusProperName() == "Pause" && Battery3.lastThreeStatus.getSecondToLast() == "C"))
            {
                this.energyLabel3.Text = Battery3.lastEnergyContent + "mWh";
            }

            // Battery4 follows the same rule order, so its override precedence matches the other
            // three batteries.
            if (Battery4.getStatusProperName() == "Full" ||
                (Battery4.getProgramProperName() == "Refresh" && Battery4.getStatusProperName() == "Discharge") ||
                (Battery4.getProgramProperName() == "Refresh" && Battery4.getStatusProperName() == "Pause") ||
                (Battery4.getProgramProperName() == "Test" && Battery4.getStatusProperName() == "Discharge") ||
                (Battery4.getProgramProperName() == "Test" && Battery4.getStatusProperName() == "Pause"))
            {
                this.programLabel4.Text = Battery4.getProgramProperName();
                this.statusLabel4.Text = Battery4.getStatusProperName();
                this.chargeLabel4.Text = Battery4.lastChargeCapacity + "mAh";
            }

            if (Battery4.lastThreeStatus.getElementAt(1) == "P" && Battery4.lastTwoPrograms.getLast() == "D" ||
                (Battery4.lastTwoPrograms.getLast() == "D" && Battery4.lastThreeStatus.getLast() == "C") ||
                (Battery4.lastTwoPrograms.getLast() == "D" && Battery4.lastThreeStatus.getElementAt(1) == "C") ||
                (Battery4.lastTwoPrograms.getLast() == "D" && Battery4.lastThreeStatus.getLast() == "T") ||
                (Battery4.lastTwoPrograms.getLast() == "D" && Battery4.lastThreeStatus.getLast() == "F"))
            {

                this.dischargeLabel4.Text = Battery4.lastDischargeCapacity + "mAh";
            }
            if //Keep discharge capacity updated and showing under Fulls.
                 (Battery4.getProgramProperName() != "Charge" && Battery4.getStatusProperName() == "Full")
            {
                this.dischargeLabel4.Text = Battery4.lastDischargeCapacity + "mAh";
            }
                // Like the other batteries, this rule applies only when the program is not
                // "Charge".
                if
                ((Battery4.getStatusProperName() == "Charge" ||
                Battery4.getStatusProperName() == "Pause" ||
                Battery4.getStatusProperName() == "Top-Off") &&
                Battery4.getProgramProperName() != "Charge")
            {
                this.dischargeLabel4.Text = Battery4.lastDischargeCapacity + "mAh";
            }
            // This last discharge override beats the earlier Battery4 assignments whenever it
            // matches.
            if(Battery4.getStatusProperName() == "Pause" && Battery4.lastThreeStatus.getSecondToLast() == "D")
            {
                this.dischargeLabel4.Text = Battery4.getCurrentDischarge() + "mAh";
            }

            //Update Energy In.

            if (Battery4.getStatusProperName() == "Charge" ||
                Battery4.getStatusProperName() == "Full" ||
                Battery4.getStatusProperName() == "Top-Off" ||
                (Battery4.getStatusProperName() == "Pause" && Battery4.lastThreeStatus.getSecondToLast() == "C"))
            {
                // The energy override runs last for Battery4, so nothing after it changes
                // energyLabel4 in this refresh.
                this.energyLabel4.Text = Battery4.lastEnergyContent + "mWh";
            }
        }
    }
}
