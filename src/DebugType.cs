/// <summary>
/// The three severity levels a debug message can carry: log, warning, error.
/// </summary>
public enum DebugType
{
	Log,
	Warning,
	Error
}
