using System;

namespace MelnoMex.Interfaces.Client.Logging
{
    /// <summary>
    /// One error on its way to an error channel: what went wrong, who reported it and for which
    /// tenant.
    /// </summary>
    public class ErrorReport
    {
        public Exception Error { get; set; }
        public string Reporter { get; set; }
        public string Tenant { get; set; }
        public DateTime Timestamp { get; set; }

        public ErrorReport()
        {
            Timestamp = DateTime.Now;
        }

        public ErrorReport(Exception error, string reporter = null, string tenant = null) : this()
        {
            Error = error;
            Reporter = reporter;
            Tenant = tenant;
        }
    }
}
