/// <summary>
/// Reports go to the game's log; the project names no endpoint.
/// </summary>
public static class UpdateAPMSender
{
	public static void Send(int code, string message)
	{
		BaseLogger.Warning("APM上报 {0}: {1}", code, message);
	}
}
