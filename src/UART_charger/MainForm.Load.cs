/*
 * Sets up the main window when it loads. It reads a window title and eight integer capture
 * settings from an INI file, fixes the window size, and then gives each of four charts (B1 to B4)
 * an identical live plot. Each chart gets five line series bound to per-slot GearedValues
 * collections of MeasureModel, a hidden time X axis measured in DateTime ticks, and two Y axes,
 * one left and one right. The value collections are created only while still null, so data already
 * collected is kept and bound to the new series. The closing block turns off animations and
 * tooltips and pins both Y axes of every chart to start at zero, which depends on those axes
 * having been added earlier.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using LiveCharts;
using LiveCharts.Geared;
using LiveCharts.Configurations;
using LiveCharts.Wpf;
using IniParser;
using IniParser.Model;
using Brushes = System.Windows.Media.Brushes;

namespace UART_charger
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Form load handler: reads title and capture margins from the settings file, then builds
        /// the same five-series layout on each of the four slot charts. The order matters:
        /// liveTicks is taken once in the first chart block and reused by the other three, so all
        /// four X axes start at the same tick.
        /// </summary>
        void MainForm_Load(object sender, EventArgs e)
        {
            //Read initial variables from 'variables.ini'

            try
            {
                // The path is relative, so it is resolved against the process's current working
                // directory, which need not be the folder holding the executable.
                var parser = new FileIniDataParser();
                IniData varData = parser.ReadFile("files\\variables.ini");

                // The title is built from two keys in the Names section joined by a spaced hyphen,
                // so chargerName "A" and progName "B" give the title "A - B".
                string chargerName = varData["Names"]["chargerName"];
                string progName = varData["Names"]["progName"];
                this.Text = chargerName + " - " + progName;

                printAreaCutOffX = Convert.ToInt32(varData["Parameters"]["printAreaCutOffX"]); // After how many pixel to cut in X
                printAreaCutOffY = Convert.ToInt32(varData["Parameters"]["printAreaCutOffY"]); // After how many pixel to cut in Y
                // Each value passes through Convert.ToInt32, which returns 0 for a null string and
                // throws FormatException for non-numeric text. A throw jumps to the catch, and
                // every field after the failing line keeps its previous value.
                printAreaStartX = Convert.ToInt32(varData["Parameters"]["printAreaStartX"]);
                printAreaStartY = Convert.ToInt32(varData["Parameters"]["printAreaStartY"]);
                screenLocationMarginX = Convert.ToInt32(varData["Parameters"]["screenLocationMarginX"]);
                screenLocationMarginY = Convert.ToInt32(varData["Parameters"]["screenLocationMarginY"]);
                screenLocationStartX = Convert.ToInt32(varData["Parameters"]["screenLocationStartX"]);
                screenLocationStartY = Convert.ToInt32(varData["Parameters"]["screenLocationStartY"]);

            }
            catch(Exception ex)
            {
                // Any exception from opening, parsing or converting lands here. Only the title is
                // replaced. Settings fields assigned before the failing line keep their new
                // values, and the rest keep whatever they held before.
                this.Text = "MIROTOR - USB Charger"; //Default name in case of exception
            }

            // The size is set after the settings block and does not depend on it. The Sizable
            // border lets the user resize the window from this 958 by 568 start.
            this.Size = new Size(958, 568);
            this.FormBorderStyle = FormBorderStyle.Sizable;

            //Initialize  Measurement variables

            if (B1VoltageValues == null)
            {
                // Quality.Highest sets the geared collection to its top quality level. The null
                // check on the voltage collection guards all five, so the five are created
                // together and meant to be kept together. When they already exist, their points
                // carry over into the series built below.
                B1VoltageValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B1CurrentValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B1ChargingCapacityValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B1DischargingCapacityValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B1EnergyValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
            }

            //Draw chart1
            B1Chart.Series = new SeriesCollection
            {
                new GLineSeries
                {
                    // PointGeometrySize 0 draws no point markers, and LineSmoothness 0 joins
                    // points with straight segments. ScalesYAt is an index into AxisY: voltage and
                    // current use 0, the left axis, while both capacities and energy use 1, the
                    // right axis. Those axes are added only after the series are built, so the two
                    // AxisY.Add calls must stay in left-then-right order for the indices to match.
                    Title = "Voltage",
                    Values = B1VoltageValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Blue,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 0
                },
                new GLineSeries
                {
                    Title = "Current",
                    Values = B1CurrentValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Red,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 0
                },
                new GLineSeries
                {
                    Title = "Charging Capacity",
                    Values = B1ChargingCapacityValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Green,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1
                },
                new GLineSeries
                {
                    Title = "Discharging Capacity",
                    Values = B1DischargingCapacityValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Orange,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1
                },
                new GLineSeries
                {
                    Title = "Energy",
                    Values = B1EnergyValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = (System.Windows.Media.Brush)brushConverter.ConvertFromString(chartYellow),
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1
                },
            };


            //Modify the X axis so it's time units in secs/mins format and not UNIX format (like in the code example)
            B1Chart.AxisX.Add(new Axis
            {
                LabelFormatter = value => new System.DateTime((long)(value)).ToString("hh:mm:ss"), //Also present time next to itself
            });
            // The labels are hidden, so the hh:mm:ss formatter shows nothing while this stays
            // false. If the labels are turned on, hh is the 12-hour hour, so a value of 0 ticks
            // would read 12:00:00.
            B1Chart.AxisX[0].ShowLabels = false;
            // DateTime ticks (100 ns units), because the X values and the label formatter both
            // treat the axis value as a tick count.
            long liveTicks = System.DateTime.Now.Ticks;
            // The starting window is one second wide. TimeSpan.FromSeconds(1).Ticks is 10,000,000,
            // so with liveTicks = T the axis runs from T to T + 10,000,000.
            B1Chart.AxisX[0].MinValue = liveTicks;
            B1Chart.AxisX[0].MaxValue = liveTicks + TimeSpan.FromSeconds(1).Ticks;
            // This becomes AxisY[0] on the left side, and series with ScalesYAt = 0 are drawn
            // against it.
            B1Chart.AxisY.Add(new Axis
            {
                Position = AxisPosition.LeftBottom
            });
            // This becomes AxisY[1] on the right side, used by the capacity and energy series.
            B1Chart.AxisY.Add(new Axis
            {
                Position = AxisPosition.RightTop
            });

            //////////////////////////////////////
            if (B2VoltageValues == null)
            {
                // Slot 2's collections are checked and created on their own, so each slot keeps or
                // starts its data independently of the others.
                B2VoltageValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B2CurrentValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B2ChargingCapacityValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B2DischargingCapacityValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B2EnergyValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
            }
            //Draw chart2
            B2Chart.Series = new SeriesCollection
            {
                new GLineSeries
                {
                    // This is the same five-series layout as slot 1, bound to slot 2's
                    // collections. As in every slot, the energy color is parsed from the
                    // chartYellow string through brushConverter rather than taken from the Brushes
                    // class.
                    Title = "Voltage",
                    Values = B2VoltageValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Blue,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 0
                },
                new GLineSeries
                {
                    Title = "Current",
                    Values = B2CurrentValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Red,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 0
                },
                new GLineSeries
                {
                    Title = "Charging Capacity",
                    Values = B2ChargingCapacityValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Green,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1
                },
                new GLineSeries
                {
                    Title = "Discharging Capacity",
                    Values = B2DischargingCapacityValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Orange,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1
                },
                new GLineSeries
                {
                    Title = "Energy",
                    Values = B2EnergyValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = (System.Windows.Media.Brush)brushConverter.ConvertFromString(chartYellow),
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1
                },
            };

            //Modify the X axis so it's time units in secs/mins format and not UNIX format (like in the code example)
            B2Chart.AxisX.Add(new Axis
            {
                DisableAnimations = true,
                LabelFormatter = value => new System.DateTime((long)(value)).ToString("hh:mm:ss"), //Also present time next to itself
            });
            // Slot 2 reuses liveTicks from the first block, so its starting window lines up
            // exactly with slot 1's.
            B2Chart.AxisX[0].ShowLabels = false;
            B2Chart.AxisX[0].MinValue = liveTicks;
            B2Chart.AxisX[0].MaxValue = liveTicks + TimeSpan.FromSeconds(1).Ticks;
            // The Y axes are added in the same order as slot 1, so ScalesYAt 0 and 1 refer to the
            // left and right axes on every chart.
            B2Chart.AxisY.Add(new Axis
            {
                Position = AxisPosition.LeftBottom
            });
            B2Chart.AxisY.Add(new Axis
            {
                Position = AxisPosition.RightTop,
            });

            //////////////////////////////////////

            if (B3VoltageValues == null)
            {
                // Slot 3 follows the same create-once pattern, using its own five fields.
                B3VoltageValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B3CurrentValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B3ChargingCapacityValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B3DischargingCapacityValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B3EnergyValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
            }
            //Draw chart3
            B3Chart.Series = new SeriesCollection
            {
                new GLineSeries
                {
                    // Voltage and current again share the left axis, and the other three series
                    // share the right. A change to series order, colors or axis indices has to be
                    // repeated in all four blocks to keep the charts alike.
                    Title = "Voltage",
                    Values = B3VoltageValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Blue,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 0
                },
                new GLineSeries
                {
                    Title = "Current",
                    Values = B3CurrentValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Red,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 0
                },
                new GLineSeries
                {
                    Title = "Charging Capacity",
                    Values = B3ChargingCapacityValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Green,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1
                },
                new GLineSeries
                {
                    Title = "Discharging Capacity",
                    Values = B3DischargingCapacityValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Orange,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1
                },
                new GLineSeries
                {
                    Title = "Energy",
                    Values = B3EnergyValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = (System.Windows.Media.Brush)brushConverter.ConvertFromString(chartYellow),
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1
                },
            };

            //Modify the X axis so it's time units in secs/mins format and not UNIX format (like in the code example)
            B3Chart.AxisX.Add(new Axis
            {
                DisableAnimations = true,
                LabelFormatter = value => new System.DateTime((long)(value)).ToString("hh:mm:ss"), //Also present time next to itself
            });
            B3Chart.AxisX[0].ShowLabels = false;
            B3Chart.AxisX[0].MinValue = liveTicks;
            B3Chart.AxisX[0].MaxValue = liveTicks + TimeSpan.FromSeconds(1).Ticks;
            // Slot 3's axes follow the same left-then-right order, which the MinValue lines at the
            // end of the method index into.
            B3Chart.AxisY.Add(new Axis
            {
                Position = AxisPosition.LeftBottom
            });
            B3Chart.AxisY.Add(new Axis
            {
                Position = AxisPosition.RightTop
            });

            //////////////////////////////////////
            if (B4VoltageValues == null)
            {
                // Slot 4's collections are created on the same null condition as the other slots.
                B4VoltageValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B4CurrentValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B4ChargingCapacityValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B4DischargingCapacityValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
                B4EnergyValues = new GearedValues<MeasureModel>().WithQuality(Quality.Highest);
            }
            //Draw chart4
            B4Chart.Series = new SeriesCollection
            {
                new GLineSeries
                {
                    // Slot 4 binds its five fields in the same order and with the same styling, so
                    // all four legends list the series identically.
                    Title = "Voltage",
                    Values = B4VoltageValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Blue,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 0
                },
                new GLineSeries
                {
                    Title = "Current",
                    Values = B4CurrentValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Red,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 0
                },
                new GLineSeries
                {
                    Title = "Charging Capacity",
                    Values = B4ChargingCapacityValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Green,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1
                },
                new GLineSeries
                {
                    Title = "Discharging Capacity",
                    Values = B4DischargingCapacityValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = Brushes.Orange,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1
                },
                new GLineSeries
                {
                    Title = "Energy",
                    Values = B4EnergyValues,
                    PointGeometrySize = 0,
                    StrokeThickness = 2,
                    LineSmoothness = 0,
                    Stroke = (System.Windows.Media.Brush)brushConverter.ConvertFromString(chartYellow),
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1
                },
            };

            //Modify the X axis so it's time units in secs/mins format and not UNIX format (like in the code example)
            B4Chart.AxisX.Add(new Axis
            {
                DisableAnimations = true,
                LabelFormatter = value => new System.DateTime((long)(value)).ToString("hh:mm:ss"), //Also present time next to itself
            });
            // Slots 2 to 4 set DisableAnimations on their X axis object, which slot 1's X axis
            // does not. Slot 1 relies on the chart-level setting applied just below.
            B4Chart.AxisX[0].ShowLabels = false;
            B4Chart.AxisX[0].MinValue = liveTicks;
            B4Chart.AxisX[0].MaxValue = liveTicks + TimeSpan.FromSeconds(1).Ticks;
            B4Chart.AxisY.Add(new Axis
            {
                Position = AxisPosition.LeftBottom
            });
            B4Chart.AxisY.Add(new Axis
            {
                Position = AxisPosition.RightTop
            });
            //////////////////////////////////////

            B1Chart.DisableAnimations = true;
            // Together with the B1 line above, this disables animations on all four charts, so
            // each new live point is drawn at once instead of being animated.
            B2Chart.DisableAnimations = true;
            B3Chart.DisableAnimations = true;
            B4Chart.DisableAnimations = true;

            B1Chart.DataTooltip = null; //The code makes a tooltip but it is anoying (to me) and doesn't look nice, this deletes it
            // The remaining three charts also get a null DataTooltip, so none of the four shows a
            // tooltip.
            B2Chart.DataTooltip = null;
            B3Chart.DataTooltip = null;
            B4Chart.DataTooltip = null;
            // Fixing only MinValue keeps the bottom of the left axis at zero, while its top still
            // follows the data. This has to run after the AxisY.Add calls above, because without
            // them index 0 would point past the end of the axis list.
            B1Chart.AxisY[0].MinValue = 0;
            B2Chart.AxisY[0].MinValue = 0;
            B3Chart.AxisY[0].MinValue = 0;
            B4Chart.AxisY[0].MinValue = 0;
            // The right axis, used by charging capacity, discharging capacity and energy, is also
            // pinned to zero at the bottom on every chart. Its top is left to follow the data, as
            // on the left axis.
            B1Chart.AxisY[1].MinValue = 0;
            B2Chart.AxisY[1].MinValue = 0;
            B3Chart.AxisY[1].MinValue = 0;
            B4Chart.AxisY[1].MinValue = 0;
        }

    }

}
