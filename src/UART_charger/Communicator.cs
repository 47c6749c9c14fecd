using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Diagnostics;
using System.Windows.Forms;

namespace UART_charger
{
    /// <summary>
    /// Class which handlers the communication with the charger.
    /// </summary>
    public class Communicator
    {
        /// <summary>
        /// The current port which is opened.
        /// </summary>
        private SerialPort currentPort;

        /// <summary>
        /// The internal receive status.
        /// </summary>
        private ReceiveStatus receiveStatus;

        /// <summary>
        /// Adds the possibility for listening to the events of the communicator.
        /// </summary>
        public event receiveStatusEventHandler receiveStatusChanged;

        /// <summary>
        /// Counts the receive loops started. A loop ends at its stop check once a later one has
        /// started.
        /// </summary>
        private int receiveLoops;

        /// <summary>
        /// Held by the running receive loop, so that a new loop reads only after the old one ended.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim receiveLoopGate = new System.Threading.SemaphoreSlim(1);

        /// <summary>
        /// The form this communicator belongs to, so that the port picker can reach it.
        /// </summary>
        public MainForm mainForm;

        /// <summary>
        /// True when the port is already open.
        /// </summary>
        public bool comAlreadyConnected
        {
            get { return isCurrentPortOpen(); }
        }

        /// <summary>
        /// Indicates whether the charger is currently signaling. Is neccessary for stopping and running.
        /// </summary>
        public enum ReceiveStatus
        {
            endReceiving,
            running,
            receivedMessage,
            stopping
        };

        /// <summary>
        /// Creates a new communicator.
        /// </summary>
        public Communicator()
        {
            // The charger link runs at 19200 baud with 8 data bits, one stop bit and no parity.
            // openPort repeats these settings when it replaces the port, so change both places
            // together.
            currentPort = new SerialPort();
            currentPort.BaudRate = 19200;
            currentPort.DataBits = 8;
            currentPort.StopBits = StopBits.One;
            currentPort.Parity = Parity.None;
            // ReadLine returns the text up to the two-character sequence LF then CR, without those
            // characters.
            currentPort.NewLine = "\n\r";
        }

        /// <summary>
        /// Does not stop the receive loop, so call stopReceiving first.
        /// </summary>
        public void closeCurrentPort()
        {
            currentPort.Close();
        }

        /// <summary>
        /// Checks whether the current port is open.
        /// </summary>
        /// <returns>True when the port is open.</returns>
        public bool isCurrentPortOpen()
        {
            return this.currentPort.IsOpen;
        }

