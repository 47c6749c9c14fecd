/*
 * Builds the main window for four batteries. The constructor reads fonts and colours from an INI
 * file, registers a date-based chart mapper, and prepares a ten-second UI refresh timer, a print
 * handler and CSV file dialogs. It then fills four table panels with fixed caption labels and
 * value labels placed in a grid. The value labels are kept in fields so other code can change
 * their text later. Every label in the four panels is also gathered into headerLabels. The order
 * of steps matters: the designer controls must exist before they are used, the INI values must be
 * read before the fonts and colours are built, and the labels must be added before they are
 * collected and recoloured to the final black-on-white scheme.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO.Ports;
using System.Media;
using USB_Charger.Properties;
using System.Drawing;

using System.Threading;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Geared;
using LiveCharts.Configurations;
using Microsoft.Win32;
using IniParser;
using IniParser.Model;

using System.Reflection;
using System.Drawing.Printing;
using System.ComponentModel;

namespace UART_charger {
	public partial class MainForm : System.Windows.Forms.Form {
		/// <summary>
		/// Holds components that the form disposes with itself; it stays null until something
		/// assigns a container.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		//UI initialization finished
		public bool refreshUIActive = false;

		//printing
		private System.Drawing.Printing.PrintDocument printDocument = new System.Drawing.Printing.PrintDocument();

		/// <summary>
		/// Set to false at the end of the constructor, after the white background and black text
		/// have been applied, so it records which colour scheme is active.
		/// </summary>
		private bool backgroundIsStandard = false;

		/// <summary>
		/// Holds the Unicode LINE SEPARATOR (U+2028) as a one-character string, so it can be
		/// compared with or inserted into text without writing an escape sequence inline.
		/// </summary>
		private string lineSeparator = Char.ConvertFromUtf32(0x2028);
		/// <summary>
		/// Holds the Unicode PARAGRAPH SEPARATOR (U+2029) as a one-character string, the
		/// paragraph-level partner of lineSeparator.
		/// </summary>
		private string paragraphSeparator = Char.ConvertFromUtf32(0x2029);

		//brush
		private System.Windows.Media.BrushConverter brushConverter = new System.Windows.Media.BrushConverter();

		//combobox
		Color cbBorderColor = System.Drawing.Color.Gray;
		/// <summary>
		/// Pen drawn in the system window colour, separate from cbBorderColor above, so a combobox
		/// border can be painted over to match the window background.
		/// </summary>
		private Pen cbBorderPen = new Pen(SystemColors.Window);

		/// <summary>
		/// Sets up the whole form in a fixed order: controls, assemblies, communicator, batteries,
		/// chart mapping, timer and dialogs, settings, labels, and finally colours.
		/// </summary>
		public MainForm() {
			// The controls referenced below, such as tableLayoutPanel1, loggingButton and the
			// charts, are not created in this constructor, so this call has to come before any of
			// them is touched.
			InitializeComponent();

			// Tries to load a retargetable System assembly by its full display name; any load
			// failure is swallowed so the form still starts.
			try {
				Assembly.Load("System, Version=2.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e, Retargetable=Yes");
			} catch (Exception) {
				//do nothing
			}
			// Same as the load above, for System.Core; a failure here does not stop the
			// constructor either.
			try {
				Assembly.Load("System.Core, Version=2.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e, Retargetable=Yes");
			} catch (Exception) {
				//do nothing
			}

			// Runs before the Battery objects and the timer are created.
			reinitCommunicator();

			// One Battery object per slot, matching the four panels labelled B#1 to B#4 below.
			Battery1 = new Battery();
			Battery2 = new Battery();
			Battery3 = new Battery();
			Battery4 = new Battery();

			// LiveCharts mapper for MeasureModel points: the X value is the DateTime in ticks and
			// the Y value is the measured Value. For example, a point at 12:00:00 plots at that
			// DateTime's Ticks count.
			var mapper = Mappers.Xy<MeasureModel>()
				.X(model => model.DateTime.Ticks)   //use DateTime as X
				.Y(model => model.Value);

			// Registers the mapper globally, so any LiveCharts series of MeasureModel uses it
			// without being configured one by one.
			Charting.For<MeasureModel>(mapper, SeriesOrientation.All);

			// A WinForms timer raises Tick on the UI thread, so refreshUI can touch controls
			// directly; the timer is created here but this constructor does not start it.
			graphRefreshTimer = new System.Windows.Forms.Timer();
			// 10000 ms means the plot and labels refresh every 10 seconds once the timer is
			// enabled.
			graphRefreshTimer.Interval = 10000; // important: this is timing for the plot to refresh
			// The same refreshUI handler runs on every tick.
			graphRefreshTimer.Tick += new EventHandler(refreshUI);

			// Printing the document calls printDocument_PrintPage once for each page.
			printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);

			//for starting file browser from code
			saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			// Only .csv files are shown when saving a log.
			saveFileDialog.Filter = "Log-Data (*.csv)|*.csv";
			openFileDialog = new System.Windows.Forms.OpenFileDialog();
			// Logs are opened with the same .csv filter as they are saved with, so the files stay
			// symmetric.
			openFileDialog.Filter = "Log-Data (*.csv)|*.csv";

			// The value table starts hidden.
			tableLayoutPanelValues.Hide();

			//some initializations

			try {
				// The path is relative, so files\variables.ini is resolved against the process's
				// current working directory, not necessarily the exe folder.
				FileIniDataParser parser = new FileIniDataParser();
				// If the file is missing or cannot be parsed, ReadFile throws and control jumps to
				// the catch block, so none of the settings below are assigned from the file.
				IniData parsedData = parser.ReadFile(@"files\variables.ini");
				// A key that is absent from the Parameters section reads as null, and each key
				// then falls back to its own default on the next line.
				fontSize = parsedData["Parameters"]["fontSize"];
				if (fontSize == null)
					fontSize = "8";
				// Font size used when a panel is maximized, kept as a string like fontSize.
				fontSizeMaximized = parsedData["Parameters"]["fontSizeMaximized"];
				if (fontSizeMaximized == null)
					fontSizeMaximized = "11";
				// Font family name; the default is used only when the key is absent.
				fontStyle = parsedData["Parameters"]["fontStyle"];
				if (fontStyle == null)
					fontStyle = "Trebuchet MS";

				// HTML-style hex colours are kept as strings and converted with
				// ColorTranslator.FromHtml at the point of use.
				loggingGreen = parsedData["Parameters"]["loggingGreen"];
				if (loggingGreen == null)
					loggingGreen = "#00ee76";
				// Background colour of the logging button, applied right after this block.
				loggingRed = parsedData["Parameters"]["loggingRed"];
				if (loggingRed == null)
					loggingRed = "#ff4343";

				// Colour for the background button.
				backgroundGrey = parsedData["Parameters"]["backgroundGrey"];
				if (backgroundGrey == null)
					backgroundGrey = "#c1bfbf";
				// Colour for the Energy entry in the chart legend.
				chartYellow = parsedData["Parameters"]["chartYellow"];
				if (chartYellow == null)
					chartYellow = "#a1a300";

				// fontSize must parse as an integer: "10" gives a 10-point font, while "8.5"
				// throws a FormatException and leads to the 6-point Arial fallback. In that case
				// the colour strings read above are still kept.
				headerFontRegular = new Font(fontStyle, int.Parse(fontSize), FontStyle.Bold);
				// Uses the same family, size and style as headerFontRegular.
				headerFontBold = new Font(fontStyle, int.Parse(fontSize), FontStyle.Bold);
			} catch (Exception) {
				// Reached on any failure in the block, either while reading the file or while
				// parsing the size; both header fonts become 6-point bold Arial.
				headerFontRegular = new Font("Arial", 6, FontStyle.Bold);
				headerFontBold = new Font("Arial", 6, FontStyle.Bold);
			}

			// White is only the starting colour for the labels created below; the constructor
			// switches to black and recolours them further down.
			fontColor = Color.White;

			// Uses the red colour from the INI file or its default.
			loggingButton.BackColor = System.Drawing.ColorTranslator.FromHtml(loggingRed);
			// Set to the configured grey here, and set again after the backgrounds are cleared.
			backgroundButton.BackColor = System.Drawing.ColorTranslator.FromHtml(backgroundGrey);

			// Eight value labels per battery, 32 in all. Each starts as "-" until data arrives,
			// and each is stored in a field so later code can change its Text.
			programLabel1 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			statusLabel1 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			voltageLabel1 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			currentLabel1 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			timeLabel1 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			energyLabel1 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			chargeLabel1 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			dischargeLabel1 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };

			programLabel2 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			statusLabel2 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			voltageLabel2 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			currentLabel2 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			timeLabel2 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			energyLabel2 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			chargeLabel2 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			dischargeLabel2 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };

			programLabel3 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			statusLabel3 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			voltageLabel3 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			currentLabel3 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			timeLabel3 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			energyLabel3 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			chargeLabel3 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			dischargeLabel3 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };

			programLabel4 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			statusLabel4 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			voltageLabel4 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			currentLabel4 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			timeLabel4 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			energyLabel4 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			chargeLabel4 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };
			dischargeLabel4 = new System.Windows.Forms.Label() { Text = "-", Font = headerFontRegular, ForeColor = fontColor };

			// Layout of each panel: column 0 holds the battery tag and the "V/A" unit hint.
			// Caption pairs sit in columns 1, 3, 5 and 7, with their value labels in the next
			// column. Row 0 is the upper quantity and row 1 the lower. For example, voltageLabel1
			// is at column 4, row 0, and currentLabel1 is at column 4, row 1.
			this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label() { Text = "B#1", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 0, 0);
			this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label() { Text = "V/A", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 0, 1);

			this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label() { Text = "Program", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 1, 0);
			this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label() { Text = "Status", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 1, 1);
			this.tableLayoutPanel1.Controls.Add(programLabel1, 2, 0);
			this.tableLayoutPanel1.Controls.Add(statusLabel1, 2, 1);

			this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label() { Text = "Voltage", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 3, 0);
			this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label() { Text = "Current", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 3, 1);
			this.tableLayoutPanel1.Controls.Add(voltageLabel1, 4, 0);
			this.tableLayoutPanel1.Controls.Add(currentLabel1, 4, 1);

			this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label() { Text = "Time", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 5, 0);
			this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label() { Text = "Energy", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 5, 1);
			this.tableLayoutPanel1.Controls.Add(timeLabel1, 6, 0);
			this.tableLayoutPanel1.Controls.Add(energyLabel1, 6, 1);

			this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label() { Text = "Charge-Cap", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 7, 0);
			this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label() { Text = "Discharge-Cap", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 7, 1);
			this.tableLayoutPanel1.Controls.Add(chargeLabel1, 8, 0);
			this.tableLayoutPanel1.Controls.Add(dischargeLabel1, 8, 1);
			// Unit hint in column 9 of the lower row, anchored right so it sits at the panel's
			// right edge; each panel therefore gets 19 labels from this constructor.
			this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label() { Text = "Ah/Wh", Font = headerFontBold, ForeColor = fontColor, Anchor = System.Windows.Forms.AnchorStyles.Right, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 9, 1);

			// Panel 2 repeats panel 1's grid exactly, with battery 2's value labels.
			this.tableLayoutPanel2.Controls.Add(new System.Windows.Forms.Label() { Text = "B#2", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 0, 0);
			this.tableLayoutPanel2.Controls.Add(new System.Windows.Forms.Label() { Text = "V/A", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 0, 1);

			this.tableLayoutPanel2.Controls.Add(new System.Windows.Forms.Label() { Text = "Program", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 1, 0);
			this.tableLayoutPanel2.Controls.Add(new System.Windows.Forms.Label() { Text = "Status", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 1, 1);
			this.tableLayoutPanel2.Controls.Add(programLabel2, 2, 0);
			this.tableLayoutPanel2.Controls.Add(statusLabel2, 2, 1);

			this.tableLayoutPanel2.Controls.Add(new System.Windows.Forms.Label() { Text = "Voltage", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 3, 0);
			this.tableLayoutPanel2.Controls.Add(new System.Windows.Forms.Label() { Text = "Current", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 3, 1);
			this.tableLayoutPanel2.Controls.Add(voltageLabel2, 4, 0);
			this.tableLayoutPanel2.Controls.Add(currentLabel2, 4, 1);

			this.tableLayoutPanel2.Controls.Add(new System.Windows.Forms.Label() { Text = "Time", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 5, 0);
			this.tableLayoutPanel2.Controls.Add(new System.Windows.Forms.Label() { Text = "Energy", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 5, 1);
			this.tableLayoutPanel2.Controls.Add(timeLabel2, 6, 0);
			this.tableLayoutPanel2.Controls.Add(energyLabel2, 6, 1);

			this.tableLayoutPanel2.Controls.Add(new System.Windows.Forms.Label() { Text = "Charge-Cap", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 7, 0);
			this.tableLayoutPanel2.Controls.Add(new System.Windows.Forms.Label() { Text = "Discharge-Cap", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 7, 1);
			this.tableLayoutPanel2.Controls.Add(chargeLabel2, 8, 0);
			this.tableLayoutPanel2.Controls.Add(dischargeLabel2, 8, 1);
			this.tableLayoutPanel2.Controls.Add(new System.Windows.Forms.Label() { Text = "Ah/Wh", Font = headerFontBold, ForeColor = fontColor, Anchor = System.Windows.Forms.AnchorStyles.Right, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 9, 1);

			// Panel 3 uses the same grid with battery 3's value labels.
			this.tableLayoutPanel3.Controls.Add(new System.Windows.Forms.Label() { Text = "B#3", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 0, 0);
			this.tableLayoutPanel3.Controls.Add(new System.Windows.Forms.Label() { Text = "V/A", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 0, 1);

			this.tableLayoutPanel3.Controls.Add(new System.Windows.Forms.Label() { Text = "Program", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 1, 0);
			this.tableLayoutPanel3.Controls.Add(new System.Windows.Forms.Label() { Text = "Status", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 1, 1);
			this.tableLayoutPanel3.Controls.Add(programLabel3, 2, 0);
			this.tableLayoutPanel3.Controls.Add(statusLabel3, 2, 1);

			this.tableLayoutPanel3.Controls.Add(new System.Windows.Forms.Label() { Text = "Voltage", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 3, 0);
			this.tableLayoutPanel3.Controls.Add(new System.Windows.Forms.Label() { Text = "Current", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 3, 1);
			this.tableLayoutPanel3.Controls.Add(voltageLabel3, 4, 0);
			this.tableLayoutPanel3.Controls.Add(currentLabel3, 4, 1);

			this.tableLayoutPanel3.Controls.Add(new System.Windows.Forms.Label() { Text = "Time", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 5, 0);
			this.tableLayoutPanel3.Controls.Add(new System.Windows.Forms.Label() { Text = "Energy", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 5, 1);
			this.tableLayoutPanel3.Controls.Add(timeLabel3, 6, 0);
			this.tableLayoutPanel3.Controls.Add(energyLabel3, 6, 1);

			this.tableLayoutPanel3.Controls.Add(new System.Windows.Forms.Label() { Text = "Charge-Cap", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 7, 0);
			this.tableLayoutPanel3.Controls.Add(new System.Windows.Forms.Label() { Text = "Discharge-Cap", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 7, 1);
			this.tableLayoutPanel3.Controls.Add(chargeLabel3, 8, 0);
			this.tableLayoutPanel3.Controls.Add(dischargeLabel3, 8, 1);
			this.tableLayoutPanel3.Controls.Add(new System.Windows.Forms.Label() { Text = "Ah/Wh", Font = headerFontBold, ForeColor = fontColor, Anchor = System.Windows.Forms.AnchorStyles.Right, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 9, 1);

			// Panel 4 uses the same grid with battery 4's value labels.
			this.tableLayoutPanel4.Controls.Add(new System.Windows.Forms.Label() { Text = "B#4", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 0, 0);
			this.tableLayoutPanel4.Controls.Add(new System.Windows.Forms.Label() { Text = "V/A", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 0, 1);

			this.tableLayoutPanel4.Controls.Add(new System.Windows.Forms.Label() { Text = "Program", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 1, 0);
			this.tableLayoutPanel4.Controls.Add(new System.Windows.Forms.Label() { Text = "Status", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 1, 1);
			this.tableLayoutPanel4.Controls.Add(programLabel4, 2, 0);
			this.tableLayoutPanel4.Controls.Add(statusLabel4, 2, 1);

			this.tableLayoutPanel4.Controls.Add(new System.Windows.Forms.Label() { Text = "Voltage", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 3, 0);
			this.tableLayoutPanel4.Controls.Add(new System.Windows.Forms.Label() { Text = "Current", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 3, 1);
			this.tableLayoutPanel4.Controls.Add(voltageLabel4, 4, 0);
			this.tableLayoutPanel4.Controls.Add(currentLabel4, 4, 1);

			this.tableLayoutPanel4.Controls.Add(new System.Windows.Forms.Label() { Text = "Time", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 5, 0);
			this.tableLayoutPanel4.Controls.Add(new System.Windows.Forms.Label() { Text = "Energy", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 5, 1);
			this.tableLayoutPanel4.Controls.Add(timeLabel4, 6, 0);
			this.tableLayoutPanel4.Controls.Add(energyLabel4, 6, 1);

			this.tableLayoutPanel4.Controls.Add(new System.Windows.Forms.Label() { Text = "Charge-Cap", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 7, 0);
			this.tableLayoutPanel4.Controls.Add(new System.Windows.Forms.Label() { Text = "Discharge-Cap", Font = headerFontBold, ForeColor = fontColor, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 7, 1);
			this.tableLayoutPanel4.Controls.Add(chargeLabel4, 8, 0);
			this.tableLayoutPanel4.Controls.Add(dischargeLabel4, 8, 1);
			this.tableLayoutPanel4.Controls.Add(new System.Windows.Forms.Label() { Text = "Ah/Wh", Font = headerFontBold, ForeColor = fontColor, Anchor = System.Windows.Forms.AnchorStyles.Right, AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 0, 0, 0) }, 9, 1);

			// Collects every Label in the four panels in their Controls order, captions and value
			// labels alike, so later code can change fonts across all of them in one loop.
			headerLabels = new List<Label> { };
			// A control that is not a Label makes the cast throw InvalidCastException; that
			// control is simply skipped and the loop goes on.
			for (int headerLabelsM = 0; headerLabelsM < tableLayoutPanel1.Controls.Count; headerLabelsM++) {
				try {
					headerLabels.Add((Label)tableLayoutPanel1.Controls[headerLabelsM]);
				} catch (Exception) {
					//do nothing
				}
			}
			for (int headerLabelsM = 0; headerLabelsM < tableLayoutPanel2.Controls.Count; headerLabelsM++) {
				try {
					headerLabels.Add((Label)tableLayoutPanel2.Controls[headerLabelsM]);
				} catch (Exception) {
					//do nothing
				}
			}
			for (int headerLabelsM = 0; headerLabelsM < tableLayoutPanel3.Controls.Count; headerLabelsM++) {
				try {
					headerLabels.Add((Label)tableLayoutPanel3.Controls[headerLabelsM]);
				} catch (Exception) {
					//do nothing
				}
			}
			for (int headerLabelsM = 0; headerLabelsM < tableLayoutPanel4.Controls.Count; headerLabelsM++) {
				try {
					headerLabels.Add((Label)tableLayoutPanel4.Controls[headerLabelsM]);
				} catch (Exception) {
					//do nothing
				}
			}

			// Legend entries in fixed colours, one per chart quantity across columns 0 to 4. Only
			// the Energy entry takes its colour from the configured chartYellow.
			tableLayoutPanelLegend.Controls.Add(new System.Windows.Forms.Label() { Text = "Voltage", ForeColor = System.Drawing.Color.Blue, Font = new Font("Arial", 8, FontStyle.Bold), Anchor = System.Windows.Forms.AnchorStyles.None }, 0, 0);
			tableLayoutPanelLegend.Controls.Add(new System.Windows.Forms.Label() { Text = "Current", ForeColor = System.Drawing.Color.Red, Font = new Font("Arial", 8, FontStyle.Bold), Anchor = System.Windows.Forms.AnchorStyles.None }, 1, 0);
			tableLayoutPanelLegend.Controls.Add(new System.Windows.Forms.Label() { Text = "Charging Capacity", ForeColor = System.Drawing.Color.Green, Font = new Font("Arial", 8, FontStyle.Bold), Anchor = System.Windows.Forms.AnchorStyles.None }, 2, 0);
			tableLayoutPanelLegend.Controls.Add(new System.Windows.Forms.Label() { Text = "Discharging Capacity", ForeColor = System.Drawing.Color.Orange, Font = new Font("Arial", 8, FontStyle.Bold), Anchor = System.Windows.Forms.AnchorStyles.None }, 3, 0);
			tableLayoutPanelLegend.Controls.Add(new System.Windows.Forms.Label() { Text = "Energy", ForeColor = System.Drawing.ColorTranslator.FromHtml(chartYellow), Font = new Font("Arial", 8, FontStyle.Bold), Anchor = System.Windows.Forms.AnchorStyles.None }, 4, 0);

			//Clear-backgrounds
			B1Chart.BackColor = System.Drawing.Color.White;
			// Together with the chart above, the charts, panels, legend, value table and the form
			// itself are painted white, which forms the light scheme that goes with the black text
			// set below.
			B2Chart.BackColor = System.Drawing.Color.White;
			B3Chart.BackColor = System.Drawing.Color.White;
			B4Chart.BackColor = System.Drawing.Color.White;
			panel1.BackColor = System.Drawing.Color.White;
			panel2.BackColor = System.Drawing.Color.White;
			panel3.BackColor = System.Drawing.Color.White;
			panel4.BackColor = System.Drawing.Color.White;
			tableLayoutPanelLegend.BackColor = System.Drawing.Color.White;
			tableLayoutPanelValues.BackColor = System.Drawing.Color.White;
			tableLayoutPanel2.BackColor = System.Drawing.Color.White;
			tableLayoutPanel3.BackColor = System.Drawing.Color.White;
			tableLayoutPanel4.BackColor = System.Drawing.Color.White;
			this.BackColor = System.Drawing.Color.White;

			// Sets the background button back to the configured grey after the background change.
			backgroundButton.BackColor = System.Drawing.ColorTranslator.FromHtml(backgroundGrey);

			// From here on fontColor is black, and the loops below apply it to the labels that
			// were created white.
			fontColor = Color.Black;

			// Default icon for all four resize picture boxes; the branch below replaces it in
			// either case.
			pictureBox1.Image = Resources.maximize1;
			pictureBox2.Image = Resources.maximize1;
			pictureBox3.Image = Resources.maximize1;
			pictureBox4.Image = Resources.maximize1;

			// After removing the double negations this reads B1isLarge || B2isLarge || B3isLarge
			// || B4isLarge. For example, if only B3isLarge is true, all four boxes show the
			// minimize icon; if none is large, all four show maximize2.
			if (!(!B1isLarge && !B2isLarge && !B3isLarge) || B4isLarge) {
				pictureBox1.Image = Resources.minimize2;
				pictureBox2.Image = Resources.minimize2;
				pictureBox3.Image = Resources.minimize2;
				pictureBox4.Image = Resources.minimize2;
			} else {
				pictureBox1.Image = Resources.maximize2;
				pictureBox2.Image = Resources.maximize2;
				pictureBox3.Image = Resources.maximize2;
				pictureBox4.Image = Resources.maximize2;
			}

			// Recolours every Label in panel 1 to the black fontColor. Any other control throws on
			// the cast and is left unchanged.
			foreach (Control c in tableLayoutPanel1.Controls) {
				try {
					((Label)c).ForeColor = fontColor;
				} catch (Exception) {
					//do nothing
				}
			}
			// Same recolouring for panel 2.
			foreach (Control c in tableLayoutPanel2.Controls) {
				try {
					((Label)c).ForeColor = fontColor;
				} catch (Exception) {
					//do nothing
				}
			}
			// Same recolouring for panel 3.
			foreach (Control c in tableLayoutPanel3.Controls) {
				try {
					((Label)c).ForeColor = fontColor;
				} catch (Exception) {
					//do nothing
				}
			}
			// Same recolouring for panel 4.
			foreach (Control c in tableLayoutPanel4.Controls) {
				try {
					((Label)c).ForeColor = fontColor;
				} catch (Exception) {
					//do nothing
				}
			}

			// Records that the non-standard white scheme is active now that every colour has been
			// applied.
			backgroundIsStandard = false;
		}

	} //class mainform
}
