// Stand-in device launcher: finds the installed app (the assembly beside this program with a MainLauncher
// activity), starts it, and plays its screen as text from standard input (typed or piped).
// Arguments, as "am start" takes them: --es KEY TEXT and --ei KEY NUMBER put extras on the launch intent (as a
// notification's tap would); --clear-data wipes the app's data first (as "pm clear" does); --server URL is
// left for the app, which reads it as the server to talk to, and --edition NAME as the edition to start.
using System;
using System.IO;
using Android.Emulation;
using Android.OS;

namespace Android.Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Bundle extras = null;
            var clear = false;
            for (var i = 0; i < args.Length; i++)
            {
                if ((args[i] == "--es" || args[i] == "--ei") && i + 2 < args.Length)
                {
                    extras = extras ?? new Bundle();
                    if (args[i] == "--es") extras.PutString(args[i + 1], args[i + 2]);
                    else if (int.TryParse(args[i + 2], out var n)) extras.PutInt(args[i + 1], n);
                    else return Usage("--ei wants a number: " + args[i + 2]);
                    i += 2;
                }
                else if (args[i] == "--clear-data") clear = true;
                else if ((args[i] == "--server" || args[i] == "--edition") && i + 1 < args.Length) i++; // the app reads it (AppHost)
                else return Usage("unknown argument " + args[i]);
            }
            var app = Emulator.FindApp(AppContext.BaseDirectory);
            if (app == null)
            {
                Console.Error.WriteLine("no app with a MainLauncher activity is installed beside " + AppContext.BaseDirectory);
                return 2;
            }
            if (clear) Phone.ClearData(app);
            Console.WriteLine(Emulator.Help);
            var device = Emulator.Launch(app, extras);
            device.Run(Console.In, Console.Out, Console.IsInputRedirected);
            return Phone.Crash != null ? 1 : 0;
        }

        static int Usage(string problem)
        {
            Console.Error.WriteLine(problem);
            Console.Error.WriteLine("usage: [--es KEY TEXT] [--ei KEY NUMBER] [--clear-data] [--server URL] [--edition NAME]");
            return 2;
        }
    }
}
