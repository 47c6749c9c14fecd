using System;
using System.Windows.Forms;
using USB_Charger;

namespace UART_charger
{
    static class Program
    {
        /// <summary>
        /// The main entry point: keeps the system awake while the charger is watched, then runs the
        /// main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            NativeMethods.SetThreadExecutionState(NativeMethods.ES_CONTINUOUS | NativeMethods.ES_SYSTEM_REQUIRED);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
