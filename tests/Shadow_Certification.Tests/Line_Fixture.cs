using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Shadow_Certification.Tests
{
    /// <summary>
    /// The line the tests run over: socat links /tmp/ttyAPP0 (the program's end) to /tmp/ttyDEV0,
    /// where the unit's stand-in Device_Simulator answers, and /tmp/ttyAPP1 to /tmp/ttyDEV1, where
    /// nothing answers but what a test writes there itself. The test run must preload
    /// stubs/pty_modem_lines_shim.so (see README).
    /// </summary>
    public class Line_Fixture : IDisposable
    {
        private readonly Process[] Processes;

        public Line_Fixture()
        {
            Processes = new Process[]
            {
                Start("socat", "pty,raw,echo=0,link=/tmp/ttyAPP0 pty,raw,echo=0,link=/tmp/ttyDEV0"),
                Start("socat", "pty,raw,echo=0,link=/tmp/ttyAPP1 pty,raw,echo=0,link=/tmp/ttyDEV1"),
                null
            };
            for (int i = 0; i < 50 && !(File.Exists("/tmp/ttyDEV0") && File.Exists("/tmp/ttyAPP1")); i++) Thread.Sleep(100);
            Processes[2] = Start("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device_Simulator.exe") + " /tmp/ttyDEV0 13", true);
        }

        /// <summary>With Wait_For_First_Line, returns once the program has printed that it is ready.</summary>
        private static Process Start(string File_Name, string Arguments, bool Wait_For_First_Line = false)
        {
            ManualResetEvent First_Line = new ManualResetEvent(false);
            Process Started = new Process() { StartInfo = new ProcessStartInfo(File_Name, Arguments) { UseShellExecute = false, RedirectStandardOutput = true } };
            Started.OutputDataReceived += (Sender, Line) => First_Line.Set();
            Started.Start();
            Started.BeginOutputReadLine();
            if (Wait_For_First_Line)
            {
                First_Line.WaitOne(10000);
            }
            return Started;
        }

        public void Dispose()
        {
            foreach (Process Started in Processes)
            {
                try { Started.Kill(); } catch { }
            }
        }
    }
}
