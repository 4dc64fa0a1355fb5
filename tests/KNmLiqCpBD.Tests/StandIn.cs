namespace KNmLiqCpBD.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;

    /// <summary>The stand-in server of stubs/KNmLiqCpWCF, run as its own process on a free port.</summary>
    public sealed class StandIn : IDisposable
    {
        #region Atributtes
        public readonly string Port;
        readonly List<string> g_lines = new List<string>();
        Process g_process;
        #endregion

        #region Constructor
        public StandIn()
        {
            TcpListener lListener = new TcpListener(IPAddress.Loopback, 0);
            lListener.Start();
            Port = ((IPEndPoint)lListener.LocalEndpoint).Port.ToString();
            // Port 0 lets the system pick a free port; the listener is stopped at once so the
            // child process can bind that port.
            lListener.Stop();
            Start();
        }
        #endregion

        #region Process
        void Start()
        {
            string lStExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KNmLiqCpWCF.exe");
            g_process = new Process { StartInfo = new ProcessStartInfo("mono", "\"" + lStExe + "\" " + Port) { UseShellExecute = false, RedirectStandardOutput = true } };
            g_process.OutputDataReceived += (pSender, pArgs) => { if (pArgs.Data != null) lock (g_lines) { g_lines.Add(pArgs.Data); Monitor.PulseAll(g_lines); } };
            int lCount;
            // Counting first lets the wait below spot the first new line, the listening message,
            // even after Restart. g_lines is never cleared, so Printed also sees lines from
            // earlier processes.
            lock (g_lines) { lCount = g_lines.Count; }
            g_process.Start();
            g_process.BeginOutputReadLine();
            if (!WaitFor(() => g_lines.Count > lCount))
            { throw new TimeoutException("El servidor KNmLiqCpWCF no inició"); }
        }

        /// <summary>Ends the process and starts it again on the same port.</summary>
        public void Restart()
        {
            Dispose();
            Start();
        }

        /// <summary>Stops the process for a while, as a server that is slow to answer.</summary>
        public void Pause(int pIgMillis)
        {
            Process.Start("kill", "-STOP " + g_process.Id).WaitForExit();
            new Thread(() => { Thread.Sleep(pIgMillis); Process.Start("kill", "-CONT " + g_process.Id).WaitForExit(); }).Start();
        }

        /// <summary>True once the stand-in has printed this line, within a few seconds.</summary>
        public bool Printed(string pStLine)
        {
            return WaitFor(() => g_lines.Contains(pStLine));
        }

        bool WaitFor(Func<bool> pCondition)
        {
            DateTime lLimit = DateTime.Now.AddSeconds(20);
            lock (g_lines)
            {
                while (!pCondition())
                {
                    TimeSpan lLeft = lLimit - DateTime.Now;
                    // Monitor.Wait releases the lock while it waits and returns false on timeout;
                    // the condition then gets one last check.
                    if (lLeft <= TimeSpan.Zero || !Monitor.Wait(g_lines, lLeft)) { return pCondition(); }
                }
                return true;
            }
        }

        public void Dispose()
        {
            g_process.Kill();
            // Waiting for the exit frees the port before Restart starts the next process.
            g_process.WaitForExit();
        }
        #endregion
    }
}
