/*
 * Plain data holder in the global namespace for a telemetry event: name, severity, message, string
 * properties and numeric metrics.
 */
using System.Collections.Generic;

public class TelemetryData
{
    public string EventName { get; set; }

    public SeverityLevel SeverityLevel { get; set; }

    public string Message { get; set; }

    public IDictionary<string, string> Properties { get; set; }

    public IDictionary<string, double> Metrics { get; set; }
}
