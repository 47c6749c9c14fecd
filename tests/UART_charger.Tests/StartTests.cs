/*
 * Checks the main window's start: its title, slot headers and fonts with and without a
 * variables.ini in the working directory, and the real program's start with no stored port. The
 * first two run in-process through Ui.Run; the third launches UART_charger.exe under mono on an
 * Xvfb display and finds its windows with xdotool, killing both processes afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace UART_charger.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithTheTitleAndHeadersFromVariablesIni()
        {
            Ui.Run(() =>
            {
                MainForm form = Ui.Open();

                Assert.Equal("Charger - UART Monitor", form.Text);
                for (int slot = 1; slot <= 4; slot++)
                {
                    var header = Ui.Get<TableLayoutPanel>(form, "tableLayoutPanel" + slot);
                    var texts = header.Controls.OfType<Label>().Select(l => l.Text).ToList();
                    Assert.Contains("B#" + slot, texts);
                    foreach (string caption in new[] { "Program", "Status", "Voltage", "Current", "Time", "Energy", "Charge-Cap", "Discharge-Cap" })
                    {
                        Assert.Contains(caption, texts);
                    }
                    Assert.Equal("-", Ui.Text(form, "voltageLabel", slot));
                    Assert.True(Ui.Get<PictureBox>(form, "pictureBox" + slot).Visible);
                    Assert.Equal(6, Ui.Get<Label>(form, "programLabel" + slot).Font.Size);
                }
                Assert.Equal(5, Ui.Get<TableLayoutPanel>(form, "tableLayoutPanelLegend").Controls.Count);
            });
        }

        [Fact]
        public void WithoutVariablesIniTheFallbackTitleAndFontsAreUsed()
        {
            // An empty temp folder as working directory, so no variables.ini is found; the finally
            // block restores the output folder for later tests.
            string empty = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            Ui.Run(() =>
            {
                Environment.CurrentDirectory = empty;
                try
                {
                    MainForm form = Ui.Open();

                    Assert.Equal("MIROTOR - USB Charger", form.Text);
                    Assert.Equal(new System.Drawing.Font("Arial", 6).Name, Ui.Get<Label>(form, "programLabel1").Font.Name);
                    Assert.Equal(6, Ui.Get<Label>(form, "programLabel1").Font.Size);
                }
                finally
                {
                    Environment.CurrentDirectory = Ui.OutputDir;
                }
            });
        }

        /// <summary>
        /// The README's start, on a display of its own: with no port stored the picker opens, the
        /// main window waits hidden, and finding no charger the program asks whether to load a log
        /// file.
        /// </summary>
        [Fact]
        public void ProgramStartsAndOpensThePortPickerWhileTheMainWindowWaitsHidden()
        {
            // Display :97 keeps the started program's windows apart from the tests' own.
            using (Process display = Process.Start(new ProcessStartInfo("Xvfb", ":97 -screen 0 1280x1024x24") { UseShellExecute = false }))
            {
                var start = new ProcessStartInfo("mono", "UART_charger.exe") { UseShellExecute = false, WorkingDirectory = Ui.OutputDir };
                start.EnvironmentVariables["DISPLAY"] = ":97";
                // A fresh, empty data folder means no port is stored, so the program starts with
                // the picker.
                start.EnvironmentVariables["XDG_DATA_HOME"] = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
                Process program = null;
                try
                {
                    // Gives Xvfb time to accept connections before the program starts.
                    Thread.Sleep(500);
                    program = Process.Start(start);
                    // The log-file question comes after the picker finds no charger; the picker is
                    // then still visible and the main window not.
                    Assert.True(WaitForWindow(program, "Load Logfile", 30), "the program did not ask to load a log file");
                    Assert.True(WaitForWindow(program, "Select COM-Port", 1));
                    Assert.False(WaitForWindow(program, "Charger - UART Monitor", 1));
                }
                finally
                {
                    // Null when Process.Start threw, in which case only the display is killed.
                    if (program != null)
                    {
                        program.Kill();
                    }
                    display.Kill();
                }
            }
        }

        /// <summary>
        /// Asks xdotool for a visible window of that process whose whole title matches, every 200
        /// ms until the time runs out; the do-while makes at least one search even for a short
        /// wait, and any output, a window id, counts as found.
        /// </summary>
        private static bool WaitForWindow(Process program, string title, int seconds)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            do
            {
                // The title is anchored with ^ and $ so a longer title containing it does not
                // match.
                var xdotool = new ProcessStartInfo("xdotool", "search --pid " + program.Id + " --onlyvisible --name \"^" + title + "$\"") { UseShellExecute = false, RedirectStandardOutput = true };
                xdotool.EnvironmentVariables["DISPLAY"] = ":97";
                var search = Process.Start(xdotool);
                string found = search.StandardOutput.ReadToEnd();
                search.WaitForExit();
                if (found.Trim().Length > 0)
                {
                    return true;
                }
                Thread.Sleep(200);
            }
            while (DateTime.Now < until);
            return false;
        }
    }
}
