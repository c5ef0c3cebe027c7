/*
 * Starts the server build as its own dotnet process on a local port and waits until that port
 * accepts connections. It then collects every line the process writes to standard output. Tests
 * pass Url to the device and poll Output, mostly through WaitFor, to check what the app sent.
 * Dispose kills the process if it is still running and waits for it to end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace BelvoVio.Tests.App
{
    // Runs stubs/BelvoVioServer on a free local port for the app tests, as ./start does, and keeps
    // what it prints (the one-time codes among it).
    public sealed class ServerStandIn : IDisposable
    {
        private readonly Process _process;
        private readonly List<string> _output = new List<string>();

        public ServerStandIn(string dataFolder, int port = 0)
        {
            // Walks up from the test binaries to the folder holding BelvoVio.sln; the server dll
            // is the first match anywhere under the server's bin folder.
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "BelvoVio.sln"))) root = Path.GetDirectoryName(root);
            var server = Directory.GetFiles(Path.Combine(root, "stubs", "BelvoVioServer", "bin"), "BelvoVioServer.dll", SearchOption.AllDirectories).First();
            if (port == 0)
            {
                // Binding port 0 makes the system choose a free port, which is read and released
                // so the server can bind it.
                var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
                listener.Start();
                port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
            }
            Url = "http://127.0.0.1:" + port;
            var start = new ProcessStartInfo("dotnet", $"\"{server}\" {port}") { RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["BELVOVIO_SERVER_DATA"] = dataFolder;
            _process = Process.Start(start);
            // Lines arrive on a reader thread, so _output is locked both when adding here and when
            // copying in Output.
            _process.OutputDataReceived += (s, e) => { lock (_output) if (e.Data != null) _output.Add(e.Data); };
            _process.BeginOutputReadLine();
            // Connects every 200 ms for up to 150 tries, about thirty seconds. Later failures, or
            // a failure after the process has exited, are not caught, so the constructor throws.
            for (var tries = 0; ; tries++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) when (tries < 150 && !_process.HasExited) { Thread.Sleep(200); }
            }
        }

        public string Url { get; }

        public string[] Output { get { lock (_output) return _output.ToArray(); } }

        // Waits, a second at a time, until the server has printed a line holding the text (or thirty seconds pass).
        public string[] WaitFor(Device device, string text)
        {
            // Each pause goes through the device's "wait 1", so the device keeps running its own
            // timers while the server is polled.
            for (var i = 0; i < 30 && !Output.Any(l => l.Contains(text)); i++) device.Send("wait 1");
            return Output;
        }

        public void Dispose()
        {
            if (!_process.HasExited) _process.Kill();
            _process.WaitForExit();
            _process.Dispose();
        }
    }
}
