using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UART_charger.Tests
{
    /// <summary>
    /// Runs the program's forms on a UI thread of their own, reaches their private members,
    /// answers their dialogs as a user would, and plays the charger on a pseudo-terminal.
    /// </summary>
    static class Ui
    {
        public const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static readonly string Root = FindRoot();
        public static readonly string OutputDir = AppDomain.CurrentDomain.BaseDirectory;

        private static readonly List<Func<Form, bool>> answers = new List<Func<Form, bool>>();

        static Ui()
        {
            // The user's settings (the stored port) go to a folder of the tests' own.
            string data = Path.Combine(Path.GetTempPath(), "uart-charger-tests-" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            Environment.CurrentDirectory = OutputDir;
            // Mono's file dialogs open in the folder they showed last, kept in ~/.mono/mwf_config.
            // Once that folder is gone (an earlier clone), they open on ~/Desktop and refuse a
            // chosen file while it is missing. The tests' dialogs open here.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue").Invoke(null, new object[] { "FileDialog", "LastFolder", OutputDir });
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "charger", "charger.sh")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return dir;
        }

        /// <summary>
        /// Runs the test's body on the one UI thread of the tests, which pumps the forms'
        /// messages: Mono hands every await's continuation in Windows Forms to the first UI thread.
        /// </summary>
        public static void Run(Action body)
        {
            Exception failure = null;
            var done = new ManualResetEvent(false);
            bodies.Add(() =>
            {
                try
                {
                    body();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                answers.Clear();
                // A main window waiting for its port picker finishes its start once the picker
                // is gone; then its refresh timer and receive loop are stopped, as they go on
                // after the window.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !(f is MainForm)).ToList())
                {
                    form.Dispose();
                }
                Pump(500);
                foreach (MainForm form in Application.OpenForms.OfType<MainForm>().ToList())
                {
                    Get<System.Windows.Forms.Timer>(form, "graphRefreshTimer").Stop();
                    Get<Communicator>(form, "myCommunicator").stopReceiving();
                    form.Dispose();
                }
                done.Set();
            });
            if (!done.WaitOne(TimeSpan.FromSeconds(120)))
            {
                throw new TimeoutException("the test hung with these forms open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " '" + f.Text + "'")));
            }
            if (failure != null)
            {
                throw new Exception(failure.Message, failure);
            }
        }

        private static readonly System.Collections.Concurrent.BlockingCollection<Action> bodies = StartUiThread();

        private static System.Collections.Concurrent.BlockingCollection<Action> StartUiThread()
        {
            var queue = new System.Collections.Concurrent.BlockingCollection<Action>();
            var thread = new Thread(() =>
            {
                Application.DoEvents();
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) => AnswerOpenDialogs();
                timer.Start();
                while (true)
                {
                    queue.Take()();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return queue;
        }

        /// <summary>
        /// The setting StandardPort of the program's user settings.
        /// </summary>
        public static string StoredPort
        {
            get { return (string)Settings()["StandardPort"]; }
            set { Settings()["StandardPort"] = value; }
        }

        private static ApplicationSettingsBase Settings()
        {
            return (ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("USB_Charger.Properties.Settings").GetProperty("Default").GetValue(null);
        }

        /// <summary>
        /// Opens the main window as the program does, with the stored port given.
        /// </summary>
        public static MainForm Open(string storedPort = "/dev/ttyUSB-unplugged")
        {
            StoredPort = storedPort;
            var form = new MainForm();
            form.Show();
            Pump(300);
            return form;
        }

        /// <summary>
        /// Keeps an answer for the next dialog that it accepts (it returns true once it has acted).
        /// </summary>
        public static void Answer(Func<Form, bool> act)
        {
            answers.Add(act);
        }

        /// <summary>
        /// Answers a dialog by clicking its button with that caption.
        /// </summary>
        public static void Click(string button, string dialogText = null)
        {
            Answer(f => (dialogText == null || f.Text == dialogText) && Press(f, button));
        }

        private static void AnswerOpenDialogs()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
            {
                foreach (Func<Form, bool> answer in answers.ToList())
                {
                    if (answer(form))
                    {
                        answers.Remove(answer);
                        return;
                    }
                }
            }
        }

        public static bool Press(Control form, string caption)
        {
            Button button = Controls(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == caption && b.Visible);
            if (button == null)
            {
                return false;
            }
            // Clicked from the message loop, so that a dialog it opens gets its answers too.
            button.BeginInvoke(new MethodInvoker(button.PerformClick));
            return true;
        }

        /// <summary>
        /// Types a path into a file dialog and confirms it.
        /// </summary>
        public static void ChooseFile(string path)
        {
            Answer(f =>
            {
                ComboBox name = Controls(f).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name == null)
                {
                    return false;
                }
                name.Text = path;
                return Press(f, "Save") || Press(f, "Open");
            });
        }

        /// <summary>
        /// Answers the next message box with that button, keeping its text.
        /// </summary>
        public static List<string> MessageBox(string button)
        {
            var texts = new List<string>();
            Answer(f =>
            {
                FieldInfo text = f.GetType().GetField("msgbox_text", All);
                if (text == null || !Press(f, button))
                {
                    return false;
                }
                texts.Add((string)text.GetValue(f));
                return true;
            });
            return texts;
        }

        public static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child))
                {
                    yield return grandChild;
                }
            }
        }

        public static void Pump(int milliseconds)
        {
            var until = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < until, "timed out with these forms open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " '" + f.Text + "' " + f.Visible)));
                Pump(50);
            }
        }

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, All).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, All).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(name, All).Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// The text of a slot's header label, such as Text(form, "voltageLabel", 1).
        /// </summary>
        public static string Text(MainForm form, string label, int slot)
        {
            return Get<Label>(form, label + slot).Text;
        }

        /// <summary>
        /// A charger line of 44 fields from four slots of 11 fields each.
        /// </summary>
        public static string Line(params string[] slots)
        {
            return string.Join("", slots.Select(s => s + ";"));
        }

        public static readonly string[] SampleLine =
        {
            "B1;C;C;3712;500;120;450;0;0;0;5",
            "B2;D;D;3650;-400;80;300;1500;0;0;7",
            "B3;R;P;3600;0;200;700;1400;1300;5000;9",
            "B4;T;F;1453;0;2010;2850;1980;1950;2400;32"
        };
    }

    /// <summary>
    /// The charger stand-in (stubs/charger/charger.sh) sending lines on a port of its own.
    /// </summary>
    sealed class Charger : IDisposable
    {
        private readonly Process process;
        public readonly string Port;

        public Charger(string port, params string[] lines)
        {
            Port = port;
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            process = Process.Start(new ProcessStartInfo("bash", "\"" + Path.Combine(Ui.Root, "stubs", "charger", "charger.sh") + "\" \"" + file + "\" " + port) { UseShellExecute = false });
            var until = DateTime.Now.AddSeconds(10);
            while (!File.Exists(port) && DateTime.Now < until)
            {
                Thread.Sleep(50);
            }
            Assert.True(File.Exists(port), "the charger stand-in did not start");
        }

        public void Dispose()
        {
            Process.Start("kill", "-TERM " + process.Id).WaitForExit();
            process.WaitForExit(5000);
        }
    }
}
