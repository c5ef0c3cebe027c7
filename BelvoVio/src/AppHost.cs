using System;
using System.Collections.Generic;
using Autofac.Core;
using BelvoVio.Features.Branding.BelvoVio;
using BelvoVio.Features.Branding.BelvoVio.Connect;
using BelvoVio.Features.Branding.MELTENEX;
using BelvoVio.Features.Branding.Orbit;
using BelvoVio.Features.Branding.SAP;

namespace BelvoVio
{
    /// <summary>
    /// What the host running the app tells it: the server to talk to, the edition to start and the
    /// folder for the app's data. The server URL is the "--server URL" argument, else the
    /// BELVOVIO_SERVER_URL environment variable; without either the app keeps its own choice. The
    /// edition is the "--edition NAME" argument, else BELVOVIO_EDITION; without either the app
    /// starts the edition AppBrand names.
    /// </summary>
    public class AppHost
    {
        public static AppHost Instance { get; } = new AppHost(Environment.GetCommandLineArgs());

        /// <summary>
        /// The editions a host may name, each with its branding module.
        /// </summary>
        public static readonly IDictionary<string, Func<IModule>> Editions = new Dictionary<string, Func<IModule>>(StringComparer.OrdinalIgnoreCase)
        {
            ["Mobile"] = () => new BelvoVioBrandingModule(),
            ["Time"] = () => new BelvoVioTimeBrandingModule(),
            ["Connect"] = () => new BelvoVioConnectBrandingModule(),
            ["SAP"] = () => new SAPBrandingModule(),
            ["Orbit"] = () => new OrbitBrandingModule(),
            ["MELTENEX"] = () => new MeltenexBrandingModule(),
        };

        public string ServerUrl { get; set; }

        public string Edition { get; set; }

        /// <summary>
        /// The app's private data folder (the local database and the stored settings). On a phone
        /// the activity sets it to the app's files folder.
        /// </summary>
        public string DataFolder { get; set; }

        public AppHost(string[] args)
        {
            ServerUrl = Argument(args, "--server") ?? Environment.GetEnvironmentVariable("BELVOVIO_SERVER_URL");
            Edition = Argument(args, "--edition") ?? Environment.GetEnvironmentVariable("BELVOVIO_EDITION");
            DataFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        private static string Argument(string[] args, string name)
        {
            var at = Array.IndexOf(args, name);
            return at >= 0 && at + 1 < args.Length ? args[at + 1] : null;
        }

        /// <summary>
        /// The branding module of the edition the host names, or null when it names none; an
        /// unknown name is refused with the names that exist.
        /// </summary>
        public IModule EditionModule()
        {
            if (string.IsNullOrEmpty(Edition)) return null;
            if (!Editions.TryGetValue(Edition, out var module))
                throw new ArgumentException($"unknown edition {Edition}; the editions are {string.Join(", ", Editions.Keys)}");
            return module();
        }
    }
}
