/*
 * Turns the current readings of the four charger slots into chart points, on-screen labels, a
 * semicolon-separated log record and table rows, all inside refreshUI. Each call first works out
 * four per-slot skip flags from each Battery object's status and RealStatusRunTime, and every
 * later step checks those flags. The B1 to B4 value collections get one point per series for each
 * unsettled slot; then the sender picks the branch, with back-dated extra points on one side and
 * axis, log, label and table work on the other. State shared with the rest of the form includes
 * Battery1 to Battery4, the value collections, refreshUIActive, timerCall, loggingOn,
 * loggingWriter and the userHasScrolled flags.
 */
using System;
using System.Linq;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Windows.Forms;
using IniParser;
using IniParser.Model;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Geared;
using LiveCharts.WinForms;
using LiveCharts.Wpf;
using USB_Charger;

namespace UART_charger
{
    public partial class MainForm : System.Windows.Forms.Form
    {
                   
        /// <summary>
        /// Handles the refresh timer tick and is also called directly with a null sender. A null
        /// sender adds extra chart points and skips the labels, log and tables; a non-null sender
        /// does the opposite after the shared chart points.
        /// </summary>
        private void refreshUI(object sender, System.EventArgs e)
        {
            // Logs the time since the previous call. The time is recorded before the early returns
            // below, so the interval is measured even on ticks that do nothing.
            Console.WriteLine("Refresh timer call after: " + (DateTime.Now - timerCall).TotalMilliseconds);

            // Each call overwrites timerCall, so the next call logs its gap to this call, whether
            // this one was a timer tick or a direct call; for example the second of two calls made
            // 100 ms apart logs about 100.
            timerCall = DateTime.Now;

            // While refreshUIActive is false the call returns at once, so no slot gets chart
            // points, labels, log lines or table rows.
            if (!refreshUIActive) { return; }

            // Only slot 1 is checked here, but an "invalid" program on slot 1 stops the refresh
            // for all four slots.
            if (Battery1.getProgramProperName() == "invalid") { return; }

            // All series share this one timestamp, so the points for every slot and quantity line
            // up on the time axis.
            DateTime now = DateTime.Now;
            
            // A skipped slot gets no new chart points, no table row and none of the plain label
            // updates. Its labels keep their last values, apart from the status-based overrides
            // further down, which run for every slot.
            bool skipB1 = false;

            // Slot 2's flag also starts false, so slot 2 is charted on every call unless its own
            // Full/Error check below sets it.
            bool skipB2 = false;

            // Slot 3's flag; the four flags are independent, so any mix of skipped and charted
            // slots can occur in one call.
            bool skipB3 = false;

            // Slot 4's flag; the logging condition further down reads all four flags together and
            // writes only while at least one of them is still false.
            bool skipB4 = false;

            // Writes each slot's status run time and its last three statuses, oldest first, to the
            // trace output.
            System.Diagnostics.Trace.WriteLine("B1: " + Battery1.RealStatusRunTime() + ", " + Battery1.lastThreeStatus.getElementAt(2) + "/" + Battery1.lastThreeStatus.getElementAt(1) + "/" + Battery1.lastThreeStatus.getElementAt(0) + ", B2:"
                + Battery2.RealStatusRunTime() + ", " + Battery2.lastThreeStatus.getElementAt(2) + "/" + Battery2.lastThreeStatus.getElementAt(1) + "/" + Battery2.lastThreeStatus.getElementAt(0) + ", B3:"
                + Battery3.RealStatusRunTime() + ", " + Battery3.lastThreeStatus.getElementAt(2) + "/" + Battery3.lastThreeStatus.getElementAt(1) + "/" + Battery3.lastThreeStatus.getElementAt(0) + ", B4:"
                + Battery4.RealStatusRunTime() + ", " + Battery4.lastThreeStatus.getElementAt(2) + "/" + Battery4.lastThreeStatus.getElementAt(1) + "/" + Battery4.lastThreeStatus.getElementAt(0));

            // A slot counts as settled once it has stayed Full or Error for more than 30 (as
            // returned by RealStatusRunTime). A slot that has just reached Full or Error is still
            // charted until that time passes.
            if ((Battery1.getStatusProperName() == "Full" || Battery1.getStatusProperName() == "Error") && Battery1.RealStatusRunTime() > 30) { skipB1 = true; }

            // Slot 2 uses the same rule; the comparison is strict, so a RealStatusRunTime of
            // exactly 30 still charts the slot and 31 skips it.
            if ((Battery2.getStatusProperName() == "Full" || Battery2.getStatusProperName() == "Error") && Battery2.RealStatusRunTime() > 30) { skipB2 = true; }

            // Slot 3: any status other than exactly "Full" or "Error" keeps the slot charted
            // however long it has run, since the string comparison is exact and case-sensitive.
            if ((Battery3.getStatusProperName() == "Full" || Battery3.getStatusProperName() == "Error") && Battery3.RealStatusRunTime() > 30) { skipB3 = true; }

            // Slot 4: a slot in Error is skipped just like a Full one, so it stops adding chart
            // points and table rows after the same run time.
            if ((Battery4.getStatusProperName() == "Full" || Battery4.getStatusProperName() == "Error") && Battery4.RealStatusRunTime() > 30) { skipB4 = true; }

            // Slot 1's five series (voltage, current, charge capacity, discharge capacity, energy)
            // each get exactly one point here, so their counts stay equal as long as every add for
            // a slot runs together.
            if (!skipB1)
            {
                // Readings arrive in thousandths and are divided by 1000 for the charts; for
                // example a Voltage of 4185 is plotted as 4.185.
                B1VoltageValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery1.Voltage) / 1000d)
                });

                // This trace line writes Battery1.Current, so a reading of 1500 appears as "Size
                // now 1500"; it is not the count of any series.
                System.Diagnostics.Trace.WriteLine("Added new row to current values. Size now " + Battery1.Current);

                // Current is scaled like voltage, so 1500 becomes 1.5 on the chart, while the
                // current label further down shows the unscaled 1500mA.
                B1CurrentValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery1.Current) / 1000d)
                });

                // getChargeCapIfTrue and getDischargeCapIfTrue are plotted as returned, divided by
                // 1000 like the other readings.
                B1ChargingCapacityValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery1.getChargeCapIfTrue()) / 1000d)
                });

                // The discharge capacity is read once for this point; a later call adds a new
                // point rather than changing this one.
                B1DischargingCapacityValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery1.getDischargeCapIfTrue()) / 1000d)
                });

                // Energy uses the same thousandths scaling, so 2345 is plotted as 2.345, while the
                // energy label and the table row show 2345 unscaled.
                B1EnergyValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery1.Energy) / 1000d)
                });
            }

            // Slot 2 repeats slot 1's five adds with Battery2 and the B2 series, gated only by
            // skipB2.
            if (!skipB2)
            {
                // Dividing the converted double by 1000d keeps the fraction, for example 3700
                // becomes 3.7.
                B2VoltageValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery2.Voltage) / 1000d)
                });

                // Slot 2 current point; a negative reading stays negative after scaling, for
                // example -500 becomes -0.5.
                B2CurrentValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery2.Current) / 1000d)
                });

                // Slot 2 charge capacity comes from getChargeCapIfTrue, so the chart follows
                // whatever that getter returns at this moment.
                B2ChargingCapacityValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery2.getChargeCapIfTrue()) / 1000d)
                });

                // Slot 2 discharge capacity point, at the same timestamp as slot 2's other four
                // series.
                B2DischargingCapacityValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery2.getDischargeCapIfTrue()) / 1000d)
                });

                // Slot 2 energy point, the last of the five adds that keep slot 2's series the
                // same length.
                B2EnergyValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery2.Energy) / 1000d)
                });
            }

            // Slot 3 block, skipped as a whole when skipB3 is set; single series are never skipped
            // on their own.
            if (!skipB3)
            {
                // Slot 3 voltage point, scaled from thousandths like the other slots.
                B3VoltageValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery3.Voltage) / 1000d)
                });

                // Slot 3 current point at the shared timestamp.
                B3CurrentValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery3.Current) / 1000d)
                });

                // Slot 3 charge capacity point, taken from getChargeCapIfTrue.
                B3ChargingCapacityValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery3.getChargeCapIfTrue()) / 1000d)
                });

                // Slot 3 discharge capacity point, taken from getDischargeCapIfTrue.
                B3DischargingCapacityValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery3.getDischargeCapIfTrue()) / 1000d)
                });

                // Slot 3 energy point, the fifth and last add for this slot in this block.
                B3EnergyValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery3.Energy) / 1000d)
                });
            }

            // Slot 4 block, the last of the four; when all four flags are set, this call adds no
            // chart points at all.
            if (!skipB4)
            {
                // Slot 4 voltage point at the shared timestamp.
                B4VoltageValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery4.Voltage) / 1000d)
                });

                // Slot 4 current point, divided by 1000 like the others.
                B4CurrentValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery4.Current) / 1000d)
                });

                // Slot 4 charge capacity point.
                B4ChargingCapacityValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery4.getChargeCapIfTrue()) / 1000d)
                });

                // Slot 4 discharge capacity point.
                B4DischargingCapacityValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery4.getDischargeCapIfTrue()) / 1000d)
                });

                // Slot 4 energy point; after it each unsettled slot has exactly one new point per
                // series from this call.
                B4EnergyValues.Add(new MeasureModel()
                {
                    DateTime = now,
                    Value = new ObservableValue(Convert.ToDouble(Battery4.Energy) / 1000d)
                });
            }

            //Add a checkpoint before this one to make the others go up to the same amount of data so the graph looks nicer

            if(sender == null)
            {
                // On a direct call the same readings are added again at earlier timestamps. The
                // steps are one point 1 ms earlier, a second point at that same time, then points
                // 2 ms and 3 ms earlier. All of them come after the point at the current time in
                // each series.
                now = now.AddMilliseconds(-1);

                // First back-dated set for slot 1, at 1 ms before the reading time; it still
                // checks skipB1, so a settled slot gets no extra points either.
                if (!skipB1)
                {
                    // Same Battery1.Voltage reading as the point added above, only with the
                    // earlier timestamp.
                    B1VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.Voltage) / 1000d)
                    });

                    // Logs the count after the add: if the series was empty when the call began,
                    // the main add made 1 and this one makes 2.
                    System.Diagnostics.Trace.WriteLine("Added new row to voltage values. Size now " + B1VoltageValues.Count);

                    // Slot 1 current point at the back-dated time.
                    B1CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.Current) / 1000d)
                    });

                    // Slot 1 charge capacity point at the back-dated time.
                    B1ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 1 discharge capacity point at the back-dated time.
                    B1DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 1 energy point, keeping slot 1's five series the same length after this
                    // set.
                    B1EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.Energy) / 1000d)
                    });
                }

                // Slot 2's first back-dated set, gated by skipB2 exactly like its main set.
                if (!skipB2)
                {
                    // Slot 2 voltage point at 1 ms before the reading time.
                    B2VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.Voltage) / 1000d)
                    });

                    // Slot 2 current point at the back-dated time.
                    B2CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.Current) / 1000d)
                    });

                    // Slot 2 charge capacity point at the back-dated time.
                    B2ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 2 discharge capacity point at the back-dated time.
                    B2DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 2 energy point, ending slot 2's first back-dated set.
                    B2EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.Energy) / 1000d)
                    });
                }

                // Slot 3's first back-dated set, gated by skipB3.
                if (!skipB3)
                {
                    // Slot 3 voltage point at 1 ms before the reading time.
                    B3VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.Voltage) / 1000d)
                    });

                    // Slot 3 current point at the back-dated time.
                    B3CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.Current) / 1000d)
                    });

                    // Slot 3 charge capacity point at the back-dated time.
                    B3ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 3 discharge capacity point at the back-dated time.
                    B3DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 3 energy point, ending slot 3's first back-dated set.
                    B3EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.Energy) / 1000d)
                    });
                }

                // Slot 4's first back-dated set, gated by skipB4.
                if (!skipB4)
                {
                    // Slot 4 voltage point at 1 ms before the reading time.
                    B4VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.Voltage) / 1000d)
                    });

                    // Slot 4 current point at the back-dated time.
                    B4CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.Current) / 1000d)
                    });

                    // Slot 4 charge capacity point at the back-dated time.
                    B4ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 4 discharge capacity point at the back-dated time.
                    B4DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 4 energy point, ending the first back-dated set for all slots.
                    B4EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.Energy) / 1000d)
                    });
                }

                // This block repeats the one above with the same timestamp, so every series gets
                // two points at 1 ms before the current time.
                if (!skipB1)
                {
                    // Second set for slot 1 at the same 1 ms-earlier time, so slot 1's series now
                    // hold two points with identical timestamps.
                    B1VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.Voltage) / 1000d)
                    });

                    // If the series was empty when the call began, this trace reports 3.
                    System.Diagnostics.Trace.WriteLine("Added new row to voltage values. Size now " + B1VoltageValues.Count);

                    // Slot 1 current, repeated at the same time as the previous set.
                    B1CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.Current) / 1000d)
                    });

                    // Slot 1 charge capacity, repeated at the same time.
                    B1ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 1 discharge capacity, repeated at the same time.
                    B1DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 1 energy, repeated at the same time.
                    B1EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.Energy) / 1000d)
                    });
                }

                // Slot 2's repeated set, also at 1 ms before the reading time.
                if (!skipB2)
                {
                    // Slot 2 voltage, the second point at this timestamp.
                    B2VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.Voltage) / 1000d)
                    });

                    // Slot 2 current, the second point at this timestamp.
                    B2CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.Current) / 1000d)
                    });

                    // Slot 2 charge capacity, the second point at this timestamp.
                    B2ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 2 discharge capacity, the second point at this timestamp.
                    B2DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 2 energy, the second point at this timestamp.
                    B2EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.Energy) / 1000d)
                    });
                }

                // Slot 3's repeated set at 1 ms before the reading time.
                if (!skipB3)
                {
                    // Slot 3 voltage, the second point at this timestamp.
                    B3VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.Voltage) / 1000d)
                    });

                    // Slot 3 current, the second point at this timestamp.
                    B3CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.Current) / 1000d)
                    });

                    // Slot 3 charge capacity, the second point at this timestamp.
                    B3ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 3 discharge capacity, the second point at this timestamp.
                    B3DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 3 energy, the second point at this timestamp.
                    B3EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.Energy) / 1000d)
                    });
                }

                // Slot 4's repeated set at 1 ms before the reading time.
                if (!skipB4)
                {
                    // Slot 4 voltage, the second point at this timestamp.
                    B4VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.Voltage) / 1000d)
                    });

                    // Slot 4 current, the second point at this timestamp.
                    B4CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.Current) / 1000d)
                    });

                    // Slot 4 charge capacity, the second point at this timestamp.
                    B4ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 4 discharge capacity, the second point at this timestamp.
                    B4DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 4 energy, the second point at this timestamp.
                    B4EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.Energy) / 1000d)
                    });
                }

                // Moves the timestamp one more millisecond back, to 2 ms before the point added
                // first.
                now = now.AddMilliseconds(-1);

                // Third set for slot 1, at 2 ms before the reading time.
                if (!skipB1)
                {
                    // Slot 1 voltage at the 2 ms-earlier timestamp.
                    B1VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.Voltage) / 1000d)
                    });

                    // If the series was empty when the call began, this trace reports 4.
                    System.Diagnostics.Trace.WriteLine("Added new row to voltage values. Size now " + B1VoltageValues.Count);

                    // Slot 1 current at the 2 ms-earlier timestamp.
                    B1CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.Current) / 1000d)
                    });

                    // Slot 1 charge capacity at the 2 ms-earlier timestamp.
                    B1ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 1 discharge capacity at the 2 ms-earlier timestamp.
                    B1DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 1 energy at the 2 ms-earlier timestamp.
                    B1EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.Energy) / 1000d)
                    });
                }

                // Slot 2's third set, 2 ms before the reading time.
                if (!skipB2)
                {
                    // Slot 2 voltage at the 2 ms-earlier timestamp.
                    B2VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.Voltage) / 1000d)
                    });

                    // Slot 2 current at the 2 ms-earlier timestamp.
                    B2CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.Current) / 1000d)
                    });

                    // Slot 2 charge capacity at the 2 ms-earlier timestamp.
                    B2ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 2 discharge capacity at the 2 ms-earlier timestamp.
                    B2DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 2 energy at the 2 ms-earlier timestamp.
                    B2EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.Energy) / 1000d)
                    });
                }

                // Slot 3's third set, 2 ms before the reading time.
                if (!skipB3)
                {
                    // Slot 3 voltage at the 2 ms-earlier timestamp.
                    B3VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.Voltage) / 1000d)
                    });

                    // Slot 3 current at the 2 ms-earlier timestamp.
                    B3CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.Current) / 1000d)
                    });

                    // Slot 3 charge capacity at the 2 ms-earlier timestamp.
                    B3ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 3 discharge capacity at the 2 ms-earlier timestamp.
                    B3DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 3 energy at the 2 ms-earlier timestamp.
                    B3EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.Energy) / 1000d)
                    });
                }

                // Slot 4's third set, 2 ms before the reading time.
                if (!skipB4)
                {
                    // Slot 4 voltage at the 2 ms-earlier timestamp.
                    B4VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.Voltage) / 1000d)
                    });

                    // Slot 4 current at the 2 ms-earlier timestamp.
                    B4CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.Current) / 1000d)
                    });

                    // Slot 4 charge capacity at the 2 ms-earlier timestamp.
                    B4ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 4 discharge capacity at the 2 ms-earlier timestamp.
                    B4DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 4 energy at the 2 ms-earlier timestamp.
                    B4EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.Energy) / 1000d)
                    });
                }

                //Add a final checkpoint to make everything appear in the same second

                now = now.AddMilliseconds(-1);

                // The last set of points lies 3 ms before the first one, so all points added by a
                // direct call fall within the same second as the reading time, apart from a
                // rollover at a second boundary.
                if (!skipB1)
                {
                    // Fourth and final back-dated point for slot 1; after it a direct call has
                    // added five points to each of slot 1's series, against one from a call with a
                    // sender.
                    B1VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.Voltage) / 1000d)
                    });

                    // This trace line writes Battery1.Current, not the series size its text
                    // mentions.
                    System.Diagnostics.Trace.WriteLine("Added new row to voltage values. Size now " + Battery1.Current);

                    // Slot 1 current at the 3 ms-earlier timestamp.
                    B1CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.Current) / 1000d)
                    });

                    // Slot 1 charge capacity at the 3 ms-earlier timestamp.
                    B1ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 1 discharge capacity at the 3 ms-earlier timestamp.
                    B1DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 1 energy at the 3 ms-earlier timestamp.
                    B1EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery1.Energy) / 1000d)
                    });
                }

                // Slot 2's final set, 3 ms before the reading time.
                if (!skipB2)
                {
                    // Slot 2 voltage at the 3 ms-earlier timestamp.
                    B2VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.Voltage) / 1000d)
                    });

                    // Slot 2 current at the 3 ms-earlier timestamp.
                    B2CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.Current) / 1000d)
                    });

                    // Slot 2 charge capacity at the 3 ms-earlier timestamp.
                    B2ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 2 discharge capacity at the 3 ms-earlier timestamp.
                    B2DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 2 energy at the 3 ms-earlier timestamp.
                    B2EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery2.Energy) / 1000d)
                    });
                }

                // Slot 3's final set, 3 ms before the reading time.
                if (!skipB3)
                {
                    // Slot 3 voltage at the 3 ms-earlier timestamp.
                    B3VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.Voltage) / 1000d)
                    });

                    // Slot 3 current at the 3 ms-earlier timestamp.
                    B3CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.Current) / 1000d)
                    });

                    // Slot 3 charge capacity at the 3 ms-earlier timestamp.
                    B3ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 3 discharge capacity at the 3 ms-earlier timestamp.
                    B3DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 3 energy at the 3 ms-earlier timestamp.
                    B3EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery3.Energy) / 1000d)
                    });
                }

                // Slot 4's final set; after it the direct call ends without touching axes, log,
                // labels or tables.
                if (!skipB4)
                {
                    // Slot 4 voltage at the 3 ms-earlier timestamp.
                    B4VoltageValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.Voltage) / 1000d)
                    });

                    // Slot 4 current at the 3 ms-earlier timestamp.
                    B4CurrentValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.Current) / 1000d)
                    });

                    // Slot 4 charge capacity at the 3 ms-earlier timestamp.
                    B4ChargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.getChargeCapIfTrue()) / 1000d)
                    });

                    // Slot 4 discharge capacity at the 3 ms-earlier timestamp.
                    B4DischargingCapacityValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.getDischargeCapIfTrue()) / 1000d)
                    });

                    // Slot 4 energy, the last chart point a direct call adds.
                    B4EnergyValues.Add(new MeasureModel()
                    {
                        DateTime = now,
                        Value = new ObservableValue(Convert.ToDouble(Battery4.Energy) / 1000d)
                    });
                }
            }
            else
            {
                // The time is read again here, so the log line and table rows can carry a slightly
                // later time than the chart points added above.
                now = DateTime.Now;

                // e.Equals(null) throws when e is null; the empty catch then swallows that, so the
                // axis limits are moved only when an event argument is passed.
                try
                {
                    // Unless the argument's type overrides Equals, Equals(null) on a non-null
                    // instance returns false, so the negation lets the axis update run.
                    if (!e.Equals(null))
                    {
                        // setXAxisLimits is passed the time read just above, the same value the
                        // log line and table rows carry.
                        setXAxisLimits(now);
                    }
                }
                catch (Exception) { }

                //commit logging data, if we have any of the slots with new data

                if (loggingOn && !((skipB1 && skipB2 && skipB3) && skipB4)) 
                {
                    
                    // A log line is written unless all four slots are skipped. The line holds the
                    // date, the time, and then ten semicolon-separated fields for each slot in
                    // slot order, ending with a trailing semicolon. Any change to the field order
                    // or count changes the log file's columns.
                    string valueToWrite = now.ToString("dd-MM-yyyy") + ";"
                        + now.ToString("HH:mm:ss") + ";"

                        + Battery1.Name + ";"
                        + Battery1.getProgramTime().ToString("hh\\:mm\\:ss") + ";"
                        + Battery1.getProgramProperName() + ";"
                        + Battery1.getStatusProperName() + ";"
                        + string.Format("{0:N3}", (Convert.ToDouble(Battery1.Voltage) / 1000d)) + ";"
                        + Battery1.Current + ";"
                        + Battery1.getChargeCapIfTrue() + ";"
                        + Battery1.getDischargeCapIfTrue() + ";"
                        + Battery1.Energy + ";"

                        + Battery2.Name + ";"
                        + Battery2.getProgramTime().ToString("hh\\:mm\\:ss") + ";"
                        + Battery2.getProgramProperName() + ";"
                        + Battery2.getStatusProperName() + ";"
                        + string.Format("{0:N3}", (Convert.ToDouble(Battery2.Voltage) / 1000d)) + ";"
                        + Battery2.Current + ";"
                        + Battery2.getChargeCapIfTrue() + ";"
                        + Battery2.getDischargeCapIfTrue() + ";"
                        + Battery2.Energy + ";"

                        + Battery3.Name + ";"
                        + Battery3.getProgramTime().ToString("hh\\:mm\\:ss") + ";"
                        + Battery3.getProgramProperName() + ";"
                        + Battery3.getStatusProperName() + ";"
                        + string.Format("{0:N3}", (Convert.ToDouble(Battery3.Voltage) / 1000d)) + ";"
                        + Battery3.Current + ";"
                        + Battery3.getChargeCapIfTrue() + ";"
                        + Battery3.getDischargeCapIfTrue() + ";"
                        + Battery3.Energy + ";"

                        + Battery4.Name + ";"
                        + Battery4.getProgramTime().ToString("hh\\:mm\\:ss") + ";"
                        + Battery4.getProgramProperName() + ";"
                        + Battery4.getStatusProperName() + ";"
                        + string.Format("{0:N3}", (Convert.ToDouble(Battery4.Voltage) / 1000d)) + ";"
                        + Battery4.Current + ";"
                        + Battery4.getChargeCapIfTrue() + ";"
                        + Battery4.getDischargeCapIfTrue() + ";"
                        + Battery4.Energy + ";";

                    // Line breaks and the lineSeparator and paragraphSeparator strings are
                    // removed, so a name or status that contains them cannot split one record over
                    // several lines. If any Replace throws, the record is written without this
                    // stripping.
                    try { valueToWrite = valueToWrite.Replace("\r\n", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty).Replace(lineSeparator, string.Empty).Replace(paragraphSeparator, string.Empty); }
                    catch (Exception) { }

                    // Writes exactly one line per tick in which at least one slot has new data.
                    loggingWriter.WriteLine(valueToWrite);

                }

                // This block touches only slot 1's labels; each later slot block reads its own
                // Battery object and its own label set, so a change here does not carry over to
                // the other slots.
                if (!skipB1)
                {
                    // The labels show the live readings first; the status checks below may
                    // overwrite some of them. The checks run in order and the last matching
                    // assignment wins, so reordering them changes what is shown.
                    programLabel1.Text = Battery1.getProgramProperName();
                    // Status text for slot 1; the Full/Refresh/Test check below may write the same
                    // text again.
                    statusLabel1.Text = Battery1.getStatusProperName();
                    // Voltage is shown in volts with the default number format, for example 4185
                    // as "4.185V" in an invariant-style culture.
                    voltageLabel1.Text = (Convert.ToDouble(Battery1.Voltage)) / 1000d + "V";
                    // Current is shown unscaled in milliamps, for example "1500mA", while the
                    // chart plots 1.5.
                    currentLabel1.Text = Battery1.Current + "mA";
                    // The label shows only hours and minutes, while the table and log show seconds
                    // as well.
                    timeLabel1.Text = Battery1.getProgramTime().ToString("hh\\:mm");
                    // Energy is shown unscaled, for example "2345mWh", until the energy check at
                    // the end of this slot replaces it in some states.
                    energyLabel1.Text = Battery1.Energy + "mWh";
                    // Live charge capacity; the next check replaces it with lastChargeCapacity
                    // when the slot is Full or in a Refresh or Test discharge or pause.
                    chargeLabel1.Text = Battery1.getChargeCapIfTrue() + "mAh";
                    // Live discharge capacity; up to four later checks in this slot's code may
                    // replace it.
                    dischargeLabel1.Text = Battery1.getDischargeCapIfTrue() + "mAh";
                }
           
                // Once the slot is Full, or a Refresh or Test program is discharging or paused,
                // the charge label shows lastChargeCapacity instead of the live value. This
                // override runs even for skipped slots.
                if ((
                    ((Battery1.getStatusProperName() == "Full") ||
                    (Battery1.getProgramProperName() == "Refresh" && Battery1.getStatusProperName() == "Discharge") ||
                    (Battery1.getProgramProperName() == "Refresh" && Battery1.getStatusProperName() == "Pause") ||
                    (Battery1.getProgramProperName() == "Test" && Battery1.getStatusProperName() == "Discharge") ||
                    (Battery1.getProgramProperName() == "Test" && Battery1.getStatusProperName() == "Pause"))))
                {
                    // For a skipped slot in Full, this is where the program and status text is
                    // refreshed, since the plain label updates above did not run; a skipped slot
                    // in Error gets neither.
                    programLabel1.Text = Battery1.getProgramProperName();
                    // Same status text as above for an unskipped slot; only skipped slots see a
                    // change here.
                    statusLabel1.Text = Battery1.getStatusProperName();
                    // The table row and log line still use getChargeCapIfTrue, so in these states
                    // the label and the table can show different charge figures.
                    chargeLabel1.Text = Battery1.lastChargeCapacity + "mAh";

                }

                // lastTwoPrograms and lastThreeStatus hold single-letter codes here, while the
                // proper-name getters return full words. A match shows lastDischargeCapacity; a
                // later check may still overwrite it.
                if (
                    (Battery1.lastThreeStatus.getElementAt(1) == "P" && Battery1.lastTwoPrograms.getLast() == "D") ||
                    (Battery1.lastTwoPrograms.getLast() == "D" && Battery1.lastThreeStatus.getLast() == "C") ||
                    (Battery1.lastTwoPrograms.getLast() == "D" && Battery1.lastThreeStatus.getElementAt(1) == "C") ||
                    (Battery1.lastTwoPrograms.getLast() == "D" && Battery1.lastThreeStatus.getLast() == "T") ||
                    (Battery1.lastTwoPrograms.getLast() == "D" && Battery1.lastThreeStatus.getLast() == "F"))
                {
                    // For example, with last program code "D" and latest status code "C", the
                    // second condition matches and the stored value is shown.
                    dischargeLabel1.Text = Battery1.lastDischargeCapacity + "mAh";
                }

                // A Full slot on any program other than Charge also shows the stored discharge
                // capacity.
                if (Battery1.getProgramProperName() != "Charge" && Battery1.getStatusProperName() == "Full")
                {
                    // Example: program Refresh with status Full shows the stored discharge
                    // capacity, while program Charge with status Full leaves the label as set
                    // above.
                    dischargeLabel1.Text = Battery1.lastDischargeCapacity + "mAh";
                }

                // During the charge, pause or top-off phases of a non-Charge program, the
                // discharge label keeps the stored discharge capacity rather than the live value.
                if ((Battery1.getStatusProperName() == "Charge" || Battery1.getStatusProperName() == "Pause" || Battery1.getStatusProperName() == "Top-Off") && Battery1.getProgramProperName() != "Charge")
                {
                    // Example: program Test in Top-Off shows the stored value, while program
                    // Charge in Top-Off keeps the live value written above.
                    dischargeLabel1.Text = Battery1.lastDischargeCapacity + "mAh";
                }

                // This check comes last, so a pause that follows a discharge ("D") shows
                // getCurrentDischarge, even when one of the checks above has already set
                // lastDischargeCapacity.
                if (((Battery1.getStatusProperName() == "Pause" && Battery1.lastThreeStatus.getSecondToLast() == "D"))
                    )
                {
                    // getCurrentDischarge is used only in this check within slot 1's label code.
                    dischargeLabel1.Text = Battery1.getCurrentDischarge() + "mAh";
                }


                // While charging, full or topping off, the energy label shows lastEnergyContent
                // instead of the live Energy, as it does in a pause right after charging ("C").
                if ((((Battery1.getStatusProperName() == "Charge" || Battery1.getStatusProperName() == "Full" || Battery1.getStatusProperName() == "Top-Off") || 
                    ((Battery1.getStatusProperName() == "Pause" && Battery1.lastThreeStatus.getSecondToLast() == "C")))))
                {
                    // The chart, table and log still use the live Energy, so in these states only
                    // the label shows lastEnergyContent.
                    energyLabel1.Text = Battery1.lastEnergyContent + "mWh";
                }
           

                //Slot 2

                if (!skipB2)
                {
                    // Slot 2 follows the same steps as slot 1: live values when the slot is not
                    // skipped, then the status-based overrides, where the last matching check
                    // wins.
                    programLabel2.Text = Battery2.getProgramProperName();
                    // Status text for slot 2; the Full/Refresh/Test check below may write the same
                    // text again.
                    statusLabel2.Text = Battery2.getStatusProperName();
                    // Volts with default number formatting, for example 3700 shows as "3.7V" in a
                    // culture with a dot separator.
                    voltageLabel2.Text = (Convert.ToDouble(Battery2.Voltage)) / 1000d + "V";
                    // Unscaled milliamps, like slot 1.
                    currentLabel2.Text = Battery2.Current + "mA";
                    // Same hours-and-minutes format as slot 1's time label.
                    timeLabel2.Text = Battery2.getProgramTime().ToString("hh\\:mm");
                    // Live energy; the energy check at the end of slot 2 may replace it.
                    energyLabel2.Text = Battery2.Energy + "mWh";
                    // Live charge capacity; the next check may replace it with lastChargeCapacity.
                    chargeLabel2.Text = Battery2.getChargeCapIfTrue() + "mAh";
                    // Live discharge capacity; later checks may replace it.
                    dischargeLabel2.Text = Battery2.getDischargeCapIfTrue() + "mAh";
                }

                // Same Full/Refresh/Test rule as slot 1, evaluated from Battery2 alone.
                if ((
                    ((Battery2.getStatusProperName() == "Full") ||
                    (Battery2.getProgramProperName() == "Refresh" && Battery2.getStatusProperName() == "Discharge") ||
                    (Battery2.getProgramProperName() == "Refresh" && Battery2.getStatusProperName() == "Pause") ||
                    (Battery2.getProgramProperName() == "Test" && Battery2.getStatusProperName() == "Discharge") ||
                    (Battery2.getProgramProperName() == "Test" && Battery2.getStatusProperName() == "Pause"))))
                {
                    // Refreshes slot 2's program text even when slot 2 was skipped as Full.
                    programLabel2.Text = Battery2.getProgramProperName();
                    // Refreshes slot 2's status text even when slot 2 was skipped as Full.
                    statusLabel2.Text = Battery2.getStatusProperName();
                    // The slot 2 label shows the stored charge capacity, while slot 2's table row
                    // keeps the live getter value.
                    chargeLabel2.Text = Battery2.lastChargeCapacity + "mAh";

                }

                // Single-letter history codes for slot 2, checked the same way as for slot 1.
                if (
                    (Battery2.lastThreeStatus.getElementAt(1) == "P" && Battery2.lastTwoPrograms.getLast() == "D") ||
                    (Battery2.lastTwoPrograms.getLast() == "D" && Battery2.lastThreeStatus.getLast() == "C") ||
                    (Battery2.lastTwoPrograms.getLast() == "D" && Battery2.lastThreeStatus.getElementAt(1) == "C") ||
                    (Battery2.lastTwoPrograms.getLast() == "D" && Battery2.lastThreeStatus.getLast() == "T") ||
                    (Battery2.lastTwoPrograms.getLast() == "D" && Battery2.lastThreeStatus.getLast() == "F"))
                {
                    // The stored discharge capacity for slot 2; later checks may still overwrite
                    // it.
                    dischargeLabel2.Text = Battery2.lastDischargeCapacity + "mAh";
                }

                // A Full slot 2 on any program but Charge shows the stored discharge capacity.
                if (Battery2.getProgramProperName() != "Charge" && Battery2.getStatusProperName() == "Full")
                {
                    // Same stored value as the check above; whichever matches last decides the
                    // text.
                    dischargeLabel2.Text = Battery2.lastDischargeCapacity + "mAh";
                }

                // Charge, Pause or Top-Off phases of a non-Charge program on slot 2.
                if ((Battery2.getStatusProperName() == "Charge" || Battery2.getStatusProperName() == "Pause" || Battery2.getStatusProperName() == "Top-Off") && Battery2.getProgramProperName() != "Charge")
                {
                    // Stored discharge capacity for slot 2 in those phases.
                    dischargeLabel2.Text = Battery2.lastDischargeCapacity + "mAh";
                }

                // For slot 2 too, this check runs after the stored-capacity checks and wins when
                // the status is Pause with "D" second to last.
                if (((Battery2.getStatusProperName() == "Pause" && Battery2.lastThreeStatus.getSecondToLast() == "D"))
                    )
                {
                    // Slot 2's discharge label from getCurrentDischarge.
                    dischargeLabel2.Text = Battery2.getCurrentDischarge() + "mAh";
                }

                // Energy override for slot 2 in Charge, Full or Top-Off, or in a pause with "C"
                // second to last.
                if ((((Battery2.getStatusProperName() == "Charge" || Battery2.getStatusProperName() == "Full" || Battery2.getStatusProperName() == "Top-Off") ||
                    ((Battery2.getStatusProperName() == "Pause" && Battery2.lastThreeStatus.getSecondToLast() == "C")))))
                {
                    // Slot 2's label shows lastEnergyContent; the chart and table keep the live
                    // Energy.
                    energyLabel2.Text = Battery2.lastEnergyContent + "mWh";
                }

                //Slot 3

                if (!skipB3)
                {
                    // Slot 3 follows the same steps as slot 1.
                    programLabel3.Text = Battery3.getProgramProperName();
                    // Status text for slot 3; the Full/Refresh/Test check below may write it
                    // again.
                    statusLabel3.Text = Battery3.getStatusProperName();
                    // Volts for slot 3, default number formatting.
                    voltageLabel3.Text = (Convert.ToDouble(Battery3.Voltage)) / 1000d + "V";
                    // Unscaled milliamps for slot 3.
                    currentLabel3.Text = Battery3.Current + "mA";
                    // Hours and minutes for slot 3.
                    timeLabel3.Text = Battery3.getProgramTime().ToString("hh\\:mm");
                    // Live energy for slot 3, which the last check for this slot may replace.
                    energyLabel3.Text = Battery3.Energy + "mWh";
                    // Live charge capacity for slot 3.
                    chargeLabel3.Text = Battery3.getChargeCapIfTrue() + "mAh";
                    // Live discharge capacity for slot 3.
                    dischargeLabel3.Text = Battery3.getDischargeCapIfTrue() + "mAh";
                }

                // Full/Refresh/Test rule for slot 3, evaluated from Battery3 alone.
                if ((
                    ((Battery3.getStatusProperName() == "Full") ||
                    (Battery3.getProgramProperName() == "Refresh" && Battery3.getStatusProperName() == "Discharge") ||
                    (Battery3.getProgramProperName() == "Refresh" && Battery3.getStatusProperName() == "Pause") ||
                    (Battery3.getProgramProperName() == "Test" && Battery3.getStatusProperName() == "Discharge") ||
                    (Battery3.getProgramProperName() == "Test" && Battery3.getStatusProperName() == "Pause"))))
                {
                    // Refreshes slot 3's program text, including when slot 3 was skipped as Full.
                    programLabel3.Text = Battery3.getProgramProperName();
                    // Refreshes slot 3's status text, including when slot 3 was skipped as Full.
                    statusLabel3.Text = Battery3.getStatusProperName();
                    // Stored charge capacity on slot 3's label.
                    chargeLabel3.Text = Battery3.lastChargeCapacity + "mAh";

                }

                // Slot 3's single-letter history check, same conditions as slot 1.
                if (
                    (Battery3.lastThreeStatus.getElementAt(1) == "P" && Battery3.lastTwoPrograms.getLast() == "D") ||
                    (Battery3.lastTwoPrograms.getLast() == "D" && Battery3.lastThreeStatus.getLast() == "C") ||
                    (Battery3.lastTwoPrograms.getLast() == "D" && Battery3.lastThreeStatus.getElementAt(1) == "C") ||
                    (Battery3.lastTwoPrograms.getLast() == "D" && Battery3.lastThreeStatus.getLast() == "T") ||
                    (Battery3.lastTwoPrograms.getLast() == "D" && Battery3.lastThreeStatus.getLast() == "F"))
                {
                    // Stored discharge capacity for slot 3; later checks may overwrite it.
                    dischargeLabel3.Text = Battery3.lastDischargeCapacity + "mAh";
                }

                // Full slot 3 on a non-Charge program.
                if (Battery3.getProgramProperName() != "Charge" && Battery3.getStatusProperName() == "Full")
                {
                    // Stored discharge capacity for that case.
                    dischargeLabel3.Text = Battery3.lastDischargeCapacity + "mAh";
                }

                // Charge, Pause or Top-Off phases of a non-Charge program on slot 3.
                if ((Battery3.getStatusProperName() == "Charge" || Battery3.getStatusProperName() == "Pause" || Battery3.getStatusProperName() == "Top-Off") && Battery3.getProgramProperName() != "Charge")
                {
                    // Stored discharge capacity for slot 3 in those phases.
                    dischargeLabel3.Text = Battery3.lastDischargeCapacity + "mAh";
                }

                // Last discharge check for slot 3, so it wins in a pause with "D" second to last.
                if (((Battery3.getStatusProperName() == "Pause" && Battery3.lastThreeStatus.getSecondToLast() == "D"))
                    )
                {
                    // Slot 3's discharge label from getCurrentDischarge.
                    dischargeLabel3.Text = Battery3.getCurrentDischarge() + "mAh";
                }

                // Energy override conditions for slot 3.
                if ((((Battery3.getStatusProperName() == "Charge" || Battery3.getStatusProperName() == "Full" || Battery3.getStatusProperName() == "Top-Off") ||
                    ((Battery3.getStatusProperName() == "Pause" && Battery3.lastThreeStatus.getSecondToLast() == "C")))))
                {
                    // Slot 3's label shows lastEnergyContent instead of the live Energy.
                    energyLabel3.Text = Battery3.lastEnergyContent + "mWh";
                }

                //Slot 4
                if (!skipB4)
                {
                    // Slot 4 follows the same steps as slot 1.
                    programLabel4.Text = Battery4.getProgramProperName();
                    // Status text for slot 4; the Full/Refresh/Test check below may write it
                    // again.
                    statusLabel4.Text = Battery4.getStatusProperName();
                    // Volts for slot 4, default number formatting.
                    voltageLabel4.Text = (Convert.ToDouble(Battery4.Voltage)) / 1000d + "V";
                    // Unscaled milliamps for slot 4.
                    currentLabel4.Text = Battery4.Current + "mA";
                    // Hours and minutes for slot 4.
                    timeLabel4.Text = Battery4.getProgramTime().ToString("hh\\:mm");
                    // Live energy for slot 4, which the last check for this slot may replace.
                    energyLabel4.Text = Battery4.Energy + "mWh";
                    // Live charge capacity for slot 4.
                    chargeLabel4.Text = Battery4.getChargeCapIfTrue() + "mAh";
                    // Live discharge capacity for slot 4.
                    dischargeLabel4.Text = Battery4.getDischargeCapIfTrue() + "mAh";
                }

                // Full/Refresh/Test rule for slot 4, evaluated from Battery4 alone.
                if ((
                    ((Battery4.getStatusProperName() == "Full") ||
                    (Battery4.getProgramProperName() == "Refresh" && Battery4.getStatusProperName() == "Discharge") ||
                    (Battery4.getProgramProperName() == "Refresh" && Battery4.getStatusProperName() == "Pause") ||
                    (Battery4.getProgramProperName() == "Test" && Battery4.getStatusProperName() == "Discharge") ||
                    (Battery4.getProgramProperName() == "Test" && Battery4.getStatusProperName() == "Pause"))))
                {
                    // Refreshes slot 4's program text, including when slot 4 was skipped as Full.
                    programLabel4.Text = Battery4.getProgramProperName();
                    // Refreshes slot 4's status text, including when slot 4 was skipped as Full.
                    statusLabel4.Text = Battery4.getStatusProperName();
                    // Stored charge capacity on slot 4's label.
                    chargeLabel4.Text = Battery4.lastChargeCapacity + "mAh";

                }

                // Slot 4's single-letter history check, same conditions as slot 1.
                if (
                    (Battery4.lastThreeStatus.getElementAt(1) == "P" && Battery4.lastTwoPrograms.getLast() == "D") ||
                    (Battery4.lastTwoPrograms.getLast() == "D" && Battery4.lastThreeStatus.getLast() == "C") ||
                    (Battery4.lastTwoPrograms.getLast() == "D" && Battery4.lastThreeStatus.getElementAt(1) == "C") ||
                    (Battery4.lastTwoPrograms.getLast() == "D" && Battery4.lastThreeStatus.getLast() == "T") ||
                    (Battery4.lastTwoPrograms.getLast() == "D" && Battery4.lastThreeStatus.getLast() == "F"))
                {
                    // Stored discharge capacity for slot 4; later checks may overwrite it.
                    dischargeLabel4.Text = Battery4.lastDischargeCapacity + "mAh";
                }

                // Full slot 4 on a non-Charge program.
                if (Battery4.getProgramProperName() != "Charge" && Battery4.getStatusProperName() == "Full")
                {
                    // Stored discharge capacity for that case.
                    dischargeLabel4.Text = Battery4.lastDischargeCapacity + "mAh";
                }

                // Charge, Pause or Top-Off phases of a non-Charge program on slot 4.
                if ((Battery4.getStatusProperName() == "Charge" || Battery4.getStatusProperName() == "Pause" || Battery4.getStatusProperName() == "Top-Off") && Battery4.getProgramProperName() != "Charge")
                {
                    // Stored discharge capacity for slot 4 in those phases.
                    dischargeLabel4.Text = Battery4.lastDischargeCapacity + "mAh";
                }

                // Last discharge check for slot 4, so it wins in a pause with "D" second to last.
                if (((Battery4.getStatusProperName() == "Pause" && Battery4.lastThreeStatus.getSecondToLast() == "D"))
                    )
                {
                    // Slot 4's discharge label from getCurrentDischarge.
                    dischargeLabel4.Text = Battery4.getCurrentDischarge() + "mAh";
                }

                // Energy override conditions for slot 4, the final label step in this method.
                if ((((Battery4.getStatusProperName() == "Charge" || Battery4.getStatusProperName() == "Full" || Battery4.getStatusProperName() == "Top-Off") ||
                    ((Battery4.getStatusProperName() == "Pause" && Battery4.lastThreeStatus.getSecondToLast() == "C")))))
                {
                    // Slot 4's label shows lastEnergyContent instead of the live Energy.
                    energyLabel4.Text = Battery4.lastEnergyContent + "mWh";
                }

                // rowToAdd is rebuilt for each slot, and each table gets its own array.
                string[] rowToAdd = null;

                // Table rows follow the skip flags like the chart points, so a settled slot's
                // table stops growing.
                if (!skipB1)
                {

                    // The columns are slot number, program time, program, status, voltage in
                    // volts, current, charge capacity, discharge capacity, energy and the
                    // wall-clock time. The order must match the table's column order. The voltage
                    // here uses Convert.ToString in the current culture, not the N3 format used in
                    // the log.
                    rowToAdd = new string[] {
                        "1",
                        Battery1.getProgramTime().ToString("hh\\:mm\\:ss"),
                        Battery1.getProgramProperName(),
                        Battery1.getStatusProperName(),
                        Convert.ToString(Convert.ToDouble(Battery1.Voltage) / 1000d),
                        Convert.ToString(Battery1.Current),
                        Convert.ToString(Battery1.getChargeCapIfTrue()),
                        Convert.ToString(Battery1.getDischargeCapIfTrue()),
                        Convert.ToString(Battery1.Energy),
                        now.ToString("HH:mm:ss") };

                    // Rows.Add takes params object[]; the string[] converts to object[], so each
                    // element fills one cell in column order.
                    tableB1.Rows.Add(rowToAdd);

                    // The table follows the newest row unless the user has scrolled it. Setting
                    // FirstDisplayedScrollingRowIndex can throw, for example when the table cannot
                    // show the row yet, and that exception is ignored so the refresh carries on.
                    if (!userHasScrolled1)
                    {
                        // RowCount - 1 is the last row's index, for example 4 after five rows.
                        try { tableB1.FirstDisplayedScrollingRowIndex = tableB1.RowCount - 1; }
                        catch (Exception) { }
                    }

                    // The columns are resized after every added row, so their widths follow the
                    // longest value shown so far.
                    tableB1.AutoResizeColumns();
                }

                // Slot 2's table row, built with the same ten columns and the same re-read time as
                // slot 1's.
                if (!skipB2)
                {
                    // A new array for slot 2, so the row already given to tableB1 is not reused.
                    rowToAdd = new string[] {
                        "2",
                        Battery2.getProgramTime().ToString("hh\\:mm\\:ss"),
                        Battery2.getProgramProperName(),
                        Battery2.getStatusProperName(),
                        Convert.ToString(Convert.ToDouble(Battery2.Voltage) / 1000d),
                        Convert.ToString(Battery2.Current),
                        Convert.ToString(Battery2.getChargeCapIfTrue()),
                        Convert.ToString(Battery2.getDischargeCapIfTrue()),
                        Convert.ToString(Battery2.Energy),
                        now.ToString("HH:mm:ss") };

                    // Adds slot 2's row; each slot has its own table.
                    tableB2.Rows.Add(rowToAdd);

                    // Slot 2 auto-scrolls independently of the other slots, through its own
                    // userHasScrolled2 flag.
                    if (!userHasScrolled2)
                    {
                        // Scrolls slot 2's table to its last row, ignoring any exception as for
                        // slot 1.
                        try { tableB2.FirstDisplayedScrollingRowIndex = tableB2.RowCount - 1; }
                        catch (Exception) { }
                    }

                    // Resizes slot 2's columns after the new row.
                    tableB2.AutoResizeColumns();
                }

                // Slot 3's table row, only when slot 3 is not skipped.
                if (!skipB3)
                {
                    // A new array for slot 3 with the slot number "3" in the first column.
                    rowToAdd = new string[] {
                        "3",
                        Battery3.getProgramTime().ToString("hh\\:mm\\:ss"),
                        Battery3.getProgramProperName(),
                        Battery3.getStatusProperName(),
                        Convert.ToString(Convert.ToDouble(Battery3.Voltage) / 1000d),
                        Convert.ToString(Battery3.Current),
                        Convert.ToString(Battery3.getChargeCapIfTrue()),
                        Convert.ToString(Battery3.getDischargeCapIfTrue()),
                        Convert.ToString(Battery3.Energy),
                        now.ToString("HH:mm:ss") };

                    // Adds slot 3's row to tableB3.
                    tableB3.Rows.Add(rowToAdd);

                    // Slot 3 uses its own scroll flag, userHasScrolled3.
                    if (!userHasScrolled3)
                    {
                        // Scrolls slot 3's table to its last row, ignoring any exception.
                        try { tableB3.FirstDisplayedScrollingRowIndex = tableB3.RowCount - 1; }
                        catch (Exception) { }
                    }

                    // Resizes slot 3's columns after the new row.
                    tableB3.AutoResizeColumns();
                }

                // Slot 4's table row, only when slot 4 is not skipped.
                if (!skipB4)
                {
                    // A new array for slot 4 with the slot number "4" in the first column.
                    rowToAdd = new string[] {
                        "4",
                        Battery4.getProgramTime().ToString("hh\\:mm\\:ss"),
                        Battery4.getProgramProperName(),
                        Battery4.getStatusProperName(),
                        Convert.ToString(Convert.ToDouble(Battery4.Voltage) / 1000d),
                        Convert.ToString(Battery4.Current),
                        Convert.ToString(Battery4.getChargeCapIfTrue()),
                        Convert.ToString(Battery4.getDischargeCapIfTrue()),
                        Convert.ToString(Battery4.Energy),
                        now.ToString("HH:mm:ss") };

                    // Adds slot 4's row to tableB4.
                    tableB4.Rows.Add(rowToAdd);

                    // Slot 4 uses its own scroll flag, userHasScrolled4.
                    if (!userHasScrolled4)
                    {
                        // Scrolls slot 4's table to its last row, ignoring any exception.
                        try { tableB4.FirstDisplayedScrollingRowIndex = tableB4.RowCount - 1; }
                        catch (Exception) { }
                    }

                    // Resizes slot 4's columns, the last step of a call with a sender.
                    tableB4.AutoResizeColumns();
                }
            }
        }
    }
}
