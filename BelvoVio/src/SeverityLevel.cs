/// <summary>
/// Log severity levels from Verbose up to Critical, in the global namespace.
/// </summary>
public enum SeverityLevel {
	Verbose,
	Information,
	Warning,
	Error,
	Critical
}
