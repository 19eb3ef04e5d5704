/// <summary>
/// Updater stages: init, resource list and item downloads, failure, completion.
/// </summary>
public enum GameUpdaterState
{
	Init,
	DownloadResList,
	DownloadResItems,
	Failure,
	Complete
}