        /// <summary>
        /// Returns a list of available ports.
        /// </summary>
        public List<string> getUARTPorts()
        {
            List<String> ports = new List<string>();

            // Each scan read waits at most 1.5 s. A silent port is dropped after two reads, about
            // 3 s. A port that sends other lines is read up to three times.
            currentPort.ReadTimeout = 1500;

            string[] allPorts = SerialPort.GetPortNames();

            for (int i = 0; i < allPorts.Length; i++)
            {
                string answer;

                try
                {
                    // PortName cannot be changed while the port is open, so the port left open by
                    // the previous iteration is closed first.
                    currentPort.Close();
                    currentPort.PortName = allPorts[i];
                }
                catch (InvalidOperationException)
                {
                    currentPort.Close();
                    currentPort.PortName = allPorts[i];
                }

                try
                {
                    // Ports that are missing, busy or refused are skipped and not listed.
                    currentPort.Open();
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Port " + allPorts[i] + " could not be opened: " + e.Message);
                    continue;
                }

                answer = "";

                try
                {
                    currentPort.NewLine = "\n\r";
                    // A timeout or read error leaves the answer empty, and the retry below handles
                    // it.
                    answer = currentPort.ReadLine();
                }
                catch (TimeoutException)
                {
                }
                catch (Exception)
                {
                }

                // if B1 and B2 are found, than we have found the right port, as the message looks like:
                // 1533910;B1;B2;B3;B4;B5;B6;B7;B8;B9;BA;BB;BC;BD;BE;BF;BG;
                if (answer.Contains("B1") && answer.Contains("B2") && answer.Contains("B3") && answer.Contains("B4"))
                {
                    // The port is closed again after a match. The caller opens the chosen one
                    // through openPort.
                    ports.Add(allPorts[i]);
                    currentPort.Close();
                }
                else
                {
                    try
                    {
                        // The first line can begin partway through a message, so stale input is
                        // dropped and one more full line is tried.
                        currentPort.DiscardInBuffer();
                        answer = currentPort.ReadLine();
                        if (answer.Contains("B1") && answer.Contains("B2") && answer.Contains("B3") && answer.Contains("B4"))
                        {
                            ports.Add(allPorts[i]);
                            currentPort.Close();
                        }
                        else
                        {
                            currentPort.DiscardInBuffer();
                            answer = currentPort.ReadLine();
                            if (answer.Contains("B1") && answer.Contains("B2") && answer.Contains("B3") && answer.Contains("B4"))
                                ports.Add(allPorts[i]);
                            currentPort.Close();
                        }
                    }
                    catch (TimeoutException)
                    {
                        // Any read failure here skips the port without listing it.
                        continue;
                    }
                    catch (IndexOutOfRangeException)
                    {
                        continue;
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }

            // Empty when no port sent a line that contains B1, B2, B3 and B4.
            return ports;
        }

        /// <summary>
        /// Tries to open the port. 
        /// </summary>
        /// <param name="port">the port to open.</param>
        /// <returns>True, if it was successful.</returns>
        public Boolean openPort(string port)
        {
            try
            {
                currentPort.Close();
                // A new SerialPort object is created, so the ReadTimeout set during the scan does
                // not carry over. getLastReceived sets its own.
                currentPort = new SerialPort();
                currentPort.BaudRate = 19200;
                currentPort.DataBits = 8;
                currentPort.StopBits = StopBits.One;
                currentPort.Parity = Parity.None;
                currentPort.NewLine = "\n\r";

                currentPort.PortName = port;

                currentPort.Open();
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception while closing and opening: " + e.StackTrace);
                // Any failure to close, configure or open returns false, and the reason goes only
                // to the trace output.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Method which simply forwards the event to the event listener.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="message">The message.</param>
        private void fireStatusChangedEvent(ReceiveStatus status, string message)
        {
            if (receiveStatusChanged != null)
            {
                ReceiveEventArgs args = new ReceiveEventArgs(status, message);

                // Handlers on a Control are called through Invoke, which runs them on that
                // control's UI thread and blocks the receive thread until they return. Only the
                // target of the last subscribed handler is checked.
                if (receiveStatusChanged.Target is Control)
                {
                    Control targetForm = receiveStatusChanged.Target as Control;
                    targetForm.Invoke(receiveStatusChanged, this, args);
                }
                else
                    receiveStatusChanged(this, args);
            }
        }

        /// <summary>
        /// Delegate used to receive messages asynchronously.
        /// </summary>
        private delegate void receiveDelegate();

        /// <summary>
        /// Event declarations.
        /// </summary>
        public delegate void receiveProgressEventHandler(object sender, ReceiveEventArgs e);
        public delegate void receiveStatusEventHandler(object sender, ReceiveEventArgs e);

        /// <summary>
        /// Contains a message and a status update.
        /// Is used to pass the event information to the event listener.
        /// </summary>
        public class ReceiveEventArgs : EventArgs
        {
            public int progress;
            public string message = "";
            public ReceiveStatus status;

            public ReceiveEventArgs(int progress)
            {
                this.progress = progress;
                this.status = ReceiveStatus.running;
            }

            public ReceiveEventArgs(ReceiveStatus status, string message)
            {
                // A null message keeps the empty default, so this constructor never leaves message
                // null.
                if (message != null)
                    this.message = message;
                else
                    message = this.message;

                this.status = status;
            }
        }

        /// <summary>
        /// The reveive loop for receiving messages.
        /// Is executed asynchrounously and triggers the fireStatusChanged event.
        /// </summary>
        public async void getLastReceived()
        {
            // Each ReadLine waits up to 3 s, and the stop flag is checked only at the end of a
            // pass. Stopping can therefore take about 4 s after stopReceiving. A loop started
            // meanwhile waits here until the old one has ended, so only one loop reads the port.
            int loop = System.Threading.Interlocked.Increment(ref receiveLoops);
            receiveLoopGate.Wait();
            currentPort.ReadTimeout = 3000; // set the timeout
            do
            {
                System.Diagnostics.Trace.WriteLine("Try to get last received...");

                // get the last message
                try
                {
                    currentPort.NewLine = "\n\r";
                    string line = "empty";
                    try
                    {
                        // get the last message
                        line = currentPort.ReadLine();
                    }
                    catch (TimeoutException)
                    {
                        // Inside a do-while, continue jumps straight to the stop check and skips
                        // the delay. After a timeout the next read starts at once; any other read
                        // error, such as a closed port, goes to the outer catch and the delay.
                        continue;
                    }

                    // notify event listener
                    fireStatusChangedEvent(ReceiveStatus.receivedMessage, line);

                    // Drops whatever arrived while the listener ran, so the next event carries a
                    // fresh line instead of a backlog.
                    try
                    {
                        // clear stream
                        currentPort.DiscardInBuffer();
                    }
                    catch (Exception e) { }
                }
                catch (TimeoutException)
                {
                }
                catch (Exception e)
                {
                    Console.WriteLine("Commun Ex2: " + e.StackTrace);
                }

                // note: this waiting is not needed, as we set the receive timeout to three seconds. 
                // we had to wait a moment as we got a timeout in the case we set 10ms.
                await System.Threading.Tasks.TaskEx.Delay(1000);
            }
            while (this.receiveStatus != ReceiveStatus.stopping && loop == receiveLoops);
            receiveLoopGate.Release();
        }


        /// <summary>
        /// Tries to start receiving values from the charger.
        /// Does nothing if the communicator is already receiving.
        /// </summary>
        public void startReceiving()
        {
            lock (this)
            {
                // Any status other than running starts a new loop. This includes endReceiving, the
                // field's default value as the first enum member.
                if (this.receiveStatus != ReceiveStatus.running)
                {
                    // The loop runs on a thread-pool thread. Because getLastReceived is async
                    // void, the call counts as finished when its first await is reached.
                    // endReceiving runs at that point while the loop keeps going.
                    receiveDelegate receiveS = new receiveDelegate(this.getLastReceived);
                    receiveS.BeginInvoke(new AsyncCallback(endReceiving), receiveS);

                    // The status is set after the loop starts. A loop still running from before
                    // ends at its next stop check, as a later loop has started.
                    this.receiveStatus = ReceiveStatus.running;
                    this.fireStatusChangedEvent(this.receiveStatus, null);
                }
            }
        }

        /// <summary>
        /// Stops the reception of values from the charger.
        /// Does nothing if the communicator is not receiving.
        /// </summary>
        public void stopReceiving()
        {
            lock (this)
            {
                if (this.receiveStatus != ReceiveStatus.stopping)
                {
                    // Only sets the flag, and the loop ends at its next stop check. The port stays
                    // open, so callers close it separately.
                    this.receiveStatus = ReceiveStatus.stopping;
                    this.fireStatusChangedEvent(this.receiveStatus, null);
                }
            }
        }

        /// <summary>
        /// The method which is invoked when the endreceiving is called. Is the callback method as used by the asynchrounous framework.
        /// </summary>
        /// <param name="ar">The result of the async function call.</param>
        private void endReceiving(IAsyncResult ar)
        {
            receiveDelegate del = (receiveDelegate)ar.AsyncState;
            // EndInvoke pairs with BeginInvoke and rethrows any exception from the invoked call.
            del.EndInvoke(ar);

            ReceiveStatus status;
            lock (this)
            {
                status = this.receiveStatus;
            }
            // Reports whatever status is current, which can still be running. The event is fired
            // outside the lock: its handler runs on the UI thread, which may be waiting for the
            // lock in stopReceiving or startReceiving.
            this.fireStatusChangedEvent(status, null);
        }

        internal void openLastPort()
        {
            // Reopens the port under its current name with the standard settings from openPort.
            this.openPort(this.currentPort.PortName);
        }
    }
}
