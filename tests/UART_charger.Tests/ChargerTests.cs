/*
 * UI tests for MainForm and Communicator, each run inside Ui.Run. Some feed charger lines straight
 * into the window's receive handler. Others use socat pseudo-terminals or the Charger helper, so
 * that a real path under /dev sends lines. The tests compare header text, series point counts and
 * table rows. Each socat process is killed in a finally block, even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace UART_charger.Tests
{
    public class ChargerTests
    {
        /// <summary>
        /// Calls the window's handler by name, with a null sender and a receivedMessage event that
        /// carries the line. This is the same event the communicator raises, so no port is needed.
        /// </summary>
        private static void Receive(MainForm form, string line)
        {
            Ui.Call(form, "OnReceiveStatusChanged", null, new Communicator.ReceiveEventArgs(Communicator.ReceiveStatus.receivedMessage, line));
        }

        /// <summary>
        /// The named field holds one chart series' values; its IList count is the number of points.
        /// </summary>
        private static int Points(MainForm form, string series)
        {
            return ((System.Collections.IList)Ui.Get<object>(form, series)).Count;
        }

        [Fact]
        public void TheStoredPortOpensAtStartAndTheHeadersShowTheChargersValues()
        {
            // The charger helper serves the sample line on /dev/ttyUSB7. Ui.Open with that path
            // makes it the stored port, so the window connects at start.
            using (new Charger("/dev/ttyUSB7", Ui.Line(Ui.SampleLine)))
            {
                Ui.Run(() =>
                {
                    MainForm form = Ui.Open("/dev/ttyUSB7");

                    // Lines arrive asynchronously, so the test waits for the first header to
                    // change before reading the rest.
                    Ui.WaitFor(() => Ui.Text(form, "programLabel", 1) == "Charge");
                    Assert.Equal("Charge", Ui.Text(form, "statusLabel", 1));
                    // Slot 1's 3712 in the line appears as "3,712V", with a comma as the decimal
                    // separator.
                    Assert.Equal("3,712V", Ui.Text(form, "voltageLabel", 1));
                    Assert.Equal("500mA", Ui.Text(form, "currentLabel", 1));
                    Assert.Equal("00:00", Ui.Text(form, "timeLabel", 1));
                    Assert.Equal("0mWh", Ui.Text(form, "energyLabel", 1));
                    Assert.Equal("120mAh", Ui.Text(form, "chargeLabel", 1));
                    Assert.Equal("0mAh", Ui.Text(form, "dischargeLabel", 1));
                    Assert.Equal("Discharge", Ui.Text(form, "programLabel", 2));
                    Assert.Equal("-400mA", Ui.Text(form, "currentLabel", 2));
                    Assert.Equal("80mAh", Ui.Text(form, "dischargeLabel", 2));
                    Assert.Equal("Refresh", Ui.Text(form, "programLabel", 3));
                    Assert.Equal("Pause", Ui.Text(form, "statusLabel", 3));
                    Assert.Equal("Test", Ui.Text(form, "programLabel", 4));
                    Assert.Equal("Full", Ui.Text(form, "statusLabel", 4));
                    // Slot 4 is full, so its charge header shows the stored 1980mAh.
                    Assert.Equal("1980mAh", Ui.Text(form, "chargeLabel", 4));
                    Assert.Equal("1950mAh", Ui.Text(form, "dischargeLabel", 4));
                    Assert.Equal("2400mWh", Ui.Text(form, "energyLabel", 4));

                    // Each refresh tick adds a point to every series and a row to every table.
                    int points = Points(form, "B3EnergyValues");
                    int rows = Ui.Get<DataGridView>(form, "tableB3").Rows.Count;
                    // A 500 ms interval makes the next refresh tick come soon; the wait ends once
                    // table B3 has a new row.
                    Ui.Get<Timer>(form, "graphRefreshTimer").Interval = 500;
                    Ui.WaitFor(() => Ui.Get<DataGridView>(form, "tableB3").Rows.Count > rows);
                    Assert.True(Points(form, "B3EnergyValues") > points);
                    // Compares cell 0 and cells 2 to 8 of the new row; cell 1 is left out of the
                    // comparison.
                    Assert.Equal(new object[] { "3", "Refresh", "Pause", "3,6", "0", "0", "0", "700" },
                        Ui.Get<DataGridView>(form, "tableB3").Rows[rows].Cells.Cast<DataGridViewCell>().Select(c => c.Value).Where((v, i) => i >= 2 && i <= 8 || i == 0).ToArray());
                });
            }
        }

        [Fact]
        public void ALineWithout44FieldsChangesNothing()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.Open();
                form.refreshUIActive = true;
                Receive(form, Ui.Line(Ui.SampleLine));
                string[] labels = { "programLabel", "statusLabel", "voltageLabel", "currentLabel", "chargeLabel", "dischargeLabel", "energyLabel" };
                var before = labels.Select(l => Ui.Text(form, l, 1) + Ui.Text(form, l, 4)).ToList();
                int points = Points(form, "B1VoltageValues");

                // The replacement drops one field from slot 1: B1, C, C, 3712, 500 becomes B1, D,
                // D, 1000, which leaves 43 fields. The line after it has only four. Neither line
                // changes the headers of slots 1 and 4 or the slot 1 voltage series.
                Receive(form, Ui.Line(Ui.SampleLine).Replace("B1;C;C;3712;500;", "B1;D;D;1000;"));
                Receive(form, "B1;B2;B3;B4;");

                Assert.Equal(before, labels.Select(l => Ui.Text(form, l, 1) + Ui.Text(form, l, 4)).ToList());
                Assert.Equal(points, Points(form, "B1VoltageValues"));
            });
        }

        [Fact]
        public void APauseRightAfterChargingShowsTheEnergyPutIn()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.Open();
                form.refreshUIActive = true;
                Receive(form, Ui.Line(Ui.SampleLine));
                // Slot 1 goes from status C to P with the energy field at 600. A pause right after
                // charging therefore shows 600mWh, where the first line showed 0mWh.
                Receive(form, Ui.Line(Ui.SampleLine).Replace("B1;C;C;3712;500;120;450;0;0;0;5", "B1;C;P;3712;0;120;450;0;0;600;5"));

                Assert.Equal("Pause", Ui.Text(form, "statusLabel", 1));
                Assert.Equal("600mWh", Ui.Text(form, "energyLabel", 1));
            });
        }

        /// <summary>
        /// Listens to a communicator as the main window does: a control, whose handler runs on the
        /// UI thread.
        /// </summary>
        private sealed class Listener : Control
        {
            /// <summary>
            /// The time of each received line, in arrival order, for the spacing checks below.
            /// </summary>
            public readonly List<DateTime> Lines = new List<DateTime>();

            public void OnReceiveStatusChanged(object sender, Communicator.ReceiveEventArgs e)
            {
                // Only received lines are counted; other status events are ignored.
                if (e.status == Communicator.ReceiveStatus.receivedMessage)
                {
                    Lines.Add(DateTime.Now);
                }
            }
        }

        [Fact]
        public void TheReceiveLoopLeavesTheLockToTheUiRunsOnceAfterARestartAndWaitsOnAClosedPort()
        {
            // socat links two raw pseudo-terminals: bytes written to /tmp/uart-charger-peer are
            // read from /dev/ttyUSB6, which the communicator opens as its port.
            using (Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=/tmp/uart-charger-peer pty,raw,echo=0,link=/dev/ttyUSB6") { UseShellExecute = false }))
            {
                Ui.WaitFor(() => File.Exists("/dev/ttyUSB6") && File.Exists("/tmp/uart-charger-peer"));
                try
                {
                    Ui.Run(() =>
                    {
                        var communicator = new Communicator();
                        var listener = new Listener();
                        // Creates the handle so that the listener, like the main window, has its
                        // handler run on the UI thread.
                        listener.CreateControl();
                        communicator.receiveStatusChanged += listener.OnReceiveStatusChanged;
                        // Each write sends one sample line ended by "\n\r".
                        byte[] line = Encoding.ASCII.GetBytes(Ui.Line(Ui.SampleLine) + "\n\r");
                        var peer = new FileStream("/tmp/uart-charger-peer", FileMode.Open, FileAccess.Write);
                        try
                        {
                            Assert.True(communicator.openPort("/dev/ttyUSB6"));
                            communicator.startReceiving();
                            peer.Write(line, 0, line.Length);
                            peer.Flush();
                            Ui.WaitFor(() => listener.Lines.Count == 1);

                            // The loop reports its start on the UI thread right after the first line;
                            // meanwhile the UI thread takes stopReceiving's lock, here with a limit.
                            System.Threading.Thread.Sleep(300);
                            // The 2000 ms limit makes the test fail instead of hang if the loop
                            // still holds the communicator's lock.
                            Assert.True(System.Threading.Monitor.TryEnter(communicator, 2000));
                            System.Threading.Monitor.Exit(communicator);

                            // Stopped and started again while the loop waits in a read: one loop reads
                            // the next two lines, a second apart.
                            communicator.stopReceiving();
                            communicator.startReceiving();
                            Ui.Pump(4000);
                            peer.Write(line, 0, line.Length);
                            peer.Flush();
                            Ui.Pump(200);
                            peer.Write(line, 0, line.Length);
                            peer.Flush();
                            Ui.Pump(2500);
                            // Three lines in all means that each write after the restart was read
                            // exactly once.
                            Assert.Equal(3, listener.Lines.Count);
                            Assert.True(listener.Lines[2] - listener.Lines[1] > TimeSpan.FromSeconds(0.9));

                            // A port closed under the running loop makes each read fail at once; the
                            // loop still waits a second between reads.
                            communicator.closeCurrentPort();
                            // The 3.5 s let the loop reach its failing reads. Over the next 2 s it
                            // must use under 1 s of processor time.
                            Ui.Pump(3500);
                            TimeSpan cpu = Process.GetCurrentProcess().TotalProcessorTime;
                            Ui.Pump(2000);
                            Assert.True(Process.GetCurrentProcess().TotalProcessorTime - cpu < TimeSpan.FromSeconds(1));
                        }
                        finally
                        {
                            // Pumps pending UI work before stopping the loop, then closes the
                            // peer; this runs even when an assertion fails.
                            Ui.Pump(500);
                            communicator.stopReceiving();
                            peer.Dispose();
                        }
                    });
                }
                finally
                {
                    // socat is stopped with SIGTERM and waited for, so that it does not outlive
                    // the test.
                    Process.Start("kill", "-TERM " + socat.Id).WaitForExit();
                }
            }
        }

        [Fact]
        public void ARefreshTickLeavesOutASlotFullForOver30Minutes()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.Open();
                form.refreshUIActive = true;
                Receive(form, Ui.Line(Ui.SampleLine));
                // In the sample line, slot 4 is full and slot 1 is charging.
                int full = Points(form, "B4VoltageValues");
                int charging = Points(form, "B1VoltageValues");
                int rows = Ui.Get<DataGridView>(form, "tableB4").Rows.Count;

                // Moving slot 4's StatusStart 31 minutes back puts it past the 30-minute limit.
                // refreshUI is then called directly, as one timer tick, with the timer as sender.
                Ui.Get<Battery>(form, "Battery4").StatusStart = DateTime.Now.AddMinutes(-31);
                Ui.Call(form, "refreshUI", Ui.Get<Timer>(form, "graphRefreshTimer"), EventArgs.Empty);

                // Slot 4 gets no point and no row, while slot 1 gets exactly one point from the
                // single tick.
                Assert.Equal(full, Points(form, "B4VoltageValues"));
                Assert.Equal(rows, Ui.Get<DataGridView>(form, "tableB4").Rows.Count);
                Assert.Equal(charging + 1, Points(form, "B1VoltageValues"));
            });
        }

        [Fact]
        public void ThePickerListsThePortsThatSendAChargerLineAndOkConnects()
        {
            // The charger helper answers on /dev/ttyUSB7, while socat's /dev/ttyUSB8 is open but
            // silent, so only the first should be listed.
            using (new Charger("/dev/ttyUSB7", Ui.Line(Ui.SampleLine)))
            using (Process silent = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0 pty,raw,echo=0,link=/dev/ttyUSB8") { UseShellExecute = false }))
            {
                Ui.WaitFor(() => File.Exists("/dev/ttyUSB8"));
                // The third charger is made inside a dialog answer, so it is kept here and
                // disposed in the outer finally.
                Charger second = null;
                try
                {
                    Ui.Run(() =>
                    {
                        MainForm form = Ui.Open();
                        var listed = new System.Collections.Generic.List<string>();
                        // Each answer receives the open form and returns whether it handled it.
                        // Returning false declines any other form, or a picker whose list is still
                        // empty.
                        Ui.Answer(picker =>
                        {
                            ComboBox ports = Ui.Controls(picker).OfType<ComboBox>().FirstOrDefault();
                            if (!(picker is COMPortSelection) || ports.Items.Count == 0)
                            {
                                return false;
                            }
                            // Records the first listing, then starts a charger on /dev/ttyUSB9 and
                            // presses Refresh, so the next listing must find it.
                            listed.AddRange(ports.Items.Cast<string>());
                            second = new Charger("/dev/ttyUSB9", Ui.Line(Ui.SampleLine));
                            return Ui.Press(picker, "Refresh");
                        });
                        Ui.Answer(picker =>
                        {
                            ComboBox ports = Ui.Controls(picker).OfType<ComboBox>().FirstOrDefault();
                            if (!(picker is COMPortSelection) || !ports.Items.Cast<string>().Any(p => p.EndsWith("(/dev/ttyUSB9)")))
                            {
                                return false;
                            }
                            // Entries end with their path in parentheses; the /dev/ttyUSB9 entry
                            // is chosen and OK is pressed.
                            ports.SelectedItem = ports.Items.Cast<string>().First(p => p.EndsWith("(/dev/ttyUSB9)"));
                            return Ui.Press(picker, "OK");
                        });

                        // The click opens the picker; the asserts below run after it has been
                        // answered and closed.
                        Ui.Get<ToolStripButton>(form, "comPortButton").PerformClick();

                        Assert.Contains(listed, p => p.EndsWith("(/dev/ttyUSB7)"));
                        Assert.DoesNotContain(listed, p => p.Contains("/dev/ttyUSB8"));
                        // OK stores the chosen path as the port and starts the refresh timer; slot
                        // 4 of the sample line then reads Full.
                        Assert.Equal("/dev/ttyUSB9", Ui.StoredPort);
                        Assert.True(Ui.Get<Timer>(form, "graphRefreshTimer").Enabled);
                        Ui.WaitFor(() => Ui.Text(form, "statusLabel", 4) == "Full");
                    });
                }
                finally
                {
                    // Stops the silent socat and, if it was started, the third charger.
                    Process.Start("kill", "-TERM " + silent.Id).WaitForExit();
                    if (second != null)
                    {
                        second.Dispose();
                    }
                }
            }
        }
    }
}
