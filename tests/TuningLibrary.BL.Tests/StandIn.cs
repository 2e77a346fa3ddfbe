using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace TuningLibrary.BL.Tests
{
    /// <summary>
    /// Starts a stand-in from stubs/ (built with the tests) as its own process and stops it when
    /// disposed. FirstLine is the first line it printed.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        private readonly Process process;

        public StandIn(string name, params string[] args)
        {
            // The tests run from tests/TuningLibrary.BL.Tests/bin/<configuration>/net10.0/.
            DirectoryInfo output = new DirectoryInfo(AppContext.BaseDirectory);
            string root = output.Parent.Parent.Parent.Parent.Parent.FullName;
            string dll = Path.Combine(root, "stubs", name, "bin", output.Parent.Name, "net10.0", name + ".dll");

            ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            info.ArgumentList.Add(dll);
            foreach (string arg in args)
            {
                info.ArgumentList.Add(arg);
            }

            this.process = Process.Start(info);
            this.FirstLine = this.process.StandardOutput.ReadLine();
        }

        public string FirstLine { get; private set; }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            this.process.Kill();
            this.process.WaitForExit();
            this.process.Dispose();
        }
    }
}
