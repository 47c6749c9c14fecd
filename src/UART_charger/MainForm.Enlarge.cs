/*
 * Lets one of four panels in a 2x2 grid take over the whole grid and then give it back. It also
 * loads XML data into objects, tracks when a table is scrolled away from its bottom, outlines
 * toolbar buttons and rebuilds the communicator. Each panel's toggle runs from its picture box or
 * from a click on its chart. The toggle flips that panel's isLarge flag, resizes every header
 * label from the shared font fields, and swaps icons from the set that backgroundIsStandard
 * selects. The scroll handlers only set or clear the userHasScrolledN flags.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.WinForms;
using LiveCharts.Wpf;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System.ServiceProcess;

namespace UART_charger
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Deserializes the whole file at filePath into a T with XmlSerializer, and the new()
		/// constraint matches XmlSerializer's need for a parameterless constructor. Nothing is
		/// caught: a missing file, an unreadable path or XML that does not fit T throws to the
		/// caller.
		/// </summary>
		public static T ReadFromXmlFile<T>(string filePath) where T : new()
		{
			TextReader reader = null;
			try
			{
				var serializer = new XmlSerializer(typeof(T));
				// The reader is opened inside try so the finally below closes it even when
				// Deserialize throws; if the StreamReader constructor itself throws, reader stays
				// null and there is nothing to close.
				reader = new StreamReader(filePath);
				return (T)serializer.Deserialize(reader);
			}
			finally
			{
				if (reader != null)
					reader.Close();
			}
		}

        private void panel9_Paint(object sender, PaintEventArgs e)
        {

        }

        private void B1Chart_ChildChanged(object sender, System.Windows.Forms.Integration.ChildChangedEventArgs e)
        {

        }

        private void B1Chart_ChildChanged_1(object sender, System.Windows.Forms.Integration.ChildChangedEventArgs e)
        {

        }

        private void B2Chart_ChildChanged_1(object sender, System.Windows.Forms.Integration.ChildChangedEventArgs e)
        {

        }

        /// <summary>
        /// Toggles panel1 between its own cell (column 0, row 0) and the full grid; B1isLarge
        /// records which state it is in, so each click undoes the one before.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            if (!B1isLarge)
            {
                try
                {
                    // Header labels grow to fontSizeMaximized in the enlarged view. int.Parse
                    // throws on an empty or non-numeric setting, and any exception, even one
                    // partway through the loop, sends every label to the Arial 8 fallback instead.
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font(fontStyle, int.Parse(fontSizeMaximized), FontStyle.Bold);
                    }
                }
                catch (Exception)
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font("Arial", 8, FontStyle.Bold);
                    }
                }


                // The other three panels are hidden so the enlarged panel does not share the grid
                // with them.
                panel2.Hide();
                panel3.Hide();
                panel4.Hide();
                // Span and position are both set. The span alone would leave the panel in its old
                // cell, growing right and down past the grid edge. The panel goes first in the
                // grid's order: Mono lays out the hidden panels too, in that order, and refuses a
                // span over a cell that an earlier one holds.
                this.tableLayoutPanelTotal.Controls.SetChildIndex(panel1, 0);
                this.tableLayoutPanelTotal.SetColumnSpan(panel1, 2);
                this.tableLayoutPanelTotal.SetRowSpan(panel1, 2);
                this.tableLayoutPanelTotal.SetColumn(panel1, 0);
                this.tableLayoutPanelTotal.SetRow(panel1, 0);
                // The flag is set only after all layout calls have returned, so an exception from
                // them leaves the panel counted as small.
                B1isLarge = true;
                // Only the clicked panel's icon becomes a minimize icon; backgroundIsStandard
                // picks the variant that suits the current background.
                if (this.backgroundIsStandard)
                {
                    this.pictureBox1.Image = global::USB_Charger.Properties.Resources.minimize1;
                }else
                {
                    this.pictureBox1.Image = global::USB_Charger.Properties.Resources.minimize2;
                }

            }
            else
            {
                try
                {
                    // Back at normal size the labels use fontSize, with Arial 6 as the fallback on
                    // any failure.
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font(fontStyle, int.Parse(fontSize), FontStyle.Bold);
                    }
                }
                catch (Exception)
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font("Arial", 6, FontStyle.Bold);
                    }
                }

                panel2.Show();
                panel3.Show();
                panel4.Show();
                // The span is cut to 1x1 and panel1 goes back to its home cell, column 0, row 0.
                this.tableLayoutPanelTotal.SetColumnSpan(panel1, 1);
                this.tableLayoutPanelTotal.SetRowSpan(panel1, 1);
                this.tableLayoutPanelTotal.SetColumn(panel1, 0);
                this.tableLayoutPanelTotal.SetRow(panel1, 0);
                B1isLarge = false;
                // All four icons are reset to maximize, not just this panel's, so the grid shows
                // one uniform set again.
                if (this.backgroundIsStandard)
                {
                    this.pictureBox1.Image = global::USB_Charger.Properties.Resources.maximize1;
                    this.pictureBox2.Image = global::USB_Charger.Properties.Resources.maximize1;
                    this.pictureBox3.Image = global::USB_Charger.Properties.Resources.maximize1;
                    this.pictureBox4.Image = global::USB_Charger.Properties.Resources.maximize1;
                }
                else
                {
                    this.pictureBox1.Image = global::USB_Charger.Properties.Resources.maximize2;
                    this.pictureBox2.Image = global::USB_Charger.Properties.Resources.maximize2;
                    this.pictureBox3.Image = global::USB_Charger.Properties.Resources.maximize2;
                    this.pictureBox4.Image = global::USB_Charger.Properties.Resources.maximize2;
                }

            }
        }

        /// <summary>
        /// Same toggle as pictureBox1_Click, for panel2, whose home cell is column 1, row 0.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            if (!B2isLarge)
            {
                try
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font(fontStyle, int.Parse(fontSizeMaximized), FontStyle.Bold);
                    }
                }
                catch (Exception)
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font("Arial", 8, FontStyle.Bold);
                    }
                }

                panel1.Hide();
                panel3.Hide();
                panel4.Hide();
                tableLayoutPanelTotal.Controls.SetChildIndex(panel2, 0);
                // When enlarged, the panel must start at (0,0) so the 2x2 span covers the whole
                // grid; it moves there first, as Mono refuses a span past the grid's edge.
                tableLayoutPanelTotal.SetColumn(panel2, 0);
                tableLayoutPanelTotal.SetRow(panel2, 0);
                tableLayoutPanelTotal.SetColumnSpan(panel2, 2);
                tableLayoutPanelTotal.SetRowSpan(panel2, 2);
                B2isLarge = true;
                if (this.backgroundIsStandard)
                {
                    this.pictureBox2.Image = global::USB_Charger.Properties.Resources.minimize1;
                }
                else
                {
                    this.pictureBox2.Image = global::USB_Charger.Properties.Resources.minimize2;
                }

            }
            else
            {
                
                try
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font(fontStyle, int.Parse(fontSize), FontStyle.Bold);
                    }
                }
                catch (Exception)
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font("Arial", 6, FontStyle.Bold);
                    }
                }

                panel1.Show();
                panel3.Show();
                panel4.Show();
                // The span drops to 1x1 before the move back to column 1, because a two-column
                // span starting at column 1 would run past the edge of the two-column grid.
                tableLayoutPanelTotal.SetColumnSpan(panel2, 1);
                tableLayoutPanelTotal.SetRowSpan(panel2, 1);
                tableLayoutPanelTotal.SetColumn(panel2, 1);
                tableLayoutPanelTotal.SetRow(panel2, 0);
                B2isLarge = false;
                if (this.backgroundIsStandard)
                {
                    this.pictureBox1.Image = global::USB_Charger.Properties.Resources.maximize1;
                    this.pictureBox2.Image = global::USB_Charger.Properties.Resources.maximize1;
                    this.pictureBox3.Image = global::USB_Charger.Properties.Resources.maximize1;
                    this.pictureBox4.Image = global::USB_Charger.Properties.Resources.maximize1;
                }
                else
                {
                    this.pictureBox1.Image = global::USB_Charger.Properties.Resources.maximize2;
                    this.pictureBox2.Image = global::USB_Charger.Properties.Resources.maximize2;
                    this.pictureBox3.Image = global::USB_Charger.Properties.Resources.maximize2;
                    this.pictureBox4.Image = global::USB_Charger.Properties.Resources.maximize2;
                }

            }
        }

        /// <summary>
        /// Same toggle for panel3, whose home cell is column 0, row 1. Like panel2, it is placed at
        /// (0,0) before its span grows.
        /// </summary>
        private void pictureBox3_Click(object sender, EventArgs e)
        {
            if (!B3isLarge)
            {
                try
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font(fontStyle, int.Parse(fontSizeMaximized), FontStyle.Bold);
                    }
                }
                catch (Exception)
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font("Arial", 8, FontStyle.Bold);
                    }
                }

                panel2.Hide();
                panel1.Hide();
                panel4.Hide();
                this.tableLayoutPanelTotal.Controls.SetChildIndex(panel3, 0);
                this.tableLayoutPanelTotal.SetColumn(panel3, 0);
                this.tableLayoutPanelTotal.SetRow(panel3, 0);
                this.tableLayoutPanelTotal.SetColumnSpan(panel3, 2);
                this.tableLayoutPanelTotal.SetRowSpan(panel3, 2);
                B3isLarge = true;
                if (this.backgroundIsStandard)
                {
                    this.pictureBox3.Image = global::USB_Charger.Properties.Resources.minimize1;
                }
                else
                {
                    this.pictureBox3.Image = global::USB_Charger.Properties.Resources.minimize2;
                }
            }
            else
            {
                try
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font(fontStyle, int.Parse(fontSize), FontStyle.Bold);
                    }
                }
                catch (Exception)
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font("Arial", 6, FontStyle.Bold);
                    }
                }

                panel2.Show();
                panel1.Show();
                panel4.Show();
                this.tableLayoutPanelTotal.SetColumnSpan(panel3, 1);
                this.tableLayoutPanelTotal.SetRowSpan(panel3, 1);
                this.tableLayoutPanelTotal.SetColumn(panel3, 0);
                // The span is shrunk first because a two-row span starting at row 1 would pass the
                // grid's bottom edge.
                this.tableLayoutPanelTotal.SetRow(panel3, 1);
                B3isLarge = false;
                if (this.backgroundIsStandard)
                {
                    this.pictureBox1.Image = global::USB_Charger.Properties.Resources.maximize1;
                    this.pictureBox2.Image = global::USB_Charger.Properties.Resources.maximize1;
                    this.pictureBox3.Image = global::USB_Charger.Properties.Resources.maximize1;
                    this.pictureBox4.Image = global::USB_Charger.Properties.Resources.maximize1;
                }
                else
                {
                    this.pictureBox1.Image = global::USB_Charger.Properties.Resources.maximize2;
                    this.pictureBox2.Image = global::USB_Charger.Properties.Resources.maximize2;
                    this.pictureBox3.Image = global::USB_Charger.Properties.Resources.maximize2;
                    this.pictureBox4.Image = global::USB_Charger.Properties.Resources.maximize2;
                }

            }
        }


        /// <summary>
        /// Same toggle for panel4, whose home cell is column 1, row 1, the grid's last cell.
        /// </summary>
        private void pictureBox4_Click(object sender, EventArgs e)
        {
            if (!B4isLarge)
            {
                try
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font(fontStyle, int.Parse(fontSizeMaximized), FontStyle.Bold);
                    }
                }
                catch (Exception)
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font("Arial", 8, FontStyle.Bold);
                    }
                }

                panel2.Hide();
                panel3.Hide();
                panel1.Hide();
                this.tableLayoutPanelTotal.Controls.SetChildIndex(panel4, 0);
                this.tableLayoutPanelTotal.SetColumn(panel4, 0);
                this.tableLayoutPanelTotal.SetRow(panel4, 0);
                this.tableLayoutPanelTotal.SetColumnSpan(panel4, 2);
                this.tableLayoutPanelTotal.SetRowSpan(panel4, 2);
                B4isLarge = true;
                if (this.backgroundIsStandard)
                {
                    this.pictureBox4.Image = global::USB_Charger.Properties.Resources.minimize1;
                }
                else
                {
                    this.pictureBox4.Image = global::USB_Charger.Properties.Resources.minimize2;
                }
            }
            else
            {
                try
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font(fontStyle, int.Parse(fontSize), FontStyle.Bold);
                    }
                }
                catch (Exception)
                {
                    for (int i = 0; i < headerLabels.Count; i++)
                    {
                        headerLabels[i].Font = new System.Drawing.Font("Arial", 6, FontStyle.Bold);
                    }
                }

                panel2.Show();
                panel3.Show();
                panel1.Show();
                // Shrinking the span before the move to column 1, row 1 keeps a 2x2 span from ever
                // starting in the last cell.
                this.tableLayoutPanelTotal.SetColumnSpan(panel4, 1);
                this.tableLayoutPanelTotal.SetRowSpan(panel4, 1);
                this.tableLayoutPanelTotal.SetColumn(panel4, 1);
                this.tableLayoutPanelTotal.SetRow(panel4, 1);
                B4isLarge = false;
                if (this.backgroundIsStandard)
                {
                    this.pictureBox1.Image = global::USB_Charger.Properties.Resources.maximize1;
                    this.pictureBox2.Image = global::USB_Charger.Properties.Resources.maximize1;
                    this.pictureBox3.Image = global::USB_Charger.Properties.Resources.maximize1;
                    this.pictureBox4.Image = global::USB_Charger.Properties.Resources.maximize1;
                }
                else
                {
                    this.pictureBox1.Image = global::USB_Charger.Properties.Resources.maximize2;
                    this.pictureBox2.Image = global::USB_Charger.Properties.Resources.maximize2;
                    this.pictureBox3.Image = global::USB_Charger.Properties.Resources.maximize2;
                    this.pictureBox4.Image = global::USB_Charger.Properties.Resources.maximize2;
                }

            }
        }

        private void tableB2_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void B2Chart_ChildChanged_2(object sender, System.Windows.Forms.Integration.ChildChangedEventArgs e)
        {

        }

        private void tableB1_Scroll(object sender, ScrollEventArgs e)
        {
            
            // The table is flagged as scrolled back on an upward step or page; reaching the end
            // of the range below clears the flag again, so new rows are followed once more.
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll && (e.Type == ScrollEventType.SmallDecrement || e.Type == ScrollEventType.LargeDecrement))
            {
                // Only the two decrement types set the flag; dragging the thumb upward or
                // scrolling horizontally never does.
                userHasScrolled1 = true;
            }
            // First throws InvalidOperationException if the grid has no VScrollBar child control.
            // This bottom check runs on every scroll event, horizontal ones included.
            var vScroll = tableB1.Controls.OfType<VScrollBar>().First();
            // The largest value a user can scroll to is Maximum - LargeChange + 1. With Maximum 99
            // and LargeChange 10 that is 90, so Value 90 fails the < test and clears the flag,
            // while Value 89 keeps it set.
            if (!(vScroll.Value < vScroll.Maximum - vScroll.LargeChange + 1))
            {
                userHasScrolled1 = false;
            }
        }

        /// <summary>
        /// Same logic as tableB1_Scroll, applied to tableB2's vertical scroll bar and
        /// userHasScrolled2.
        /// </summary>
        private void tableB2_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll && (e.Type == ScrollEventType.SmallDecrement || e.Type == ScrollEventType.LargeDecrement))
            {
                userHasScrolled2 = true;
            }
            var vScroll = tableB2.Controls.OfType<VScrollBar>().First();
            if (!(vScroll.Value < vScroll.Maximum - vScroll.LargeChange + 1))
            {
                userHasScrolled2 = false;
            }
        }
        /// <summary>
        /// Same logic as tableB1_Scroll, applied to tableB3's vertical scroll bar and
        /// userHasScrolled3.
        /// </summary>
        private void tableB3_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll && (e.Type == ScrollEventType.SmallDecrement || e.Type == ScrollEventType.LargeDecrement))
            {
                userHasScrolled3 = true;
            }
            var vScroll = tableB3.Controls.OfType<VScrollBar>().First();
            if (!(vScroll.Value < vScroll.Maximum - vScroll.LargeChange + 1))
            {
                userHasScrolled3 = false;
            }
        }

        /// <summary>
        /// Same logic as tableB1_Scroll, applied to tableB4's vertical scroll bar and
        /// userHasScrolled4.
        /// </summary>
        private void tableB4_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll && (e.Type == ScrollEventType.SmallDecrement || e.Type == ScrollEventType.LargeDecrement))
            {
                userHasScrolled4 = true;
            }
            var vScroll = tableB4.Controls.OfType<VScrollBar>().First();
            if (!(vScroll.Value < vScroll.Maximum - vScroll.LargeChange + 1))
            {
                userHasScrolled4 = false;
            }
        }

        private void tableB2_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {

        }

        /// <summary>
        /// A click on any data point of the chart toggles panel1 just as its picture box does.
        /// Passing null EventArgs is harmless because the toggle never reads e.
        /// </summary>
        private void B1Chart_DataClick(object sender, LiveCharts.ChartPoint chartPoint)
        {
            pictureBox1_Click(sender, null);
        }

        /// <summary>
        /// Chart clicks toggle panel2 through the same handler as its picture box.
        /// </summary>
        private void B2Chart_DataClick(object sender, LiveCharts.ChartPoint chartPoint)
        {
            pictureBox2_Click(sender, null);

        }

        /// <summary>
        /// Chart clicks toggle panel3 through the same handler as its picture box.
        /// </summary>
        private void B3Chart_DataClick(object sender, LiveCharts.ChartPoint chartPoint)
        {
            pictureBox3_Click(sender, null);
        }

        /// <summary>
        /// Chart clicks toggle panel4 through the same handler as its picture box.
        /// </summary>
        private void B4Chart_DataClick(object sender, LiveCharts.ChartPoint chartPoint)
        {
            pictureBox4_Click(sender, null);
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// Outlines every toolbar item with cbBorderPen in cbBorderColor. The foreach casts each
        /// item to ToolStripButton, so any other kind of item in toolStrip1.Items throws
        /// InvalidCastException while painting.
        /// </summary>
        private void toolStrip1_Paint(object sender, PaintEventArgs e)
        {
            foreach (ToolStripButton btn in toolStrip1.Items)
            {
                // DrawRectangle covers width + 1 pixels, so starting one pixel left and up with
                // the size grown by 1 puts the outline just outside the button. A button at X=10
                // with width 20 fills pixels 10 to 29, and the rectangle at X=9 with width 21
                // draws its sides at 9 and 30.
                Rectangle ctrlBorder = new Rectangle(btn.Bounds.Location.X - 1, btn.Bounds.Location.Y - 1,
                                                     btn.Bounds.Size.Width + 1, btn.Bounds.Size.Height + 1);

                // The shared pen takes the current cbBorderColor on each paint, so a changed
                // colour appears on the next repaint without a new pen.
                this.cbBorderPen.Color = this.cbBorderColor;
                e.Graphics.DrawRectangle(this.cbBorderPen, ctrlBorder);
            }
        }


        private void headerValues_Paint(object sender, TableLayoutCellPaintEventArgs e)
        {

        }

        /// <summary>
        /// Replaces myCommunicator with a fresh Communicator and attaches OnReceiveStatusChanged to
        /// its receiveStatusChanged event. The subscription belongs to the instance, so it has to
        /// be attached again each time a new one is made.
        /// </summary>
        public void reinitCommunicator()
        {
            myCommunicator = new Communicator();
            myCommunicator.receiveStatusChanged += OnReceiveStatusChanged;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only for an explicit Dispose call and only when it exists;
            // base.Dispose runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
