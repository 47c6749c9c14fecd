/*
 * Handles data received from a Communicator and resets the per-battery charts and tables for four
 * batteries. Each received message is parsed, after which the UI and header are refreshed.
 * resetData clears every series for batteries 1 to 4, replaces the Battery objects and restarts
 * each chart's time axis at the current moment. A font-fitting helper and a cell-border painter
 * support the form's layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Configurations;
using LiveCharts.Geared;
using System.Threading;

namespace UART_charger
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Scales the label's font so its text fills the label without overflowing. Example: a
        /// 100x20 label whose text measures 200x10 gives hRatio 2 and wRatio 0.5, so a 10pt font
        /// becomes 5pt.
        /// </summary>
        private void scaleFont(Label lab)
        {
            //Pass in the control as Label
            Image fakeImage = new Bitmap(1, 1);
            Graphics graphics = Graphics.FromImage(fakeImage);

            SizeF extent = graphics.MeasureString(lab.Text, lab.Font);

            float hRatio = lab.Height / extent.Height;
            float wRatio = lab.Width / extent.Width;
            // The smaller ratio is taken so the text fits in both width and height.
            float ratio = (hRatio < wRatio) ? hRatio : wRatio;

            float newSize = lab.Font.Size * ratio;
            lab.Font = new Font(lab.Font.FontFamily, newSize, lab.Font.Style);
            graphics.Dispose();
            fakeImage.Dispose();
        }

        private void tableLayoutPanelTotal_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Outlines every table cell in white as it is painted.
            e.Graphics.DrawRectangle(Pens.White, e.CellBounds);
        }

        public Communicator getCommunicator()
        {
            return myCommunicator;
        }

        private void OnReceiveStatusChanged(object sender, Communicator.ReceiveEventArgs e)
        {
            // Only receivedMessage is handled; other statuses do nothing here.
            switch (e.status)
            {
                case Communicator.ReceiveStatus.receivedMessage:
                    parseCOMInput(e.message);

                    // While battery 1 has no stored voltage values after parsing, the UI is
                    // refreshed twice, 100 ms apart, first with a null sender; the sleep blocks
                    // the calling thread.
                    if (B1VoltageValues.Count == 0)
                    {
                        refreshUI(null, e);
                        Thread.Sleep(100);
                        refreshUI(sender, e);
                    }
                    // The header is refreshed for every received message.
                    refreshHeaderData();
                    break;

            }
        }

        /// <summary>
        /// Clears all series for batteries 1 to 4, replaces their Battery objects and resets chart
        /// axes and tables.
        /// </summary>
        public void resetData()
        {
            B1VoltageValues.Clear();
            B1CurrentValues.Clear();
            B1ChargingCapacityValues.Clear();
            B1DischargingCapacityValues.Clear();
            B1DischargingCapacityValues.Clear();
            B1EnergyValues.Clear();

            B2VoltageValues.Clear();
            B2CurrentValues.Clear();
            B2ChargingCapacityValues.Clear();
            B2DischargingCapacityValues.Clear();
            B2DischargingCapacityValues.Clear();
            B2EnergyValues.Clear();

            B3VoltageValues.Clear();
            B3CurrentValues.Clear();
            B3ChargingCapacityValues.Clear();
            B3DischargingCapacityValues.Clear();
            B3DischargingCapacityValues.Clear();
            B3EnergyValues.Clear();

            B4VoltageValues.Clear();
            B4CurrentValues.Clear();
            B4ChargingCapacityValues.Clear();
            B4DischargingCapacityValues.Clear();
            B4DischargingCapacityValues.Clear();
            B4EnergyValues.Clear();

            Battery1 = new Battery();
            Battery2 = new Battery();
            Battery3 = new Battery();
            Battery4 = new Battery();

            // X axes use DateTime ticks, so each chart restarts with a one-second window beginning
            // now.
            long now = DateTime.Now.Ticks;
            B1Chart.AxisX[0].MinValue = now;
            B1Chart.AxisX[0].MaxValue = now + TimeSpan.FromSeconds(1).Ticks;

            B2Chart.AxisX[0].MinValue = now;
            B2Chart.AxisX[0].MaxValue = now + TimeSpan.FromSeconds(1).Ticks;

            B3Chart.AxisX[0].MinValue = now;
            B3Chart.AxisX[0].MaxValue = now + TimeSpan.FromSeconds(1).Ticks;

            B4Chart.AxisX[0].MinValue = now;
            B4Chart.AxisX[0].MaxValue = now + TimeSpan.FromSeconds(1).Ticks;

            Console.WriteLine(B1Chart.AxisY[0].FontFamily + ", " + B1Chart.AxisY[0].FontSize + ", " + B1Chart.AxisY[0].FontStyle);

            // Both Y axes of each chart start at zero.
            B1Chart.AxisY[0].MinValue = 0;
            B2Chart.AxisY[0].MinValue = 0;
            B3Chart.AxisY[0].MinValue = 0;
            B4Chart.AxisY[0].MinValue = 0;

            B1Chart.AxisY[1].MinValue = 0;
            B2Chart.AxisY[1].MinValue = 0;
            B3Chart.AxisY[1].MinValue = 0;
            B4Chart.AxisY[1].MinValue = 0;

            tableB1.Rows.Clear();
            tableB2.Rows.Clear();
            tableB3.Rows.Clear();
            tableB4.Rows.Clear();
        }
    }
}
