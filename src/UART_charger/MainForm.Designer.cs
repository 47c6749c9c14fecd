using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LiveCharts.Geared;

namespace UART_charger
{
    partial class MainForm
    {
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.comPortButton = new System.Windows.Forms.ToolStripButton();
            this.loggingButton = new System.Windows.Forms.ToolStripButton();
            this.loadLogfileButton = new System.Windows.Forms.ToolStripButton();
            this.valueGraphSwitchButton = new System.Windows.Forms.ToolStripButton();
            this.printButton = new System.Windows.Forms.ToolStripButton();
            this.backgroundButton = new System.Windows.Forms.ToolStripButton();
            this.helpButton = new System.Windows.Forms.ToolStripButton();
            this.quitButton = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanelTotal = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.B1Chart = new LiveCharts.WinForms.CartesianChart();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.B2Chart = new LiveCharts.WinForms.CartesianChart();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.B3Chart = new LiveCharts.WinForms.CartesianChart();
            this.panel4 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.B4Chart = new LiveCharts.WinForms.CartesianChart();
            this.tableLayoutPanelLegend = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelValues = new System.Windows.Forms.TableLayoutPanel();
            this.tableB1 = new System.Windows.Forms.DataGridView();
            this.tableB2 = new System.Windows.Forms.DataGridView();
            this.tableB3 = new System.Windows.Forms.DataGridView();
            this.tableB4 = new System.Windows.Forms.DataGridView();
            this.toolStrip1.SuspendLayout();
            this.tableLayoutPanelTotal.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel3.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.panel4.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.tableLayoutPanelValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tableB1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableB2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableB3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableB4)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.comPortButton,
            this.loggingButton,
            this.loadLogfileButton,
            this.valueGraphSwitchButton,
            this.printButton,
            this.backgroundButton,
            this.helpButton,
            this.quitButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(940, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Paint += new System.Windows.Forms.PaintEventHandler(this.toolStrip1_Paint);
            // 
            // comPortButton
            // 
            this.comPortButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.comPortButton.Name = "comPortButton";
            this.comPortButton.Text = "COM-Port";
            this.comPortButton.Click += new System.EventHandler(this.comPortButton_Click);
            // 
            // loggingButton
            // 
            this.loggingButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.loggingButton.Name = "loggingButton";
            this.loggingButton.Text = "Start Logging";
            this.loggingButton.Click += new System.EventHandler(this.loggingButton_Click);
            // 
            // loadLogfileButton
            // 
            this.loadLogfileButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.loadLogfileButton.Name = "loadLogfileButton";
            this.loadLogfileButton.Text = "Load Logfile";
            this.loadLogfileButton.Click += new System.EventHandler(this.loadLogfileButton_Click);
            // 
            // valueGraphSwitchButton
            // 
            this.valueGraphSwitchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.valueGraphSwitchButton.Name = "valueGraphSwitchButton";
            this.valueGraphSwitchButton.Text = "View Values";
            this.valueGraphSwitchButton.Click += new System.EventHandler(this.valueGraphSwitchButton_Click);
            // 
            // printButton
            // 
            this.printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.printButton.Name = "printButton";
            this.printButton.Text = "Print";
            this.printButton.Click += new System.EventHandler(this.printButton_Click);
            // 
            // backgroundButton
            // 
            this.backgroundButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.backgroundButton.Name = "backgroundButton";
            this.backgroundButton.Text = "Background";
            this.backgroundButton.Click += new System.EventHandler(this.backgroundButtonClick);
            // 
            // helpButton
            // 
            this.helpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.helpButton.Name = "helpButton";
            this.helpButton.Text = "Help";
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // quitButton
            // 
            this.quitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.quitButton.Name = "quitButton";
            this.quitButton.Text = "Quit";
            this.quitButton.Click += new System.EventHandler(this.quitButton_Click);
            // 
            // tableLayoutPanelTotal
            // 
            this.tableLayoutPanelTotal.ColumnCount = 2;
            this.tableLayoutPanelTotal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelTotal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelTotal.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanelTotal.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanelTotal.Controls.Add(this.panel3, 0, 1);
            this.tableLayoutPanelTotal.Controls.Add(this.panel4, 1, 1);
            this.tableLayoutPanelTotal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelTotal.Location = new System.Drawing.Point(0, 25);
            this.tableLayoutPanelTotal.Name = "tableLayoutPanelTotal";
            this.tableLayoutPanelTotal.RowCount = 2;
            this.tableLayoutPanelTotal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelTotal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelTotal.Size = new System.Drawing.Size(940, 471);
            this.tableLayoutPanelTotal.TabIndex = 1;
            this.tableLayoutPanelTotal.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanelTotal_CellPaint);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.B1Chart);
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.panel1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 10;
            // Captions take their own width, the four value columns share the rest.
            for (int i = 0; i < 10; i++)
            {
                this.tableLayoutPanel1.ColumnStyles.Add(i % 2 == 0 && i > 0 && i < 9 ? new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F) : new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            }
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 9, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // B1Chart
            // 
            this.B1Chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.B1Chart.Name = "B1Chart";
            this.B1Chart.TabIndex = 1;
            this.B1Chart.DataClick += new LiveCharts.DataClickHandler(this.B1Chart_DataClick);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.B2Chart);
            this.panel2.Controls.Add(this.tableLayoutPanel2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Name = "panel2";
            this.panel2.TabIndex = 1;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 10;
            // Captions take their own width, the four value columns share the rest.
            for (int i = 0; i < 10; i++)
            {
                this.tableLayoutPanel2.ColumnStyles.Add(i % 2 == 0 && i > 0 && i < 9 ? new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F) : new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            }
            this.tableLayoutPanel2.Controls.Add(this.pictureBox2, 9, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // B2Chart
            // 
            this.B2Chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.B2Chart.Name = "B2Chart";
            this.B2Chart.TabIndex = 1;
            this.B2Chart.DataClick += new LiveCharts.DataClickHandler(this.B2Chart_DataClick);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.B3Chart);
            this.panel3.Controls.Add(this.tableLayoutPanel3);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Name = "panel3";
            this.panel3.TabIndex = 2;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.ColumnCount = 10;
            // Captions take their own width, the four value columns share the rest.
            for (int i = 0; i < 10; i++)
            {
                this.tableLayoutPanel3.ColumnStyles.Add(i % 2 == 0 && i > 0 && i < 9 ? new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F) : new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            }
            this.tableLayoutPanel3.Controls.Add(this.pictureBox3, 9, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pictureBox3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox3.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 16);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Click += new System.EventHandler(this.pictureBox3_Click);
            // 
            // B3Chart
            // 
            this.B3Chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.B3Chart.Name = "B3Chart";
            this.B3Chart.TabIndex = 1;
            this.B3Chart.DataClick += new LiveCharts.DataClickHandler(this.B3Chart_DataClick);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.B4Chart);
            this.panel4.Controls.Add(this.tableLayoutPanel4);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Name = "panel4";
            this.panel4.TabIndex = 3;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.ColumnCount = 10;
            // Captions take their own width, the four value columns share the rest.
            for (int i = 0; i < 10; i++)
            {
                this.tableLayoutPanel4.ColumnStyles.Add(i % 2 == 0 && i > 0 && i < 9 ? new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F) : new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            }
            this.tableLayoutPanel4.Controls.Add(this.pictureBox4, 9, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pictureBox4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox4.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(16, 16);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox4.TabStop = false;
            this.pictureBox4.Click += new System.EventHandler(this.pictureBox4_Click);
            // 
            // B4Chart
            // 
            this.B4Chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.B4Chart.Name = "B4Chart";
            this.B4Chart.TabIndex = 1;
            this.B4Chart.DataClick += new LiveCharts.DataClickHandler(this.B4Chart_DataClick);
            // 
            // tableLayoutPanelLegend
            // 
            this.tableLayoutPanelLegend.ColumnCount = 5;
            for (int i = 0; i < 5; i++)
            {
                this.tableLayoutPanelLegend.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            }
            this.tableLayoutPanelLegend.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanelLegend.Location = new System.Drawing.Point(0, 496);
            this.tableLayoutPanelLegend.Name = "tableLayoutPanelLegend";
            this.tableLayoutPanelLegend.RowCount = 1;
            this.tableLayoutPanelLegend.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelLegend.Size = new System.Drawing.Size(940, 25);
            this.tableLayoutPanelLegend.TabIndex = 2;
            // 
            // tableLayoutPanelValues
            // 
            this.tableLayoutPanelValues.ColumnCount = 2;
            this.tableLayoutPanelValues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelValues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelValues.Controls.Add(this.tableB1, 0, 0);
            this.tableLayoutPanelValues.Controls.Add(this.tableB2, 1, 0);
            this.tableLayoutPanelValues.Controls.Add(this.tableB3, 0, 1);
            this.tableLayoutPanelValues.Controls.Add(this.tableB4, 1, 1);
            this.tableLayoutPanelValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelValues.Location = new System.Drawing.Point(0, 25);
            this.tableLayoutPanelValues.Name = "tableLayoutPanelValues";
            this.tableLayoutPanelValues.RowCount = 2;
            this.tableLayoutPanelValues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelValues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelValues.Size = new System.Drawing.Size(940, 471);
            this.tableLayoutPanelValues.TabIndex = 3;
            // 
            // tableB1
            // 
            this.tableB1.AllowUserToAddRows = false;
            this.tableB1.AllowUserToDeleteRows = false;
            this.tableB1.BackgroundColor = System.Drawing.Color.White;
            this.tableB1.Columns.Add("Battery", "Battery");
            this.tableB1.Columns.Add("Time", "Time");
            this.tableB1.Columns.Add("Program", "Program");
            this.tableB1.Columns.Add("Status", "Status");
            this.tableB1.Columns.Add("Voltage (V)", "Voltage (V)");
            this.tableB1.Columns.Add("Current (mA)", "Current (mA)");
            this.tableB1.Columns.Add("Charge - Cap(mAh)", "Charge - Cap(mAh)");
            this.tableB1.Columns.Add("Discharge - Cap(mAh)", "Discharge - Cap(mAh)");
            this.tableB1.Columns.Add("Energy(mWh)", "Energy(mWh)");
            this.tableB1.Columns.Add("Clock", "Clock");
            this.tableB1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableB1.Name = "tableB1";
            this.tableB1.ReadOnly = true;
            this.tableB1.RowHeadersVisible = false;
            this.tableB1.TabIndex = 0;
            this.tableB1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.tableB1_Scroll);
            // 
            // tableB2
            // 
            this.tableB2.AllowUserToAddRows = false;
            this.tableB2.AllowUserToDeleteRows = false;
            this.tableB2.BackgroundColor = System.Drawing.Color.White;
            this.tableB2.Columns.Add("Battery", "Battery");
            this.tableB2.Columns.Add("Time", "Time");
            this.tableB2.Columns.Add("Program", "Program");
            this.tableB2.Columns.Add("Status", "Status");
            this.tableB2.Columns.Add("Voltage (V)", "Voltage (V)");
            this.tableB2.Columns.Add("Current (mA)", "Current (mA)");
            this.tableB2.Columns.Add("Charge - Cap(mAh)", "Charge - Cap(mAh)");
            this.tableB2.Columns.Add("Discharge - Cap(mAh)", "Discharge - Cap(mAh)");
            this.tableB2.Columns.Add("Energy(mWh)", "Energy(mWh)");
            this.tableB2.Columns.Add("Clock", "Clock");
            this.tableB2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableB2.Name = "tableB2";
            this.tableB2.ReadOnly = true;
            this.tableB2.RowHeadersVisible = false;
            this.tableB2.TabIndex = 1;
            this.tableB2.Scroll += new System.Windows.Forms.ScrollEventHandler(this.tableB2_Scroll);
            // 
            // tableB3
            // 
            this.tableB3.AllowUserToAddRows = false;
            this.tableB3.AllowUserToDeleteRows = false;
            this.tableB3.BackgroundColor = System.Drawing.Color.White;
            this.tableB3.Columns.Add("Battery", "Battery");
            this.tableB3.Columns.Add("Time", "Time");
            this.tableB3.Columns.Add("Program", "Program");
            this.tableB3.Columns.Add("Status", "Status");
            this.tableB3.Columns.Add("Voltage (V)", "Voltage (V)");
            this.tableB3.Columns.Add("Current (mA)", "Current (mA)");
            this.tableB3.Columns.Add("Charge - Cap(mAh)", "Charge - Cap(mAh)");
            this.tableB3.Columns.Add("Discharge - Cap(mAh)", "Discharge - Cap(mAh)");
            this.tableB3.Columns.Add("Energy(mWh)", "Energy(mWh)");
            this.tableB3.Columns.Add("Clock", "Clock");
            this.tableB3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableB3.Name = "tableB3";
            this.tableB3.ReadOnly = true;
            this.tableB3.RowHeadersVisible = false;
            this.tableB3.TabIndex = 2;
            this.tableB3.Scroll += new System.Windows.Forms.ScrollEventHandler(this.tableB3_Scroll);
            // 
            // tableB4
            // 
            this.tableB4.AllowUserToAddRows = false;
            this.tableB4.AllowUserToDeleteRows = false;
            this.tableB4.BackgroundColor = System.Drawing.Color.White;
            this.tableB4.Columns.Add("Battery", "Battery");
            this.tableB4.Columns.Add("Time", "Time");
            this.tableB4.Columns.Add("Program", "Program");
            this.tableB4.Columns.Add("Status", "Status");
            this.tableB4.Columns.Add("Voltage (V)", "Voltage (V)");
            this.tableB4.Columns.Add("Current (mA)", "Current (mA)");
            this.tableB4.Columns.Add("Charge - Cap(mAh)", "Charge - Cap(mAh)");
            this.tableB4.Columns.Add("Discharge - Cap(mAh)", "Discharge - Cap(mAh)");
            this.tableB4.Columns.Add("Energy(mWh)", "Energy(mWh)");
            this.tableB4.Columns.Add("Clock", "Clock");
            this.tableB4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableB4.Name = "tableB4";
            this.tableB4.ReadOnly = true;
            this.tableB4.RowHeadersVisible = false;
            this.tableB4.TabIndex = 3;
            this.tableB4.Scroll += new System.Windows.Forms.ScrollEventHandler(this.tableB4_Scroll);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(940, 521);
            this.Controls.Add(this.tableLayoutPanelTotal);
            this.Controls.Add(this.tableLayoutPanelValues);
            this.Controls.Add(this.tableLayoutPanelLegend);
            this.Controls.Add(this.toolStrip1);
            this.Name = "MainForm";
            this.Text = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tableLayoutPanelTotal.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.tableLayoutPanelValues.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tableB1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableB2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableB3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableB4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton comPortButton;
        private System.Windows.Forms.ToolStripButton loggingButton;
        private System.Windows.Forms.ToolStripButton loadLogfileButton;
        private System.Windows.Forms.ToolStripButton valueGraphSwitchButton;
        private System.Windows.Forms.ToolStripButton printButton;
        private System.Windows.Forms.ToolStripButton backgroundButton;
        private System.Windows.Forms.ToolStripButton helpButton;
        private System.Windows.Forms.ToolStripButton quitButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelTotal;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private LiveCharts.WinForms.CartesianChart B1Chart;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.PictureBox pictureBox2;
        private LiveCharts.WinForms.CartesianChart B2Chart;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.PictureBox pictureBox3;
        private LiveCharts.WinForms.CartesianChart B3Chart;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.PictureBox pictureBox4;
        private LiveCharts.WinForms.CartesianChart B4Chart;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLegend;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelValues;
        private System.Windows.Forms.DataGridView tableB1;
        private System.Windows.Forms.DataGridView tableB2;
        private System.Windows.Forms.DataGridView tableB3;
        private System.Windows.Forms.DataGridView tableB4;

        // The slot header value labels, created in the constructor.
        private Label programLabel1, statusLabel1, voltageLabel1, currentLabel1, timeLabel1, energyLabel1, chargeLabel1, dischargeLabel1;
        private Label programLabel2, statusLabel2, voltageLabel2, currentLabel2, timeLabel2, energyLabel2, chargeLabel2, dischargeLabel2;
        private Label programLabel3, statusLabel3, voltageLabel3, currentLabel3, timeLabel3, energyLabel3, chargeLabel3, dischargeLabel3;
        private Label programLabel4, statusLabel4, voltageLabel4, currentLabel4, timeLabel4, energyLabel4, chargeLabel4, dischargeLabel4;

        // The four slots and their chart values.
        private Battery Battery1, Battery2, Battery3, Battery4;
        private GearedValues<MeasureModel> B1VoltageValues, B1CurrentValues, B1ChargingCapacityValues, B1DischargingCapacityValues, B1EnergyValues;
        private GearedValues<MeasureModel> B2VoltageValues, B2CurrentValues, B2ChargingCapacityValues, B2DischargingCapacityValues, B2EnergyValues;
        private GearedValues<MeasureModel> B3VoltageValues, B3CurrentValues, B3ChargingCapacityValues, B3DischargingCapacityValues, B3EnergyValues;
        private GearedValues<MeasureModel> B4VoltageValues, B4CurrentValues, B4ChargingCapacityValues, B4DischargingCapacityValues, B4EnergyValues;

        // Values read from files\variables.ini, and what they build.
        private string fontSize, fontSizeMaximized, fontStyle, loggingGreen, loggingRed, backgroundGrey, chartYellow;
        private int printAreaCutOffX, printAreaCutOffY, printAreaStartX, printAreaStartY;
        private int screenLocationMarginX, screenLocationMarginY, screenLocationStartX, screenLocationStartY;
        private Font headerFontRegular, headerFontBold;
        private Color fontColor;
        private List<Label> headerLabels;

        // The connection, the refresh timer and the log.
        public Communicator myCommunicator;
        private System.Windows.Forms.Timer graphRefreshTimer;
        private DateTime timerCall;
        public int loggingInterval;
        private bool loggingOn;
        private string loggingPath;
        private StreamWriter loggingWriter;
        private StreamReader loggingReader;
        private SaveFileDialog saveFileDialog;
        private OpenFileDialog openFileDialog;

        // The view: the enlarged slot, values or graphs, the scrolled tables and the print capture.
        private bool B1isLarge, B2isLarge, B3isLarge, B4isLarge;
        private bool valuesShownInsteadOfGraphs;
        private bool userHasScrolled1, userHasScrolled2, userHasScrolled3, userHasScrolled4;
        private Bitmap memoryImage;
    }
}
