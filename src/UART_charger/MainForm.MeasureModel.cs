/*
 * Defines a timestamped chart point and an async handler that waits one second, then shows the COM
 * port dialog and starts the graph refresh timer only when that dialog returns OK.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using CoolPrintPreview;
using USB_Charger;
using LiveCharts;
using LiveCharts.Wpf;

namespace UART_charger
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		public class MeasureModel
		{
			public DateTime DateTime { get; set; }
			public USB_Charger.ObservableValue Value { get; set; }
		}
		async void setComSetup(object sender, EventArgs e)
		{
			await TaskEx.Delay(1000);
	    			
			// The using block disposes the dialog once it closes.
			using (var frm = new COMPortSelection(this))
			{
				if (frm.ShowDialog() == DialogResult.OK)
				{
					graphRefreshTimer.Start();
				}
			}

		}
        }
}
