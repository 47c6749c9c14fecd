/*
 * Drives the charger's main window through its real controls and checks what the user would see.
 * The tests cover enlarging and restoring a slot, switching between graphs and value tables,
 * swapping the background colours, opening help, and confirming a quit while logging. Each test
 * runs its body inside Ui.Run and opens a MainForm. It then fires clicks through the private
 * helpers and checks sizes, visibility, fonts, colours and resource images. The last test first
 * creates a Charger on the port name that the form is then opened with.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace UART_charger.Tests
{
    public class ViewTests
    {
        /// <summary>
        /// Looks up a static property by name on the USB_Charger.Properties.Resources type in
        /// MainForm's assembly. The tests compare the result by reference against a PictureBox's
        /// current image.
        /// </summary>
        private static object Icon(string name)
        {
            return typeof(MainForm).Assembly.GetType("USB_Charger.Properties.Resources").GetProperty(name, Ui.All).GetValue(null);
        }

        /// <summary>
        /// Clicks the named toolbar button through PerformClick, then calls Ui.Pump(100) so the
        /// assertions come after that step.
        /// </summary>
        private static void Click(MainForm form, string button)
        {
            Ui.Get<ToolStripButton>(form, button).PerformClick();
            Ui.Pump(100);
        }

        /// <summary>
        /// Builds the control name from the slot, so slot 3 targets "pictureBox3". It invokes
        /// OnClick through Ui.Call instead of sending a mouse event.
        /// </summary>
        private static void ClickIcon(MainForm form, int slot)
        {
            Ui.Call(Ui.Get<PictureBox>(form, "pictureBox" + slot), "OnClick", EventArgs.Empty);
            Ui.Pump(100);
        }

        [Fact]
        public void EnlargingASlotFillsTheChartAreaAndAgainRestoresTheGrid()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.Open();
                // The layout area is read once, before any enlarging, and every size threshold
                // below is measured against it.
                Rectangle area = Ui.Get<TableLayoutPanel>(form, "tableLayoutPanelTotal").ClientRectangle;
                Panel panel1 = Ui.Get<Panel>(form, "panel1");

                ClickIcon(form, 1);

                // Enlarged means more than 90% of the area in both directions. With integer
                // division, an 800-pixel-wide area gives 800*9/10 = 720, so panel1 must be wider
                // than 720.
                Assert.True(panel1.Width > area.Width * 9 / 10 && panel1.Height > area.Height * 9 / 10);
                Assert.False(Ui.Get<Panel>(form, "panel2").Visible);
                // When enlarged, the slot's voltage label grows to size 11 and its icon becomes
                // the minimize image.
                Assert.Equal(11, Ui.Get<Label>(form, "voltageLabel1").Font.Size);
                Assert.Same(Icon("minimize2"), Ui.Get<PictureBox>(form, "pictureBox1").Image);

                // A second click on the same icon undoes the enlargement. The panel then drops
                // below 60% of the area, the other slots reappear, and the font and icon return to
                // 6 and maximize2.
                ClickIcon(form, 1);

                Assert.True(panel1.Width < area.Width * 6 / 10 && panel1.Height < area.Height * 6 / 10);
                Assert.True(Ui.Get<Panel>(form, "panel2").Visible);
                Assert.Equal(6, Ui.Get<Label>(form, "voltageLabel1").Font.Size);
                Assert.Same(Icon("maximize2"), Ui.Get<PictureBox>(form, "pictureBox1").Image);

                // A click on a chart does the same for its slot, which goes back to its own cell.
                Panel panel4 = Ui.Get<Panel>(form, "panel4");
                var chart = Ui.Get<Control>(form, "B4Chart");
                Ui.Call(chart, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Ui.Pump(100);
                // Subtracting panel4's margin from its offset must give (0,0), so the enlarged
                // slot starts at the area's top-left corner.
                Assert.Equal(new Point(0, 0), new Point(panel4.Left - area.Left, panel4.Top - area.Top) - new Size(panel4.Margin.Left, panel4.Margin.Top));
                Assert.True(panel4.Width > area.Width * 9 / 10);
                Ui.Call(chart, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Ui.Pump(100);
                // After the second chart click, panel4 lies past the area's midpoint on both axes,
                // back in its lower-right cell.
                Assert.True(panel4.Left > area.Width / 2 && panel4.Top > area.Height / 2);
            });
        }

        [Fact]
        public void ValuesReplaceTheGraphsAndAnEnlargedSlotsTableIsShownAlone()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.Open();
                var values = Ui.Get<TableLayoutPanel>(form, "tableLayoutPanelValues");

                // Switching to values shows the tables and hides the chart grid and legend. It
                // also relabels the button "View Graphs".
                Click(form, "valueGraphSwitchButton");

                Assert.True(values.Visible);
                Assert.False(Ui.Get<TableLayoutPanel>(form, "tableLayoutPanelTotal").Visible);
                Assert.False(Ui.Get<TableLayoutPanel>(form, "tableLayoutPanelLegend").Visible);
                Assert.Equal("View Graphs", Ui.Get<ToolStripButton>(form, "valueGraphSwitchButton").Text);
                Assert.All(new[] { 1, 2, 3, 4 }, n => Assert.True(Ui.Get<DataGridView>(form, "tableB" + n).Visible));

                // Slot 3 is enlarged while in graph view and the view is switched again. This
                // shows that the enlargement carries over to the tables, so tableB3 alone is shown
                // and fills over 90% of the values panel.
                Click(form, "valueGraphSwitchButton");
                ClickIcon(form, 3);
                Click(form, "valueGraphSwitchButton");

                var table3 = Ui.Get<DataGridView>(form, "tableB3");
                Assert.True(table3.Visible);
                Assert.False(Ui.Get<DataGridView>(form, "tableB1").Visible);
                Assert.True(table3.Width > values.ClientSize.Width * 9 / 10 && table3.Height > values.ClientSize.Height * 9 / 10);

                // A further switch restores the graphs and the "View Values" label.
                Click(form, "valueGraphSwitchButton");

                Assert.True(Ui.Get<TableLayoutPanel>(form, "tableLayoutPanelTotal").Visible);
                Assert.False(values.Visible);
                Assert.Equal("View Values", Ui.Get<ToolStripButton>(form, "valueGraphSwitchButton").Text);
            });
        }

        [Fact]
        public void TheBackgroundButtonSwapsWhiteAndGreyWithTheLabelColoursAndIcons()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.Open();
                Color grey = ColorTranslator.FromHtml("#c1bfbf");

                // The first click turns the white background grey, and the second click turns it
                // back. Label text flips to white on grey and black on white.
                Click(form, "backgroundButton");

                Assert.Equal(grey, form.BackColor);
                Assert.Equal(grey, Ui.Get<Panel>(form, "panel3").BackColor);
                Assert.Equal(Color.White, Ui.Get<Label>(form, "statusLabel2").ForeColor);
                Assert.Equal(Color.White, Ui.Get<ToolStripButton>(form, "backgroundButton").BackColor);
                // On grey, the slot icons use the maximize1 image. Back on white, they return to
                // maximize2.
                Assert.Same(Icon("maximize1"), Ui.Get<PictureBox>(form, "pictureBox4").Image);

                Click(form, "backgroundButton");

                Assert.Equal(Color.White, form.BackColor);
                Assert.Equal(Color.Black, Ui.Get<Label>(form, "statusLabel2").ForeColor);
                Assert.Same(Icon("maximize2"), Ui.Get<PictureBox>(form, "pictureBox4").Image);
            });
        }

        [Fact]
        public void HelpOpensItsDialogAndItCloses()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.Open();
                string shown = null;
                // The && chain records the HelpDialog's title before Ui.Press runs. Wrapping the
                // assignment in a null check lets the chain go on only when a title exists.
                Ui.Answer(f => f is USB_Charger.HelpDialog && (shown = f.Text) != null && Ui.Press(f, "OK"));

                Click(form, "helpButton");

                Assert.Equal("Help", shown);
                // Once the dialog is handled, no visible HelpDialog remains among the open forms.
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is USB_Charger.HelpDialog && f.Visible);
            });
        }

        [Fact]
        public void ClosingWhileLoggingAsksFirstNoKeepsBothAndQuitWithYesClosesTheLog()
        {
            // A Guid file name gives each run its own CSV file in the temp folder.
            string log = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            // The Charger lives for the whole Ui.Run call and is disposed only after it returns.
            using (new Charger("/dev/ttyUSB7", Ui.Line(Ui.SampleLine)))
            Ui.Run(() =>
            {
                MainForm form = Ui.Open("/dev/ttyUSB7");
                Ui.Click("OK", "Logging Interval");
                Ui.ChooseFile(log);
                Click(form, "loggingButton");
                // Starting logging relabels the button "Stop Logging".
                Assert.Equal("Stop Logging", Ui.Get<ToolStripButton>(form, "loggingButton").Text);

                // Answering "No" to the quit question must cancel the close. The window, the
                // logging flag, the writer's stream and the open port all stay as they were.
                var asked = Ui.MessageBox("No");
                form.Close();
                Ui.Pump(200);

                Assert.Equal(new[] { "Are you sure you want to quit?" }, asked);
                Assert.True(form.Visible);
                Assert.True(Ui.Get<bool>(form, "loggingOn"));
                Assert.NotNull(Ui.Get<StreamWriter>(form, "loggingWriter").BaseStream);
                Assert.True(Ui.Get<Communicator>(form, "myCommunicator").isCurrentPortOpen());
                // Stopped while the window can still take the stop's report.
                Ui.Get<Communicator>(form, "myCommunicator").stopReceiving();

                // With "Yes" queued, the quit button completes the close. The form may end up
                // disposed or only hidden.
                Ui.MessageBox("Yes");
                Click(form, "quitButton");
                Ui.Pump(200);

                Assert.True(form.IsDisposed || !form.Visible);
                Assert.False(Ui.Get<bool>(form, "loggingOn"));
                // A StreamWriter's BaseStream is null once the writer is disposed, so this checks
                // that the log was closed.
                Assert.Null(Ui.Get<StreamWriter>(form, "loggingWriter").BaseStream);
                // The log file must hold exactly one line.
                Assert.Equal(1, File.ReadAllLines(log).Length);
                // The closed window is no longer among the open forms that the end of the run stops.
                Ui.Get<Timer>(form, "graphRefreshTimer").Stop();
            });
        }
    }
}
