/*
 * Replaces the live serial feed with a semicolon-separated charger log file, and switches back to
 * live reception when called again. Each data row is parsed into per-slot string lists for the
 * tables and per-slot chart series, for four slots. Nothing on screen changes until the whole file
 * has been read and at least one row accepted. The button caption serves as the mode flag: its
 * text picks the branch, and each branch sets it at its end. A generic helper writes an object to
 * an XML file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using LiveCharts;
using LiveCharts.Geared;
using LiveCharts.Wpf;
using Microsoft.Win32;
using USB_Charger;

namespace UART_charger
{
	public partial class MainForm : Form
	{
        /// <summary>
        /// Uses loadLogfileButton.Text as its state. With "Load Logfile" it reads the file chosen
        /// in openFileDialog, replaces the chart values, battery readings, labels and tables, and
        /// then closes the serial port. With any other caption it clears the data and reopens the
        /// stored standard port. Every early return in the load branch leaves the previous data and
        /// the live connection as they were.
        /// </summary>
        public void loadLastLogFile()
        {
            // The literal must match the caption set at the end of the close branch exactly. Any
            // other caption sends the call to the else branch.
            if(loadLogfileButton.Text == "Load Logfile")
            {
                // A file is not loaded while loggingOn is set. The user has to stop logging and
                // call again.
                if(loggingOn == true)
                {
                    System.Windows.Forms.MessageBox.Show("Please stop the logging before opening a new file.", "Loggging is still active!", MessageBoxButtons.OK);
                }
                else
                {
                Stream trace = null;

				// All parsed data goes into these locals and reaches the form's fields only after
				// the loop finishes. A bad row or a read failure therefore discards the whole file
				// without touching what is shown. The string lists feed the tables and battery
				// readings; the GearedValues collections feed the charts.
				List<string> logDate = new List<string> { };
				List<string> logTime = new List<string> { };
				List<string> logProgramTime1 = new List<string> { };
				List<string> logProgram1 = new List<string> { };
				List<string> logStatus1 = new List<string> { };
				List<string> logVoltage1 = new List<string> { };
				List<string> logCurrent1 = new List<string> { };
				List<string> logLastChargingcapacity1 = new List<string> { };
				List<string> logLastDischargingcapacity1 = new List<string> { };
				List<string> logEnergy1 = new List<string> { };

				List<string> logProgramTime2 = new List<string> { };
				List<string> logProgram2 = new List<string> { };
				List<string> logStatus2 = new List<string> { };
				List<string> logVoltage2 = new List<string> { };
				List<string> logCurrent2 = new List<string> { };
				List<string> logLastChargingcapacity2 = new List<string> { };
				List<string> logLastDischargingcapacity2 = new List<string> { };
				List<string> logEnergy2 = new List<string> { };

				List<string> logProgramTime3 = new List<string> { };
				List<string> logProgram3 = new List<string> { };
				List<string> logStatus3 = new List<string> { };
				List<string> logVoltage3 = new List<string> { };
				List<string> logCurrent3 = new List<string> { };
				List<string> logLastChargingcapacity3 = new List<string> { };
				List<string> logLastDischargingcapacity3 = new List<string> { };
				List<string> logEnergy3 = new List<string> { };

				List<string> logProgramTime4 = new List<string> { };
				List<string> logProgram4 = new List<string> { };
				List<string> logStatus4 = new List<string> { };
				List<string> logVoltage4 = new List<string> { };
				List<string> logCurrent4 = new List<string> { };
				List<string> logLastChargingcapacity4 = new List<string> { };
				List<string> logLastDischargingcapacity4 = new List<string> { };
				List<string> logEnergy4 = new List<string> { };

				// There is one chart series per quantity per slot. Each point pairs the row's
				// timestamp with the column value divided by 1000, so a voltage column of 4150 is
				// plotted as 4.15.
				GearedValues<MeasureModel> logVoltageValues1 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logCurrentValues1 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logChargingCapacityValues1 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logDischargingCapacityValues1 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logEnergyValues1 = new GearedValues<MeasureModel>();

				GearedValues<MeasureModel> logVoltageValues2 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logCurrentValues2 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logChargingCapacityValues2 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logDischargingCapacityValues2 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logEnergyValues2 = new GearedValues<MeasureModel>();

				GearedValues<MeasureModel> logVoltageValues3 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logCurrentValues3 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logChargingCapacityValues3 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logDischargingCapacityValues3 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logEnergyValues3 = new GearedValues<MeasureModel>();

				GearedValues<MeasureModel> logVoltageValues4 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logCurrentValues4 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logChargingCapacityValues4 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logDischargingCapacityValues4 = new GearedValues<MeasureModel>();
				GearedValues<MeasureModel> logEnergyValues4 = new GearedValues<MeasureModel>();

				// Cancelling the dialog returns without any change.
				if (openFileDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						if ((trace = openFileDialog.OpenFile()) != null)
						{
							// The reader is also stored in the loggingReader field, and the loop
							// reads through that field. Disposing it at the end of the using block
							// also closes the stream returned by OpenFile.
							using (StreamReader reader = loggingReader = new StreamReader(trace))
							{
								while (!loggingReader.EndOfStream)
								{
									string line = loggingReader.ReadLine();
									// Columns are split on ';' only, with no quoting, so a field
									// containing ';' shifts every later column. Each slot takes 9
									// columns starting at 3, 12, 21 and 30 (program time, program,
									// status, voltage, current, charge, discharge, energy). Columns 2,
									// 11, 20 and 29, the slot names, are never read, so a row needs at
									// least 38 fields.
									string[] logValues = line.Split(';');

									DateTime dateTimeTemp = new DateTime();
									try
									{
										// Columns 0 and 1, joined by a space, must match the exact
										// pattern: two-digit day and month, a four-digit year, and
										// a 24-hour time with seconds. Single-digit parts fail to
										// parse.
										dateTimeTemp = DateTime.ParseExact(logValues[0] + " " + logValues[1], "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
									}
									catch (Exception e)
									{
										// A row whose timestamp fails to parse is skipped only if
										// it contains "Date", which lets a header line through.
										// Any other such row aborts the load with an error and no
										// changes. A line with fewer than two fields, a blank one
										// included, throws inside the same try and is handled the
										// same way.
										if (!line.Contains("Date"))
										{
											System.Windows.Forms.MessageBox.Show("File has invalid content!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
											return;
										}
										continue;
									}

									// Date and time strings are kept once for all slots. Only
									// logTime is used later, as the last table column.
									logDate.Add(logValues[0]);
									logTime.Add(logValues[1]);

									// From here on, a missing column throws
									// IndexOutOfRangeException and a non-numeric value makes
									// Convert throw FormatException. Both reach the outer catch,
									// which shows the exception and discards the file.
									logProgramTime1.Add(logValues[3]);

									logProgram1.Add(logValues[4]);
									logStatus1.Add(logValues[5]);
									logVoltage1.Add(logValues[6]);
									logCurrent1.Add(logValues[7]);
									logLastChargingcapacity1.Add(logValues[8]);
									logLastDischargingcapacity1.Add(logValues[9]);
									logEnergy1.Add(logValues[10]);

									logVoltageValues1.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[6].Replace(',', '.')) / 1000)
									});
									logCurrentValues1.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[7]) / 1000)
									});
									logChargingCapacityValues1.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[8]) / 1000)
									});
									logDischargingCapacityValues1.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[9]) / 1000)
									});
									logEnergyValues1.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[10]) / 1000)
									});

									// Slot 2 repeats the slot 1 steps on columns 12 to 19. Every
									// list gets exactly one entry per accepted row, so index i in
									// each list refers to the same file row.
									logProgramTime2.Add(logValues[12]);
									logProgram2.Add(logValues[13]);
									logStatus2.Add(logValues[14]);
									logVoltage2.Add(logValues[15]);
									logCurrent2.Add(logValues[16]);
									logLastChargingcapacity2.Add(logValues[17]);
									logLastDischargingcapacity2.Add(logValues[18]);
									logEnergy2.Add(logValues[19]);
									logVoltageValues2.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[15].Replace(',', '.')) / 1000)
									});
									logCurrentValues2.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[16]) / 1000)
									});
									logChargingCapacityValues2.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[17]) / 1000)
									});
									logDischargingCapacityValues2.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[18]) / 1000)
									});
									logEnergyValues2.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[19]) / 1000)
									});

									// Slot 3 uses columns 21 to 28, with the same steps and order
									// as slot 1.
									logProgramTime3.Add(logValues[21]);
									logProgram3.Add(logValues[22]);
									logStatus3.Add(logValues[23]);
									logVoltage3.Add(logValues[24]);
									logCurrent3.Add(logValues[25]);
									logLastChargingcapacity3.Add(logValues[26]);
									logLastDischargingcapacity3.Add(logValues[27]);
									logEnergy3.Add(logValues[28]);
									logVoltageValues3.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[24].Replace(',', '.')) / 1000)
									});
									logCurrentValues3.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[25]) / 1000)
									});
									logChargingCapacityValues3.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[26]) / 1000)
									});
									logDischargingCapacityValues3.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[27]) / 1000)
									});
									logEnergyValues3.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[28]) / 1000)
									});

									// Slot 4 uses columns 30 to 37. Column 37 is the highest index
									// read, which is why a row needs at least 38 fields.
									logProgramTime4.Add(logValues[30]);
									logProgram4.Add(logValues[31]);
									logStatus4.Add(logValues[32]);
									logVoltage4.Add(logValues[33]);
									logCurrent4.Add(logValues[34]);
									logLastChargingcapacity4.Add(logValues[35]);
									logLastDischargingcapacity4.Add(logValues[36]);
									logEnergy4.Add(logValues[37]);
									logVoltageValues4.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[33].Replace(',', '.')) / 1000)
									});
									logCurrentValues4.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[34]) / 1000)
									});
									logChargingCapacityValues4.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[35]) / 1000)
									});
									logDischargingCapacityValues4.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[36]) / 1000)
									});
									logEnergyValues4.Add(new MeasureModel
									{
										DateTime = dateTimeTemp,
										Value = new ObservableValue(Convert.ToDouble(logValues[37]) / 1000)
									});

								}
							}
						}
						else
						{
							// OpenFile returned null, so the method leaves without changes.
							return;
						}
					}
					catch (Exception ex)
					{
						// The full exception text, stack trace included, is shown. The form's
						// fields are assigned only after this block, so the charts and tables keep
						// their previous content.
						System.Windows.Forms.MessageBox.Show(ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
				else
				{
					return;
				}

				// A file without a data row, only a header or nothing at all, is refused like one
				// with an invalid row, before anything on screen changes.
				if (logVoltageValues1.Count == 0)
				{
					System.Windows.Forms.MessageBox.Show("File has invalid content!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				//set chartValues
				B1VoltageValues = logVoltageValues1;
				B1CurrentValues = logCurrentValues1;
				B1ChargingCapacityValues = logChargingCapacityValues1;
				B1DischargingCapacityValues = logDischargingCapacityValues1;
				B1EnergyValues = logEnergyValues1;

				B2VoltageValues = logVoltageValues2;
				B2CurrentValues = logCurrentValues2;
				B2ChargingCapacityValues = logChargingCapacityValues2;
				B2DischargingCapacityValues = logDischargingCapacityValues2;
				B2EnergyValues = logEnergyValues2;

				B3VoltageValues = logVoltageValues3;
				B3CurrentValues = logCurrentValues3;
				B3ChargingCapacityValues = logChargingCapacityValues3;
				B3DischargingCapacityValues = logDischargingCapacityValues3;
				B3EnergyValues = logEnergyValues3;

				B4VoltageValues = logVoltageValues4;
				B4CurrentValues = logCurrentValues4;
				B4ChargingCapacityValues = logChargingCapacityValues4;
				B4DischargingCapacityValues = logDischargingCapacityValues4;
				B4EnergyValues = logEnergyValues4;

				B1Chart.Series[0].Values = B1VoltageValues;
				B1Chart.Series[1].Values = B1CurrentValues;
				B1Chart.Series[2].Values = B1ChargingCapacityValues;
				B1Chart.Series[3].Values = B1DischargingCapacityValues;
				B1Chart.Series[4].Values = B1EnergyValues;

				B2Chart.Series[0].Values = B2VoltageValues;
				B2Chart.Series[1].Values = B2CurrentValues;
				B2Chart.Series[2].Values = B2ChargingCapacityValues;
				B2Chart.Series[3].Values = B2DischargingCapacityValues;
				B2Chart.Series[4].Values = B2EnergyValues;

				B3Chart.Series[0].Values = B3VoltageValues;
				B3Chart.Series[1].Values = B3CurrentValues;
				B3Chart.Series[2].Values = B3ChargingCapacityValues;
				B3Chart.Series[3].Values = B3DischargingCapacityValues;
				B3Chart.Series[4].Values = B3EnergyValues;

				B4Chart.Series[0].Values = B4VoltageValues;
				B4Chart.Series[1].Values = B4CurrentValues;
				B4Chart.Series[2].Values = B4ChargingCapacityValues;
				B4Chart.Series[3].Values = B4DischargingCapacityValues;
				B4Chart.Series[4].Values = B4EnergyValues;


				// The file holds at least one row, checked above. The x-axis spans from the first
				// to the last logged timestamp, in DateTime ticks.
				B1Chart.AxisX[0].MinValue = B1VoltageValues.ElementAt(0).DateTime.Ticks;
				// With a single data row, the minimum and maximum are the same tick value.
				B1Chart.AxisX[0].MaxValue = B1VoltageValues.Last().DateTime.Ticks;
				B2Chart.AxisX[0].MinValue = B2VoltageValues.ElementAt(0).DateTime.Ticks;
				B2Chart.AxisX[0].MaxValue = B2VoltageValues.Last().DateTime.Ticks;
				B3Chart.AxisX[0].MinValue = B3VoltageValues.ElementAt(0).DateTime.Ticks;
				B3Chart.AxisX[0].MaxValue = B3VoltageValues.Last().DateTime.Ticks;
				B4Chart.AxisX[0].MinValue = B4VoltageValues.ElementAt(0).DateTime.Ticks;
				B4Chart.AxisX[0].MaxValue = B4VoltageValues.Last().DateTime.Ticks;


				// New Battery objects are created for display, named B1 to B4, and filled from the
				// last row of each slot.
				Battery1 = new Battery();
				Battery1.Name = "B1";
				Battery2 = new Battery();
				Battery2.Name = "B2";
				Battery3 = new Battery();
				Battery3.Name = "B3";
				Battery4 = new Battery();
				Battery4.Name = "B4";

				try
				{
					// If a conversion throws, the empty catch swallows it. Properties already
					// assigned keep their new values, and the rest keep whatever the Battery
					// constructor set. Voltage goes through a double first so a decimal string is
					// accepted. Convert.ToInt32 then rounds to the nearest integer with ties to
					// even, so 4150.5 becomes 4150.
					Battery1.program = logProgram1.Last();
					Battery1.status = logStatus1.Last();
					Battery1.voltage = Convert.ToInt32(Convert.ToDouble(logVoltage1.Last().Replace(',', '.')));
					Battery1.current = Convert.ToInt32(logCurrent1.Last());
					Battery1.energy = Convert.ToInt32(logEnergy1.Last());
					Battery1.lastChargeCapacity = Convert.ToInt32(logLastChargingcapacity1.Last());
					Battery1.lastDischargeCapacity = Convert.ToInt32(logLastDischargingcapacity1.Last());
				}
				catch (Exception ex) { };

				try
				{
					// Slot 2 follows the slot 1 steps. A failure here does not affect the other
					// batteries, because each slot has its own try.
					Battery2.program = logProgram2.Last();
					Battery2.status = logStatus2.Last();
					Battery2.voltage = Convert.ToInt32(Convert.ToDouble(logVoltage2.Last().Replace(',', '.')));
					Battery2.current = Convert.ToInt32(logCurrent2.Last());
					Battery2.energy = Convert.ToInt32(logEnergy2.Last());
					Battery2.lastChargeCapacity = Convert.ToInt32(logLastChargingcapacity2.Last());
					Battery2.lastDischargeCapacity = Convert.ToInt32(logLastDischargingcapacity2.Last());
				}
				catch (Exception ex) { };

				try
				{
					// Slot 3 is filled the same way, from its own last-row strings.
					Battery3.program = logProgram3.Last();
					Battery3.status = logStatus3.Last();
					Battery3.voltage = Convert.ToInt32(Convert.ToDouble(logVoltage3.Last().Replace(',', '.')));
					Battery3.current = Convert.ToInt32(logCurrent3.Last());
					Battery3.energy = Convert.ToInt32(logEnergy3.Last());
					Battery3.lastChargeCapacity = Convert.ToInt32(logLastChargingcapacity3.Last());
					Battery3.lastDischargeCapacity = Convert.ToInt32(logLastDischargingcapacity3.Last());
				}
				catch (Exception ex) { };

				try
				{
					// Slot 4 is filled the same way, from its own last-row strings.
					Battery4.program = logProgram4.Last();
					Battery4.status = logStatus4.Last();
					Battery4.voltage = Convert.ToInt32(Convert.ToDouble(logVoltage4.Last().Replace(',', '.')));
					Battery4.current = Convert.ToInt32(logCurrent4.Last());
					Battery4.energy = Convert.ToInt32(logEnergy4.Last());
					Battery4.lastChargeCapacity = Convert.ToInt32(logLastChargingcapacity4.Last());
					Battery4.lastDischargeCapacity = Convert.ToInt32(logLastDischargingcapacity4.Last());
				}
				catch (Exception ex) { };

				// The labels read the Battery members and helpers. Voltage is divided by 1000 and
				// suffixed "V", so 4150 shows as 4.15V. Current, energy and capacities are shown
				// unscaled with their unit suffixes. The hh\:mm pattern prints two-digit hours and
				// minutes.
				programLabel1.Text = Battery1.getProgramProperName();
				statusLabel1.Text = Battery1.getStatusProperName();
				voltageLabel1.Text = (Convert.ToDouble(Battery1.Voltage) / 1000) + "V";
				currentLabel1.Text = Battery1.Current + "mA";
				timeLabel1.Text = Battery1.getProgramTime().ToString(@"hh\:mm");
				energyLabel1.Text = Battery1.Energy + "mWh";
				chargeLabel1.Text = Battery1.getChargeCapIfTrue() + "mAh";
				dischargeLabel1.Text = Battery1.getDischargeCapIfTrue() + "mAh";

				// Slot 2 labels use the same formatting as slot 1.
				programLabel2.Text = Battery2.getProgramProperName();
				statusLabel2.Text = Battery2.getStatusProperName();
				voltageLabel2.Text = (Convert.ToDouble(Battery2.Voltage) / 1000) + "V";
				currentLabel2.Text = Battery2.Current + "mA";
				timeLabel2.Text = Battery2.getProgramTime().ToString(@"hh\:mm");
				energyLabel2.Text = Battery2.Energy + "mWh";
				chargeLabel2.Text = Battery2.getChargeCapIfTrue() + "mAh";
				dischargeLabel2.Text = Battery2.getDischargeCapIfTrue() + "mAh";

				// Slot 3 labels use the same formatting as slot 1.
				programLabel3.Text = Battery3.getProgramProperName();
				statusLabel3.Text = Battery3.getStatusProperName();
				voltageLabel3.Text = (Convert.ToDouble(Battery3.Voltage) / 1000) + "V";
				currentLabel3.Text = Battery3.Current + "mA";
				timeLabel3.Text = Battery3.getProgramTime().ToString(@"hh\:mm");
				energyLabel3.Text = Battery3.Energy + "mWh";
				chargeLabel3.Text = Battery3.getChargeCapIfTrue() + "mAh";
				dischargeLabel3.Text = Battery3.getDischargeCapIfTrue() + "mAh";

				// Slot 4 labels use the same formatting as slot 1.
				programLabel4.Text = Battery4.getProgramProperName();
				statusLabel4.Text = Battery4.getStatusProperName();
				voltageLabel4.Text = (Convert.ToDouble(Battery4.Voltage) / 1000) + "V";
				currentLabel4.Text = Battery4.Current + "mA";
				timeLabel4.Text = Battery4.getProgramTime().ToString(@"hh\:mm");
				energyLabel4.Text = Battery4.Energy + "mWh";
				chargeLabel4.Text = Battery4.getChargeCapIfTrue() + "mAh";
				dischargeLabel4.Text = Battery4.getDischargeCapIfTrue() + "mAh";

				//set table values
				tableB1.Rows.Clear();
				// All four tables are emptied first, so rows from an earlier file or the live
				// session do not stay below the new ones.
				tableB2.Rows.Clear();
				tableB3.Rows.Clear();
				tableB4.Rows.Clear();

				try
				{
					// Rows are bounded by this slot's own list count, but logTime is shared
					// across slots. All lists receive one entry per accepted
					// line, so their counts match. Any exception stops the rest of this table
					// silently.
					for (int i = 0; i < logVoltage1.Count; i++)
					{
                        // Each row starts with the slot number as text, followed by the slot's raw
                        // strings as read, with the time of day last. The table's columns must be
                        // in this order.
                        string[] row = { "1", logProgramTime1[i], logProgram1[i], logStatus1[i], logVoltage1[i], logCurrent1[i], logLastChargingcapacity1[i], logLastDischargingcapacity1[i], logEnergy1[i], logTime[i] };
                        tableB1.Rows.Add(row);
					}
				}
				catch (Exception ex) { };

				try
				{
					// Slot 2 fills its table the same way as slot 1.
					for (int i = 0; i < logVoltage2.Count; i++)
					{
                        string[] row = { "2", logProgramTime2[i], logProgram2[i], logStatus2[i], logVoltage2[i], logCurrent2[i], logLastChargingcapacity2[i], logLastDischargingcapacity2[i], logEnergy2[i], logTime[i] };
                        tableB2.Rows.Add(row);
					}
				}
				catch (Exception ex) { };

				try
				{
					// Slot 3 fills its table the same way as slot 1.
					for (int i = 0; i < logVoltage3.Count; i++)
					{
                        string[] row = { "3", logProgramTime3[i], logProgram3[i], logStatus3[i], logVoltage3[i], logCurrent3[i], logLastChargingcapacity3[i], logLastDischargingcapacity3[i], logEnergy3[i], logTime[i] };
                        tableB3.Rows.Add(row);
					}
				}
				catch (Exception ex) { };

				try
				{
					// Slot 4 fills its table the same way as slot 1.
					for (int i = 0; i < logVoltage4.Count; i++)
					{
                        string[] row = { "4", logProgramTime4[i], logProgram4[i], logStatus4[i], logVoltage4[i], logCurrent4[i], logLastChargingcapacity4[i], logLastDischargingcapacity4[i], logEnergy4[i], logTime[i] };
                        tableB4.Rows.Add(row);
					}
				}
				catch (Exception ex) { };

				// The serial connection is stopped and closed only after a file has been shown.
				// Reception therefore stays live on every early return above.
				myCommunicator.stopReceiving();
				myCommunicator.closeCurrentPort();

                graphRefreshTimer.Stop();
                // Stopping the graph timer and changing the caption puts the form in file mode.
                // The next call takes the close branch.
                loadLogfileButton.Text = "Close Logfile";
                }
            }
            else
            {
                // Closing the log clears the data and builds a new communicator. If a standard
                // port is saved, it opens that port, clears the data again, sets refreshUIActive,
                // starts receiving and restarts the graph timer.
                resetData();

                try
                {
                    reinitCommunicator();
                    // When the StandardPort setting is empty, no port is opened and the graph
                    // timer stays stopped.
                    if (USB_Charger.Properties.Settings.Default["StandardPort"].ToString() != "")
                    {
                        myCommunicator.openPort(USB_Charger.Properties.Settings.Default["StandardPort"].ToString());
                        resetData();
                        refreshUIActive = true;
                        myCommunicator.startReceiving();

                        //UI reset graph
                        graphRefreshTimer.Start();
                    }
                }catch(Exception ex) { }



                // The caption is reset even when reopening the port threw and the exception was
                // swallowed. In that case the form is back in load mode with no live reception.
                loadLogfileButton.Text = "Load Logfile";
            }
        }

		/// <summary>
		/// Serializes objectToWrite into filePath with an XmlSerializer for T. The file is created
		/// or overwritten, or added to at its end when append is true, which places a second XML
		/// document after any earlier one. The writer is closed in finally even when serialization
		/// throws, and the exception still reaches the caller. The new() constraint matches
		/// XmlSerializer's need for a parameterless constructor.
		/// </summary>
		public static void WriteToXmlFile<T>(string filePath, T objectToWrite, bool append = false) where T : new()
		{
			TextWriter writer = null;
			try
			{
				var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
				writer = new StreamWriter(filePath, append);
				serializer.Serialize(writer, objectToWrite);
			}
			finally
			{
				// writer stays null when the StreamWriter constructor throws, for example on a
				// missing directory. The null check keeps Close from raising a
				// NullReferenceException that would replace the original exception.
				if (writer != null)
					writer.Close();
			}
		}
	}
}
