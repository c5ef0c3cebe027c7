using System;

namespace BelvoVio
{
    /// <summary>
    /// What the host running the app tells it: the server to talk to and the folder for the app's
    /// data. The server URL is the "--server URL" argument, else the BELVOVIO_SERVER_URL
    /// environment variable; without either the app keeps its own choice.
    /// </summary>
    public class AppHost
    {
        public static AppHost Instance { get; } = new AppHost(Environment.GetCommandLineArgs());

        public string ServerUrl { get; set; }

        /// <summary>
        /// The app's private data folder (the local database and the stored settings). On a phone
        /// the activity sets it to the app's files folder.
        /// </summary>
        public string DataFolder { get; set; }

        public AppHost(string[] args)
        {
            var server = Array.IndexOf(args, "--server");
            ServerUrl = server >= 0 && server + 1 < args.Length ? args[server + 1] : Environment.GetEnvironmentVariable("BELVOVIO_SERVER_URL");
            DataFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }
    }
}
