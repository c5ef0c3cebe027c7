using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BelvoVio.Tests.App
{
    // The app on the device stand-in, as ./start runs it: its own process (stubs/Android/Launcher,
    // which starts MainActivity), typed commands on its input, the text screen read back.
    public sealed class Device : IDisposable
    {
        private readonly Process _process;

        // The arguments go to the launcher, as ./start hands them on (e.g. --edition Time).
        public Device(string dataFolder, string serverUrl, params string[] args)
        {
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "BelvoVio.sln"))) root = Path.GetDirectoryName(root);
            var launcher = Directory.GetFiles(Path.Combine(root, "stubs", "Android", "Launcher", "bin"), "Android.Launcher.dll", SearchOption.AllDirectories).First();
            var start = new ProcessStartInfo("dotnet", $"\"{launcher}\" {string.Join(" ", args)}") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["ANDROID_DEVICE_DATA"] = dataFolder;
            start.Environment["BELVOVIO_SERVER_URL"] = serverUrl;
            _process = Process.Start(start);
            Screen = ReadScreen();
        }

        public string Screen { get; private set; }

        public string Send(string command)
        {
            _process.StandardInput.WriteLine(command);
            return Screen = ReadScreen();
        }

        // Waits, a second at a time, until the screen shows the text (or thirty seconds pass).
        public string WaitFor(string text)
        {
            for (var i = 0; i < 30 && !Screen.Contains(text); i++) Send("wait 1");
            return Screen;
        }

        // The number the screen gives the first element whose line holds the text; 0 when none does.
        public int NumberOf(string text)
        {
            var line = Screen.Split('\n').FirstOrDefault(l => Regex.IsMatch(l, @"^\s*\[\d+\]") && l.Contains(text));
            return line == null ? 0 : int.Parse(Regex.Match(line, @"\[(\d+)\]").Groups[1].Value);
        }

        // The user leaves the app; its process ends.
        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.StandardInput.WriteLine("quit");
                if (!_process.WaitForExit(20000)) _process.Kill();
            }
            _process.Dispose();
        }

        // A screen ends with a line of '=' alone.
        private string ReadScreen()
        {
            var screen = new StringBuilder();
            string line;
            while ((line = _process.StandardOutput.ReadLine()) != null)
            {
                screen.AppendLine(line);
                if (line.Length > 0 && line.Trim('=').Length == 0) break;
            }
            return screen.ToString();
        }
    }
}
