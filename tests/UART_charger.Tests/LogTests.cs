/*
 * Drives the main window's logging and log-file loading through its buttons and dialogs on the
 * shared UI thread of Ui.Run, and reads labels, tables, graph value lists and the refresh timer by
 * reflection. Dialogs are answered by handlers that Ui.Answer, Ui.Click, Ui.ChooseFile and
 * Ui.MessageBox queue, so each of these calls comes before the PerformClick that opens its dialog.
 * Two tests also run a Charger on /dev/ttyUSB7 sending Ui.SampleLine, which gives the window live
 * data to log and to return to.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace UART_charger.Tests
{
    public class LogTests
    {
        /// <summary>
        /// Date and Clock, then nine columns per slot (Battery, Time, Program, Status, Voltage,
        /// Current, Charge, Discharge, Energy) for four slots, 38 in all; slot n's voltage is at
        /// index 2 + 9(n-1) + 4, so 6 for B1 and 33 for B4.
        /// </summary>
        private const string Header = "Date;Clock;Battery;Time;Program;Status;Voltage (V);Current (mA);Charge - Cap(mAh);Discharge - Cap(mAh);Energy(mWh);Battery;Time;Program;Status;Voltage(V);Current(mA);Charge - Cap(mAh);Discharge - Cap(mAh);Energy(mWh);Battery;Time;Program;Status;Voltage(V);Current(mA);Charge - Cap(mAh);Discharge - Cap(mAh);Energy(mWh);Battery;Time;Program;Status;Voltage(V);Current(mA);Charge - Cap(mAh);Discharge - Cap(mAh);Energy(mWh)";

        /// <summary>
        /// Matches Header, with comma decimals and a trailing semicolon, so splitting it gives one
        /// empty field past the 38.
        /// </summary>
        private const string Row = "13-12-2026;10:00:00;B1;00:05:00;Charge;Charge;3,712;500;120;0;450;B2;00:07:00;Discharge;Discharge;3,650;-400;0;80;300;B3;00:09:00;Refresh;Pause;3,600;0;1400;0;700;B4;00:32:00;Test;Full;1,453;0;1980;1950;2850;";

        /// <summary>
        /// Writes the lines to a new GUID-named .csv in the temp folder and returns its path.
        /// </summary>
        private static string TempFile(params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            File.WriteAllLines(path, lines);
            return path;
        }

        private static ToolStripButton Button(MainForm form, string name)
        {
            return Ui.Get<ToolStripButton>(form, name);
        }

        /// <summary>
        /// Counts through the non-generic IList, so the element type of the graph value lists need
        /// not be named.
        /// </summary>
        private static int Count(MainForm form, string values)
        {
            return ((IList)Ui.Get<object>(form, values)).Count;
        }

        [Fact]
        public void ALogWrittenWhileTheChargerSendsLoadsBackAndCloseLogfileResumesThePort()
        {
            string log = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            using (new Charger("/dev/ttyUSB7", Ui.Line(Ui.SampleLine)))
            {
                Ui.Run(() =>
                {
                    MainForm form = Ui.Open("/dev/ttyUSB7");
                    Ui.WaitFor(() => Ui.Text(form, "statusLabel", 4) == "Full");
                    // Cancelling the interval dialog must leave logging off, as the next assert
                    // checks.
                    Ui.Click("Cancel", "Logging Interval");
                    Button(form, "loggingButton").PerformClick();
                    Assert.Equal("Start Logging", Button(form, "loggingButton").Text);

                    // The assignment inside the condition selects the third interval entry before
                    // OK is pressed; it always compares equal to 2, so it never stops the answer.
                    Ui.Answer(f => f.Text == "Logging Interval" && (Ui.Controls(f).OfType<ComboBox>().First().SelectedIndex = 2) == 2 && Ui.Press(f, "OK"));
                    Ui.ChooseFile(log);
                    Button(form, "loggingButton").PerformClick();

                    Assert.Equal("Stop Logging", Button(form, "loggingButton").Text);
                    Assert.Equal(ColorTranslator.FromHtml("#00ee76"), Button(form, "loggingButton").BackColor);
                    Timer refresh = Ui.Get<Timer>(form, "graphRefreshTimer");
                    // With that entry chosen, the refresh timer runs at 30000 ms while logging;
                    // stopping brings it back to 10000.
                    Assert.Equal(30000, refresh.Interval);
                    // Two manual ticks with the timer as sender, so the log read below holds the
                    // header and two rows.
                    Ui.Call(form, "refreshUI", refresh, EventArgs.Empty);
                    Ui.Call(form, "refreshUI", refresh, EventArgs.Empty);
                    Button(form, "loggingButton").PerformClick();

                    Assert.Equal("Start Logging", Button(form, "loggingButton").Text);
                    Assert.Equal(ColorTranslator.FromHtml("#ff4343"), Button(form, "loggingButton").BackColor);
                    Assert.Equal(10000, refresh.Interval);
                    string[] lines = File.ReadAllLines(log);
                    Assert.Equal(3, lines.Length);
                    Assert.Equal(Header, lines[0]);
                    // Fields 2, 4 and 5 are B1's Battery, Program and Status; the sample line's
                    // C;C is written out as Charge and Charge.
                    string[] last = lines[2].Split(';');
                    Assert.Equal(new[] { "B1", "Charge", "Charge" }, new[] { last[2], last[4], last[5] });

                    Ui.ChooseFile(log);
                    // Loading the file just written stops the refresh timer and closes the port,
                    // so only the file's data is shown.
                    Button(form, "loadLogfileButton").PerformClick();

                    Assert.Equal("Close Logfile", Button(form, "loadLogfileButton").Text);
                    Assert.False(refresh.Enabled);
                    Assert.False(Ui.Get<Communicator>(form, "myCommunicator").isCurrentPortOpen());
                    Assert.Equal(last[6] + "V", Ui.Text(form, "voltageLabel", 1));
                    Assert.Equal(last[7] + "mA", Ui.Text(form, "currentLabel", 1));
                    Assert.Equal("Full", Ui.Text(form, "statusLabel", 4));
                    Assert.Equal(2, Count(form, "B1VoltageValues"));
                    // The second graph value is the voltage of the file's last row, field 6.
                    Assert.Equal(double.Parse(last[6]), ((MainForm.MeasureModel)((IList)Ui.Get<object>(form, "B1VoltageValues"))[1]).Value.Value);
                    Assert.Equal(2, Ui.Get<DataGridView>(form, "tableB4").Rows.Count);
                    // Cell 4 of B4's second row holds field 33, slot 4's voltage.
                    Assert.Equal(last[33], Ui.Get<DataGridView>(form, "tableB4").Rows[1].Cells[4].Value);

                    // Closing the log file empties the tables, restarts the timer and reopens the
                    // port, after which live values fill the graph again.
                    Button(form, "loadLogfileButton").PerformClick();

                    Assert.Equal("Load Logfile", Button(form, "loadLogfileButton").Text);
                    Assert.Equal(0, Ui.Get<DataGridView>(form, "tableB4").Rows.Count);
                    Assert.True(refresh.Enabled);
                    Ui.WaitFor(() => Count(form, "B1VoltageValues") > 0);
                    Assert.True(Ui.Get<Communicator>(form, "myCommunicator").isCurrentPortOpen());
                });
            }
        }

        [Fact]
        public void AFileWithARowThatIsNoDateLineIsRefusedAndChangesNothing()
        {
            // The third line joins date and clock with a space and has too few fields; the valid
            // second line must not be loaded either.
            string bad = TempFile(Header, Row, "13-12-2026 10:00:10;B1;broken");
            Ui.Run(() =>
            {
                MainForm form = Ui.Open();
                // Queued before the click so the error box is answered and its text kept.
                var message = Ui.MessageBox("OK");
                Ui.ChooseFile(bad);
                Button(form, "loadLogfileButton").PerformClick();

                Assert.Equal(new[] { "File has invalid content!" }, message);
                Assert.Equal("Load Logfile", Button(form, "loadLogfileButton").Text);
                Assert.Equal("-", Ui.Text(form, "voltageLabel", 1));
                Assert.Equal(0, Ui.Get<DataGridView>(form, "tableB1").Rows.Count);

                // A file with only the header has no row to show.
                var noRow = Ui.MessageBox("OK");
                Ui.ChooseFile(TempFile(Header));
                Button(form, "loadLogfileButton").PerformClick();

                Assert.Equal(new[] { "File has invalid content!" }, noRow);
                Assert.Equal("Load Logfile", Button(form, "loadLogfileButton").Text);
            });
        }

        [Fact]
        public void WhileLoggingThePortAndTheLogFileCannotBeChanged()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.Open();
                // Sets the flag directly instead of starting a log, so no file or interval dialog
                // is involved.
                Ui.Set(form, "loggingOn", true);
                var messages = Ui.MessageBox("OK");

                Button(form, "comPortButton").PerformClick();
                var loadRefused = Ui.MessageBox("OK");
                Button(form, "loadLogfileButton").PerformClick();

                Assert.Equal(new[] { "Logging is still on!" }, messages);
                Assert.Equal(new[] { "Please stop the logging before opening a new file." }, loadRefused);
                Assert.Equal("Load Logfile", Button(form, "loadLogfileButton").Text);
                Assert.Empty(Application.OpenForms.OfType<COMPortSelection>());
                Ui.Set(form, "loggingOn", false);
            });
        }

        /// <summary>
        /// At start with no port stored: Cancel in the picker asks whether to load a log file, and
        /// Yes loads it into the main window.
        /// </summary>
        [Fact]
        public void CancelInThePickerAtStartAsksForALogFileAndYesLoadsIt()
        {
            // Two rows ten seconds apart; the second raises B1's voltage to 3,720, which the label
            // shows as 3,72V.
            string file = TempFile(Header, Row, Row.Replace("10:00:00", "10:00:10").Replace("3,712", "3,720"));
            using (new Charger("/dev/ttyUSB7", Ui.Line(Ui.SampleLine)))
            {
                Ui.Run(() =>
                {
                    // Cancel is pressed only after the picker's list has items.
                    Ui.Answer(f => f is COMPortSelection && Ui.Controls(f).OfType<ComboBox>().First().Items.Count > 0 && Ui.Press(f, "Cancel"));
                    Ui.Click("Yes", "Load Logfile");
                    Ui.ChooseFile(file);
                    // An empty stored port makes the window open the picker at start.
                    MainForm form = Ui.Open("");

                    // Waits up to 30 s for the file to be loaded and the window shown.
                    Ui.WaitFor(() => Button(form, "loadLogfileButton").Text == "Close Logfile" && form.Visible, 30);
                    Ui.Pump(500);
                    Assert.Equal("3,72V", Ui.Text(form, "voltageLabel", 1));
                    Assert.Equal(2, Count(form, "B2VoltageValues"));
                    Assert.Equal(2, Ui.Get<DataGridView>(form, "tableB3").Rows.Count);
                    Assert.Equal("", Ui.StoredPort);
                });
            }
        }
    }
}
