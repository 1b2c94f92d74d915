/// <summary>
/// State of a server command: not sent, waiting for the answer, finished, or failed.
/// </summary>
public enum NwCmdStatus
{
	None,
	Connecting,
	Finished,
	Error,
}
