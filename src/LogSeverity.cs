/// <summary>
/// Log levels ordered from Trace, the zero default, up to Error.
/// </summary>
public enum LogSeverity
{
	Trace,
	Debug,
	Warning,
	Error
}
