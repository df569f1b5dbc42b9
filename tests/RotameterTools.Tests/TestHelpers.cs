/*
 * Provides the fixtures the tests share. StandIn links two pseudo-terminals with socat and may
 * start stubs/hart_device.py on the device end, and Peer lets a test act as the device itself on a
 * bare pair. Ui runs each test body on one shared UI thread: Run queues the body and blocks the
 * test thread until it ends, so all form and port calls happen on the thread that owns the forms.
 * WaitFor and WaitJob poll while pumping messages, which lets background-job completions reach the
 * forms while a test waits on that same thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using RotameterTools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RotameterTools.Tests
{
    /// <summary>
    /// A socat pseudo-terminal pair; with serve, stubs/hart_device.py answers on the device end.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        /// <summary>
        /// Path the program opens; DeviceEnd is the other side of the pair.
        /// </summary>
        public readonly string Port;
        public readonly string DeviceEnd;
        private readonly List<Process> processes = new List<Process>();

        public StandIn(bool serve, string options = "")
        {
            // A new temporary directory for each instance keeps link names from clashing between
            // tests.
            string dir = Path.Combine(Path.GetTempPath(), "rotameter-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Port = Path.Combine(dir, "ttyHART");
            DeviceEnd = Path.Combine(dir, "device");
            Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", Port, DeviceEnd));
            // socat creates the links asynchronously, so the constructor waits up to 5 s for both
            // of them to exist.
            Ui.WaitFor(() => File.Exists(Port) && File.Exists(DeviceEnd), 5000);
            if (serve)
            {
                // Walks up from the test binaries until it finds a directory that holds stubs.
                string root = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(root, "stubs"))) root = Path.GetDirectoryName(root);
                Start("python3", string.Format("{0}/stubs/hart_device.py {1} --keep {2} {3}", root, DeviceEnd, Port, options));
                // Gives the script time to open its end before the test connects.
                Thread.Sleep(500);
            }
        }

        /// <summary>The device stops answering; the pair stays.</summary>
        public void StopDevice()
        {
            // Index 1 is the python process, which is started after socat, so this needs serve to
            // have been true; socat keeps running, so the pair stays open.
            processes[1].Kill();
        }

        private void Start(string file, string args)
        {
            processes.Add(Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }));
        }

        public void Dispose()
        {
            // Kills socat and any script still running, which tears the pair down.
            foreach (Process p in processes) if (!p.HasExited) p.Kill();
        }
    }

    /// <summary>
    /// The device end of a bare pair, answering with frames the test writes.
    /// </summary>
    public sealed class Peer : IDisposable
    {
        private readonly SerialPort port;

        public Peer(string deviceEnd)
        {
            port = new SerialPort(deviceEnd, 1200, Parity.Odd, 8, StopBits.One);
            port.Open();
        }

        /// <summary>Next request frame from its delimiter, or null when none comes.</summary>
        public byte[] ReadRequest(int timeout = 2500)
        {
            port.ReadTimeout = timeout;
            List<byte> frame = new List<byte>();
            try
            {
                // Needed grows as the header arrives, so the loop reads exactly one frame and
                // leaves later bytes for the next call.
                while (frame.Count < Needed(frame))
                {
                    byte b = (byte)port.ReadByte();
                    // Bytes before the first 0x02 or 0x82 are dropped, so lead bytes in front of a
                    // frame are skipped.
                    if (frame.Count > 0 || b == 0x02 || b == 0x82) frame.Add(b);
                }
            }
            catch (TimeoutException)
            {
                return null;
            }
            return frame.ToArray();
        }

        private static int Needed(List<byte> frame)
        {
            if (frame.Count == 0) return 1;
            // A 0x82 frame has an 8-byte header and any other frame a 4-byte one. The last header
            // byte is the data count, and one checksum byte follows the data: 0x02 with count 3
            // makes a frame of 4 + 3 + 1 = 8 bytes.
            int header = frame[0] == 0x82 ? 8 : 4;
            return frame.Count < header ? header : header + frame[header - 1] + 1;
        }

        /// <summary>Command and byte count of a request frame.</summary>
        public static int[] CmdAndCount(byte[] frame)
        {
            int header = frame[0] == 0x82 ? 8 : 4;
            // The command is the byte before the count, at index 2 or index 6.
            return new int[] { frame[header - 2], frame[header - 1] };
        }

        public void Reply(byte cmd, byte status1, byte[] data, bool badChecksum = false)
        {
            // The count covers the two status bytes plus the data; the second status byte is
            // always 0.
            List<byte> frame = new List<byte> { 0x06, 0x80, cmd, (byte)(data.Length + 2), status1, 0 };
            frame.AddRange(data);
            byte chk = 0;
            // The checksum is the XOR of every frame byte so far; it is inverted when badChecksum
            // is set.
            foreach (byte b in frame) chk ^= b;
            frame.Add(badChecksum ? (byte)~chk : chk);
            // The five 0xFF bytes are put in front only after the checksum is computed, so they
            // are not part of it.
            frame.InsertRange(0, new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF });
            port.Write(frame.ToArray(), 0, frame.Count);
        }

        public void Dispose()
        {
            port.Close();
        }
    }

    /// <summary>
    /// Runs each test body with a new main form on one UI thread (Mono's forms keep to one), pumping its messages.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Bodies waiting for the UI thread; Run adds to the queue and the thread takes them in
        /// order.
        /// </summary>
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                // The forms context lets BackgroundWorker completions of jobs started on this
                // thread be posted back to it.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // Blocks on the queue forever; as a background thread it does not keep the test
                // process alive.
                foreach (Action action in work.GetConsumingEnumerable()) action();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action<MainForm> body)
        {
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                work.Add(() =>
                {
                    try
                    {
                        using (MainForm main = new MainForm())
                        {
                            main.Show();
                            try
                            {
                                body(main);
                            }
                            finally
                            {
                                // Closing the port even when the body throws keeps a failed test
                                // from leaving the port open.
                                main.deviceData.ClosePort();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // The exception goes back to the test thread, where Capture rethrows it
                        // with its original stack so xUnit reports the real failure.
                        error = e;
                    }
                    done.Set();
                });
                done.WaitOne();
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static void WaitFor(Func<bool> done, int timeout = 30000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // DoEvents lets worker completions and timer ticks run while this polls on the UI
            // thread; once timeout ms have passed it throws TimeoutException.
            while (!done())
            {
                if (sw.ElapsedMilliseconds > timeout) throw new TimeoutException();
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Waits until the running job has completed.</summary>
        public static void WaitJob(MainForm main)
        {
            WaitFor(() => !main.deviceData.device_background_worker.IsBusy);
            // One more pass over pending messages handles anything the completion posted before
            // the test asserts.
            Application.DoEvents();
        }

        /// <summary>Clicks a control as the user does.</summary>
        public static void Click(Control control)
        {
            // OnClick is protected and PictureBox has no PerformClick, so reflection raises Click
            // as a mouse click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>Clicks a control of a form by its name.</summary>
        public static void Click(Form form, string name)
        {
            ((Button)form.Controls[name]).PerformClick();
        }

        /// <summary>Connects through the connect form and waits for identification.</summary>
        public static void Connect(MainForm main, string port)
        {
            // Clicking pictureBox1 opens the typed port and starts identification, and WaitJob
            // then waits for that job.
            main.connect_form.Show();
            main.connect_form.comboBox_Port.Text = port;
            Click(main.connect_form.pictureBox1);
            WaitJob(main);
        }
    }
}
