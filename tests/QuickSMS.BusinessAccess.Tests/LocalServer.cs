/*
 * Runs a python3 server for one test: the constructor takes a free loopback port, starts the
 * process with it and returns once the port accepts connections, and Dispose kills the process.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace QuickSMS.BusinessAccess.Tests
{
    // A server that Debian's python3 starts on a free port of 127.0.0.1 ({0} in the arguments), stopped on Dispose.
    internal sealed class LocalServer : IDisposable
    {
        private readonly Process process;

        public LocalServer(string arguments)
        {
            // Port 0 lets the system pick a free port, and stopping the listener frees it for
            // python3 to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            process = Process.Start(new ProcessStartInfo("/usr/bin/python3", string.Format(arguments, Port)) { UseShellExecute = false });
            for (int tries = 0; ; tries++)
            {
                // Tries are 100 ms apart; once tries reaches 100 the filter fails and the
                // SocketException leaves the constructor.
                try { using (new TcpClient("127.0.0.1", Port)) return; }
                catch (SocketException) when (tries < 100) { Thread.Sleep(100); }
            }
        }

        public int Port { get; private set; }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
