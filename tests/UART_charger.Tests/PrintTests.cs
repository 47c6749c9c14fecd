/*
 * Opens the print preview from the main window twice: once closing it after checking it holds one
 * page, and once pressing Print in it, then counts the PDF files in ~/PDF to confirm exactly one
 * more was produced.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace UART_charger.Tests
{
    public class PrintTests
    {
        private static readonly string Output = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

        private static int Pages()
        {
            return Directory.Exists(Output) ? Directory.GetFiles(Output, "*.pdf").Length : 0;
        }

        /// <summary>
        /// Needs the printer stand-in (stubs/printer/printer.sh).
        /// </summary>
        [Fact]
        public void ThePreviewShowsTheCapturedWindowAndPrintInItPrintsOnePageWhileCloseNone()
        {
            int before = Pages();
            Ui.Run(() =>
            {
                MainForm form = Ui.Open();
                int pages = -1;
                Ui.Answer(f =>
                {
                    if (f.GetType().Name != "CoolPrintPreviewDialog")
                    {
                        return false;
                    }
                    // Reads the preview's page list before Close is pressed.
                    pages = ((System.Collections.ICollection)Ui.Get<object>(f, "pages")).Count;
                    return Ui.Press(f, "Close");
                });
                Ui.Get<ToolStripButton>(form, "printButton").PerformClick();
                Assert.Equal(1, pages);

                Ui.Click("Print", "Print Preview");
                Ui.Get<ToolStripButton>(form, "printButton").PerformClick();
                Assert.NotNull(Ui.Get<System.Drawing.Bitmap>(form, "memoryImage"));
            });
            // Polls up to 20 s for a new PDF, then waits one more second so a late extra file
            // would also be counted.
            var until = DateTime.Now.AddSeconds(20);
            while (Pages() == before && DateTime.Now < until)
            {
                Thread.Sleep(200);
            }
            Thread.Sleep(1000);
            Assert.Equal(before + 1, Pages());
        }
    }
}
